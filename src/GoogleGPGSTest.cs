/*
 * Draws a three-column grid of immediate-mode buttons and forwards each click to the object
 * returned by GoogleGPGS.Instance(), passing fixed sample arguments. Nothing is cached between
 * clicks: every handler calls Instance() again. The room buttons first ask for the current room
 * and do nothing without one. The two targeted message buttons also pick a peer from that room.
 * Update runs separately and only watches for the quit key.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleGPGSTest : MonoBehaviour
{
    /// <summary>
    /// Public so they can be set in the Inspector. The same leaderboardId feeds the metadata,
    /// score-list, current-player and submit buttons.
    /// </summary>
    public string leaderboardId = "your_leaderboard_id";
    public string achievementIdToBeUnlocked = "achievement_id_to_be_unlocked";
    public string achievementIdToBeIncremented = "achievement_id_to_be_incremented";
    /// <summary>
    /// Computed once, in Awake, so later resolution or orientation
    /// changes do not resize the grid. Three columns take up the shorter screen side minus 40
    /// pixels of margins (10 left, two 10-pixel gaps, 10 right). For example, on 720x1280, (720 -
    /// 40) / 3 is about 226.7 pixels per button.
    /// </summary>
    private float _buttonWidth;
    /// <summary>
    /// Rows sit 70 pixels apart (y = 10, 80, 150, ...), which is this height plus a 10-pixel gap.
    /// </summary>
    private float _buttonHeight = 60;

    // The screen size cannot be read while the component is constructed.
    void Awake()
    {
        _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40f) / 3f;
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, but GUI.Button returns true only for the event
    /// that completes a click, so each request goes out once per press.
    /// </summary>
    private void OnGUI()
    {
        // Column x positions are 10, 20 + width and 30 + 2 * width, which leaves 10 pixels between
        // neighbours.
        if (GUI.Button(new Rect(10, 10, _buttonWidth, _buttonHeight), "Login"))
            GoogleGPGS.Instance().Login();
        if (GUI.Button(new Rect(20 + _buttonWidth, 10, _buttonWidth, _buttonHeight), "Logout"))
            GoogleGPGS.Instance().Logout();
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 10, _buttonWidth, _buttonHeight), "Load Leaderboard\nMetadata"))
            GoogleGPGS.Instance().LoadLeaderboardMetadata(this.leaderboardId);
        // Asks for the all-time public scores with a count of 20.
        if (GUI.Button(new Rect(10, 80, _buttonWidth, _buttonHeight), "Load Leaderboard\nScores"))
            GoogleGPGS.Instance().LoadLeaderboardScores(this.leaderboardId, GoogleLeaderboardTimeSpan.ALL_TIME,
                20, GoogleLeaderboardCollection.PUBLIC, true);
        if (GUI.Button(new Rect(20 + _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Current Player's\nScore Data"))
            GoogleGPGS.Instance().LoadCurrentPlayerLeaderboardScore(this.leaderboardId, GoogleLeaderboardTimeSpan.ALL_TIME,
                GoogleLeaderboardCollection.PUBLIC);
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Achievements"))
            GoogleGPGS.Instance().LoadAchievements();

        if (GUI.Button(new Rect(10, 150, _buttonWidth, _buttonHeight), "Show All\nLeaderboards"))
            GoogleGPGS.Instance().ShowAllLeaderboards();
        if (GUI.Button(new Rect(20 + _buttonWidth, 150, _buttonWidth, _buttonHeight), "Show Achievements"))
            GoogleGPGS.Instance().ShowAchievements();
        // The result is only written to the log, not shown on screen.
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 150, _buttonWidth, _buttonHeight), "IsUserLoggedIn"))
            Debug.Log("IsUserLoggedIn: " + GoogleGPGS.Instance().IsUserLoggedIn());

        // Submits the fixed score 100 to the same leaderboard the load buttons read.
        if (GUI.Button(new Rect(10, 220, _buttonWidth, _buttonHeight), "Submit Score"))
            GoogleGPGS.Instance().SubmitScore(this.leaderboardId, 100);
        if (GUI.Button(new Rect(20 + _buttonWidth, 220, _buttonWidth, _buttonHeight), "Unlock\nAchievement"))
            GoogleGPGS.Instance().UnlockAchievement(this.achievementIdToBeUnlocked);
        // Increments by a single step per click.
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 220, _buttonWidth, _buttonHeight), "Increment\nAchievement"))
            GoogleGPGS.Instance().IncrementAchievement(this.achievementIdToBeIncremented, 1);

        if (GUI.Button(new Rect(10, 290, _buttonWidth, _buttonHeight), "Show Invitation Inbox"))
            GoogleGPGS.Instance().ShowInvitationInbox();
        if (GUI.Button(new Rect(20 + _buttonWidth, 290, _buttonWidth, _buttonHeight), "Start QuickGame"))
            GoogleGPGS.Instance().StartQuickGame(1, 1, 0);
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 290, _buttonWidth, _buttonHeight), "Invite Players\nto Room"))
            GoogleGPGS.Instance().InvitePlayersToRoom(1, 1);

        if (GUI.Button(new Rect(10, 360, _buttonWidth, _buttonHeight), "Leave Room"))
        {
            // Leaving needs the room id. When GetCurrentRoom gives null the click is silently
            // ignored.
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                GoogleGPGS.Instance().LeaveRoom(room.roomId);
            }
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 360, _buttonWidth, _buttonHeight), "Broadcast\nReliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                // The same eight-byte sample payload is used by every message and save button.
                GoogleGPGS.Instance().BroadcastReliableMessage(room.roomId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            }
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 360, _buttonWidth, _buttonHeight), "Send\nReliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                string selfId = GoogleGPGS.Instance().GetSelfParticipantId();
                // Needs the player's own participant id and a non-empty participant list. The loop
                // skips null entries and entries whose id is null or equal to the player's own,
                // sends to the first remaining one and then breaks, so exactly one peer gets the
                // message. For participants [self, A, B], only A receives it.
                if (selfId != null && room.participants != null && room.participants.Count > 0)
                {
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant = room.participants[i];
                        if (participant != null)
                        {
                            string participantId = participant.participantId;
                            if (participantId != null && !participantId.Equals(selfId))
                            {
                                GoogleGPGS.Instance().SendReliableMessage(room.roomId, participantId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                                break;
                            }								
                        }
                    }
                }
            }
        }
        if (GUI.Button(new Rect(10, 430, _buttonWidth, _buttonHeight), "Broadcast\nUnreliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                GoogleGPGS.Instance().BroadcastUnreliableMessage(room.roomId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            }
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 430, _buttonWidth, _buttonHeight), "Send\nUnreliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                // Uses the same peer selection as the reliable send above, only the delivery call
                // differs.
                string selfId = GoogleGPGS.Instance().GetSelfParticipantId();
                if (selfId != null && room.participants != null && room.participants.Count > 0)
                {
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant = room.participants[i];
                        if (participant != null)
                        {
                            string participantId = participant.participantId;
                            if (participantId != null && !participantId.Equals(selfId))
                            {
                                GoogleGPGS.Instance().SendUnreliableMessage(room.roomId, participantId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                                break;
                            }								
                        }
                    }
                }
            }
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 430, _buttonWidth, _buttonHeight), "Save Data\nto the Cloud"))
        {
            // Writes the sample bytes under index 0, the same index the load button below reads
            // back.
            GoogleGPGS.Instance().SaveDataToCloud(0, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, true);
        }
        if (GUI.Button(new Rect(10, 500, _buttonWidth, _buttonHeight), "Load Data\nfrom the Cloud"))
        {
            GoogleGPGS.Instance().LoadDataFromCloud(0);
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 500, _buttonWidth, _buttonHeight), "Show Saved Games"))
        {
            GoogleGPGS.Instance().ShowSavedGames();
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 500, _buttonWidth, _buttonHeight), "Save Game"))
        {
            // Saves the sample bytes with null for the second argument and a fixed description
            // string.
            GoogleGPGS.Instance().SaveGame(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, null, "Saved game");
        }
    }

    void Update()
    {
        // On Android, the back key arrives as KeyCode.Escape. Application.Quit has no effect when
        // run in the Unity editor.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}

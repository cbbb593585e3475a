// Stands in for the game-services plug-in (GoogleGPGS): an in-memory service for one player on this machine.
// Showing or loading prints what it holds; calls that need a signed-in player only log while signed out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoogleLeaderboardTimeSpan
{
    DAILY,
    WEEKLY,
    ALL_TIME,
}

public enum GoogleLeaderboardCollection
{
    PUBLIC,
    SOCIAL,
}

public class GoogleParticipant
{
    public string participantId;
}

public class GoogleRoom
{
    public string roomId;
    public List<GoogleParticipant> participants = new List<GoogleParticipant>();
}

public class GoogleGPGS
{
    const string SelfId = "p_self";
    static GoogleGPGS instance = new GoogleGPGS();

    bool loggedIn;
    int roomsOpened;
    GoogleRoom room;
    readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
    readonly HashSet<string> unlocked = new HashSet<string>();
    readonly Dictionary<string, int> steps = new Dictionary<string, int>();
    readonly List<string> invitations = new List<string>();
    readonly Dictionary<int, byte[]> cloud = new Dictionary<int, byte[]>();
    readonly List<string> savedGames = new List<string>();

    public static GoogleGPGS Instance() => instance;

    bool SignedIn(string call)
    {
        if (!loggedIn)
            Debug.Log("GoogleGPGS: " + call + " needs a signed-in player");
        return loggedIn;
    }

    public void Login()
    {
        loggedIn = true;
        Debug.Log("GoogleGPGS: signed in");
    }

    public void Logout()
    {
        loggedIn = false;
        room = null;
        Debug.Log("GoogleGPGS: signed out");
    }

    public bool IsUserLoggedIn() => loggedIn;

    public void SubmitScore(string leaderboardId, long score)
    {
        if (!SignedIn("SubmitScore"))
            return;
        // Only the best score per leaderboard is kept, in memory for this run, unlike Google Play
        // Games, which holds scores on its servers; a lower score is still logged as submitted.
        if (!bestScores.TryGetValue(leaderboardId, out long best) || score > best)
            bestScores[leaderboardId] = score;
        Debug.Log("GoogleGPGS: score " + score + " submitted to " + leaderboardId);
    }

    string Score(string leaderboardId) => leaderboardId + ": " + (bestScores.TryGetValue(leaderboardId, out long best) ? best.ToString() : "no score");

    public void LoadLeaderboardMetadata(string leaderboardId)
    {
        if (SignedIn("LoadLeaderboardMetadata"))
            Debug.Log("GoogleGPGS: leaderboard " + leaderboardId + ", " + (bestScores.ContainsKey(leaderboardId) ? "1 entry" : "no entries"));
    }

    public void LoadLeaderboardScores(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan, int count, GoogleLeaderboardCollection collection, bool forceReload)
    {
        if (SignedIn("LoadLeaderboardScores"))
            Debug.Log("GoogleGPGS: scores (" + timeSpan + ", " + collection + ", up to " + count + ") " + Score(leaderboardId));
    }

    public void LoadCurrentPlayerLeaderboardScore(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan, GoogleLeaderboardCollection collection)
    {
        if (SignedIn("LoadCurrentPlayerLeaderboardScore"))
            Debug.Log("GoogleGPGS: player's score " + Score(leaderboardId));
    }

    public void ShowAllLeaderboards()
    {
        // Lists the stored bests in the log instead of opening the leaderboards screen, and only
        // leaderboards that have received a score appear.
        if (SignedIn("ShowAllLeaderboards"))
            Debug.Log("GoogleGPGS: leaderboards [" + string.Join(", ", bestScores.Keys.Select(Score)) + "]");
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        if (SignedIn("ShowLeaderboard"))
            Debug.Log("GoogleGPGS: leaderboard " + Score(leaderboardId));
    }

    public void UnlockAchievement(string achievementId)
    {
        if (!SignedIn("UnlockAchievement"))
            return;
        unlocked.Add(achievementId);
        Debug.Log("GoogleGPGS: achievement " + achievementId + " unlocked");
    }

    public void IncrementAchievement(string achievementId, int numSteps)
    {
        if (!SignedIn("IncrementAchievement"))
            return;
        steps[achievementId] = steps.GetValueOrDefault(achievementId) + numSteps;
        Debug.Log("GoogleGPGS: achievement " + achievementId + " at " + steps[achievementId] + " steps");
    }

    string Achievements() => "unlocked [" + string.Join(", ", unlocked) + "], steps [" + string.Join(", ", steps.Select(s => s.Key + " " + s.Value)) + "]";

    public void LoadAchievements()
    {
        if (SignedIn("LoadAchievements"))
            Debug.Log("GoogleGPGS: achievements loaded, " + Achievements());
    }

    public void ShowAchievements()
    {
        if (SignedIn("ShowAchievements"))
            Debug.Log("GoogleGPGS: achievements " + Achievements());
    }

    public void ShowInvitationInbox()
    {
        if (SignedIn("ShowInvitationInbox"))
            Debug.Log("GoogleGPGS: invitations [" + string.Join(", ", invitations) + "]");
    }

    // A room with the player and one other participant.
    void OpenRoom(string how)
    {
        roomsOpened++;
        room = new GoogleRoom { roomId = "room_" + roomsOpened };
        room.participants.Add(new GoogleParticipant { participantId = SelfId });
        room.participants.Add(new GoogleParticipant { participantId = "p_" + roomsOpened });
        Debug.Log("GoogleGPGS: " + how + " opened " + room.roomId + " with " + string.Join(", ", room.participants.Select(p => p.participantId)));
    }

    public void StartQuickGame(int minOpponents, int maxOpponents, int variant)
    {
        // A room opens at once with one made-up opponent, and the opponent counts and variant are
        // ignored, where the real service matches players.
        if (SignedIn("StartQuickGame"))
            OpenRoom("quick game");
    }

    public void InvitePlayersToRoom(int minOpponents, int maxOpponents)
    {
        if (!SignedIn("InvitePlayersToRoom"))
            return;
        OpenRoom("invitation");
        invitations.Add(room.roomId);
    }

    public GoogleRoom GetCurrentRoom() => room;

    public string GetSelfParticipantId() => loggedIn ? SelfId : null;

    public void LeaveRoom(string roomId)
    {
        if (room == null || room.roomId != roomId)
            return;
        room = null;
        Debug.Log("GoogleGPGS: left " + roomId);
    }

    void Send(string kind, string roomId, string receiver, byte[] data)
    {
        // Messages are logged, never delivered, and only for the current room while signed in; a
        // wrong room id drops them without a log line.
        if (SignedIn(kind) && room != null && room.roomId == roomId)
            Debug.Log("GoogleGPGS: " + kind + " [" + string.Join(",", data) + "] to " + receiver + " in " + roomId);
    }

    public void BroadcastReliableMessage(string roomId, byte[] data) => Send("reliable message", roomId, "everyone", data);

    public void BroadcastUnreliableMessage(string roomId, byte[] data) => Send("unreliable message", roomId, "everyone", data);

    public void SendReliableMessage(string roomId, string participantId, byte[] data) => Send("reliable message", roomId, participantId, data);

    public void SendUnreliableMessage(string roomId, string participantId, byte[] data) => Send("unreliable message", roomId, participantId, data);

    public void SaveDataToCloud(int slot, byte[] data, bool immediate)
    {
        if (!SignedIn("SaveDataToCloud"))
            return;
        cloud[slot] = data;
        Debug.Log("GoogleGPGS: " + data.Length + " bytes saved to cloud slot " + slot);
    }

    public void LoadDataFromCloud(int slot)
    {
        if (SignedIn("LoadDataFromCloud"))
            Debug.Log("GoogleGPGS: cloud slot " + slot + (cloud.TryGetValue(slot, out byte[] data) ? " holds [" + string.Join(",", data) + "]" : " is empty"));
    }

    public void SaveGame(byte[] data, byte[] coverImage, string description)
    {
        if (!SignedIn("SaveGame"))
            return;
        savedGames.Add(description + " (" + data.Length + " bytes)");
        Debug.Log("GoogleGPGS: game saved: " + savedGames[savedGames.Count - 1]);
    }

    public void ShowSavedGames()
    {
        if (SignedIn("ShowSavedGames"))
            Debug.Log("GoogleGPGS: saved games [" + string.Join(", ", savedGames) + "]");
    }
}

/*
 * Keeps the string ids for two leaderboards and six achievements, plus handlers that report the
 * outcome of authentication, score reports and progress reports through Unity's Debug.Log. Only
 * OnLoginHandler reads player data, taking it from Social.localUser.
 */
using UnityEngine;

public class GameCenterManager : Singleton<GameCenterManager> {
	public static string[] LeaderboardIds = {"FreePlay","Levels"};
    public static string[] achievementIds = {"clear_level_10",
        "get_30_stars", "clear_level_50", "get_score_10000_freeplay",
        "get_score_20000_levelplay", "clear_level_100"};

    GameObject loginButton;
    GameObject logoutButton;

    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void Initialize(GameObject login, GameObject logout)
    {
    }

	public void Login() {
    }

    void OnLoginHandler(bool success)
    {
        if (success)
        {
            Debug.Log("Authentication successful");

            // Only on success are the local user's name, id and underage flag joined into one
            // multiline message, so a failed sign-in logs just the failure line.
            string userInfo = "Username: " + Social.localUser.userName +
                "\nUser ID: " + Social.localUser.id +
                "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);

        }else
        {
            Debug.Log("Authentication failed");
        }
    }


	public void LoginOut(){
    }

    public bool IsLoggendIn()
    {
        return false;
    }

    public void ShowLeaderboard(GameSocialManager.LeaderboardType leaderboardType)
    {
    }

    public void ShowAchievement()
    {
    }


    public void SubmitScore(GameSocialManager.LeaderboardType leaderboardType, long score)
    {
    }

    /// <summary>
    /// Takes only the success flag of a score report and writes it to the log, so the caller learns
    /// nothing beyond that message.
    /// </summary>
    void HandleScoreReported(bool success)
    {
        Debug.Log("Handle success = " + success);
    }

    public void UnlockAchivement(GameSocialManager.AchievementType achievementType)
    {
    }

    /// <summary>
    /// Logs achievement progress the same way as HandleScoreReported, with the same message text,
    /// so the two results cannot be told apart in the log.
    /// </summary>
    void HandleProgressReported(bool success)
    {
        Debug.Log("Handle success = " + success);
    }

}

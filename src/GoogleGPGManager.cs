/*
 * Passes the game's leaderboard and achievement requests to the game-services plug-in, turning
 * each enum value into a string id by its array index. It also keeps a login button and a logout
 * button showing opposite states. Initialize hands over the buttons and sets them once, and Login
 * and LoginOut refresh them right after calling the plug-in.
 */
using UnityEngine;

public class GoogleGPGManager : Singleton<GoogleGPGManager>
{
	// One id per GameSocialManager.LeaderboardType and AchievementType value.
	public static string[] leaderboardIds = {"all", "FreePlay", "Levels"};
	public static string[] achievementIds = {"clear_level_10", "get_30_stars", "clear_level_50",
		"get_150_stars", "get_250_stars", "clear_level_100"};

	GameObject loginButton;
	GameObject logoutButton;

	public void Initialize(GameObject login, GameObject logout)
	{
		loginButton = login;
		logoutButton = logout;
		UpdateButtons();
	}

	void UpdateButtons()
	{
		bool isLoggedIn = IsLoggendIn();
		// A button that was never handed over stays null and is skipped.
		if (loginButton != null)
		{
			loginButton.SetActive(!isLoggedIn);
		}
		if (logoutButton != null)
		{
			logoutButton.SetActive(isLoggedIn);
		}
	}

	public void Login()
	{
		GoogleGPGS.Instance().Login();
		UpdateButtons();
	}

	public void LoginOut()
	{
		GoogleGPGS.Instance().Logout();
		UpdateButtons();
	}

	public bool IsLoggendIn()
	{
		return GoogleGPGS.Instance().IsUserLoggedIn();
	}

	public void ShowLeaderboard(GameSocialManager.LeaderboardType leaderboardType)
	{
		if (leaderboardType == GameSocialManager.LeaderboardType.all)
		{
			GoogleGPGS.Instance().ShowAllLeaderboards();
		}
		else
		{
			// The enum value indexes leaderboardIds, so the enum order must follow the array; for
			// example, a value of 2 picks "Levels".
			GoogleGPGS.Instance().ShowLeaderboard(leaderboardIds[(int)leaderboardType]);
		}
	}

	public void ShowAchievement()
	{
		GoogleGPGS.Instance().ShowAchievements();
	}

	public void SubmitScore(GameSocialManager.LeaderboardType leaderboardType, long score)
	{
		GoogleGPGS.Instance().SubmitScore(leaderboardIds[(int)leaderboardType], score);
	}

	public void UnlockAchivement(GameSocialManager.AchievementType achievementType)
	{
		GoogleGPGS.Instance().UnlockAchievement(achievementIds[(int)achievementType]);
	}
}

/*
 * Final completion dialog that shows or hides its content, loads the LevelSelect scene, or opens
 * the level leaderboard. When the social manager reports no login, it either logs in and opens the
 * leaderboard while online, or opens the game play manager's internet failure dialog while
 * offline.
 */
using UnityEngine;
using Soomla.Profile;

public class FinalCompleteDialog : MonoBehaviour {

	public GameObject content;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnLeaderboard()
	{
		SoundManager.PlaySound (0);

		if ( !Singleton<GameSocialManager>.Instance.IsLoggedIn() )
		{
			if ( !Singleton<GameSocialManager>.Instance.IsLoggedIn() )
			{
				if ( GamePlayManager.instance != null )
				{
					if ( ! NetworkChecker.isInternetConnected )
					{
						GamePlayManager.instance.internetFailDialog.OpenDialog();
					}
					else
					{
						Singleton<GameSocialManager>.Instance.Login();
						// Login is called and the leaderboard is requested right after it in the
						// same call, with no wait for the login to finish.
						Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
					}
				}
			}
			else
			{
				Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
			}
		}
		else
		{
			Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
		}
	}

	public void OnLevelSelect()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("LevelSelect");
	}

	public void HideDialog()
	{
		content.SetActive (false);
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}
}

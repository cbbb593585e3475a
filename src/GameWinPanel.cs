/*
 * Level win panel. ShowDialog writes the score and best score and lights one star object per
 * earned star before showing the content. The buttons go to level select, open the level
 * leaderboard, or continue. Continue advances GameSetting.cur_level and reloads the current scene,
 * which then plays the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Profile;

public class GameWinPanel : MonoBehaviour {

	public Text scoreText;
	public Text highScore;

	public GameObject[] starObjects;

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

	public void OnContinue()
	{
		SoundManager.PlaySound (0);
		HideDialog ();
		GameSetting.cur_level++;
		// Clamps at the last level; with MAX_LEVEL_COUNT of 50, continuing from level 50 gives 51,
		// which is set back to 50 and replayed.
		if ( GameSetting.cur_level > GameSetting.MAX_LEVEL_COUNT )
		{
			GameSetting.cur_level = GameSetting.MAX_LEVEL_COUNT;
		}
		Application.LoadLevel (Application.loadedLevel);
	}
	public void HideDialog()
	{
		content.SetActive ( false );
	}
	public void ShowDialog(int score, int bestscore, int stars)
	{
		scoreText.text = "SCORE : "+score.ToString();
		highScore.text = "HIGH SCORE : "+bestscore.ToString();

		// Star counts run 1 to 3 while objects are indexed from 0. With stars = 2, objects 0 and 1
		// show and object 2 hides. A value of 0 or less shows none, anything above 3 shows all
		// three, and starObjects needs at least three entries.
		for (int i=1; i<=3; i++)
		{
			if ( i <= stars )
			{
				starObjects[i-1].SetActive (true);
			}
			else
			{
				starObjects[i-1].SetActive (false);
			}
		}

		content.SetActive (true);
	}
}

/*
 * End-of-run summary for free play. ShowDialog fills the score, dot cash and high score texts and
 * shows the content. The buttons restart the run, go home, or open the free-play leaderboard.
 * Restart and home both reset the shared GameSetting free-play state to ready with zero score and
 * cash before loading a scene, so the next run starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Profile;

public class FreePlayOverDialog : MonoBehaviour {

	public Text scoreText;
	public Text dotcashText;
	public Text highScoreText;
	public GameObject newHighScoreObject;
	public GameObject content;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowDialog(int score, int dotcash, int highscore, bool isnewHighScore)
	{
		scoreText.text = "SCORE TAKEN: "+score.ToString();
		dotcashText.text = "DOT CASH: "+dotcash.ToString();
		highScoreText.text = "HIGH SCORE: "+highscore.ToString();

		// The marker is set in both branches, so a marker left on from an earlier showing is
		// turned off when this run did not beat the record.
		if ( isnewHighScore )
		{
			newHighScoreObject.SetActive( true );
		}
		else
		{
			newHighScoreObject.SetActive( false );
		}

		content.SetActive (true);
	}

	public void HideDialog()
	{
		content.SetActive (false);
	}

	public void OnNewGame()
	{
		SoundManager.PlaySound (0);
		GameSetting.gameState = GameSetting.GameState.ready;
		GameSetting.playMode = GameSetting.PlayMode.freeplay;
		GameSetting.freeplayDotCash = 0;
		GameSetting.freeplayScore = 0;
		// Reloads the current scene by index, so the reset values above are already in place when
		// play starts again.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void OnHome()
	{
		GameSetting.gameState = GameSetting.GameState.ready;
		GameSetting.playMode = GameSetting.PlayMode.freeplay;
		GameSetting.freeplayDotCash = 0;
		GameSetting.freeplayScore = 0;

		SoundManager.PlaySound (0);
		Application.LoadLevel ("HomeScreen");
	}
	public void OnLeaderboard()
	{
		SoundManager.PlaySound (0);
		
		// When logged out and GamePlayManager.instance is null, nothing happens. Otherwise being
		// offline opens the internet failure dialog, and being online logs in and opens the
		// leaderboard.
		if ( !  Singleton<GameSocialManager>.Instance.IsLoggedIn() )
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
					Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.freeplay);
				}
			}
		}
		else
		{
			Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.freeplay);
		}
	}
}

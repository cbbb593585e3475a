/*
 * Pause menu for play scenes. It shows the nickname each frame. Its buttons replay, open the
 * store, or go home, and each one also calls HideDialog, which restores the time scale and clears
 * GameSetting.isPaused.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : MonoBehaviour {

	public GameObject content;
	public Text nickNameText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if ( nickNameText != null )
		{
			nickNameText.text = GameSetting.nick_name;
		}
	}

	public void OnReply()
	{
		SoundManager.PlaySound (0);
		HideDialog ();

		// Replay resets the state to ready and zeroes free-play score and cash before reloading
		// the current scene, so the restarted run starts empty.
		GameSetting.gameState = GameSetting.GameState.ready;
		GameSetting.freeplayDotCash = 0;
		GameSetting.freeplayScore = 0;

		Application.LoadLevel (Application.loadedLevel);
	}
	public void OnStore()
	{
		SoundManager.PlaySound (0);
		HideDialog ();

		Application.LoadLevel ("StoreScreen");
	}
	public void OnHome()
	{
		SoundManager.PlaySound (0);

		if ( GameSetting.playMode == GameSetting.PlayMode.levelplay )
		{
			Application.LoadLevel ("LevelSelect");
		}
		else
		{
			Application.LoadLevel ("HomeScreen");
		}

		HideDialog ();
	}

	public void OnPaused()
	{
		content.SetActive (true);
	}

	public void HideDialog()
	{
		// Time.timeScale is global and survives scene loads, so it is set back to 1 alongside each
		// of the scene changes above.
		Time.timeScale = 1f;
		GameSetting.isPaused = false;
		
		content.SetActive (false);
	}
}

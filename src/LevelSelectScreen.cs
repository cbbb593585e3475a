/*
 * Level select scene. Start hides banner ads and finds the LockedMsgDlg. Every frame it plays
 * music, shows GameSetting.starCount, and sends Escape back to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectScreen : MonoBehaviour {

	LockedMsgDlg lockdlg;
	public Text starText;

	// Use this for initialization
	void Start () {

		Singleton<AdManager>.Instance.HideBannerAds ();
		lockdlg = FindObjectOfType<LockedMsgDlg> ();

		GameSetting.DebugOut ("Enter to LevelSelect Scene");
	}
	
	// Update is called once per frame
	void Update () {

		SoundManager.PlayMusic (0, true);

		// Escape is ignored while the locked message is open, so the dialog's own Escape handling
		// closes it without leaving this scene.
		if ( ! lockdlg.content.activeSelf )
		{
			if ( Input.GetKeyDown(KeyCode.Escape) )
			{
				Application.LoadLevel ("HomeScreen");
			}
		}

		if ( starText != null )
		{
			starText.text = GameSetting.starCount.ToString();
		}
	}

	public void onBack()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("HomeScreen");
	}
}

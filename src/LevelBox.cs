/*
 * Level select tile. Every frame, and in the editor too because of ExecuteInEditMode, it writes
 * its level number, shows the lock object for levels above GameSetting.max_level, and lights one
 * star object per star from GameSetting.GetStar. Clicking a locked level opens the scene's
 * LockedMsgDlg. Clicking an unlocked one sets level play mode and the current level, then loads
 * LevelPlay.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LevelBox : MonoBehaviour {

	public int level;
	public Text levelText;

	public GameObject lockObject;

	public GameObject[] starObjects;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		UpdateLevelBox ();
	}

	public void UpdateLevelBox()
	{
		levelText.text = level.ToString ();

		if ( level <= GameSetting.max_level )
		{
			lockObject.SetActive ( false );
			GetComponent<Button> ().enabled = true;
		}
		else
		{
			lockObject.SetActive ( true );
			GetComponent<Button> ().enabled = true;
		}

		int star = GameSetting.GetStar (level);

		// With GetStar returning 2, stars 1 and 2 show and star 3 hides; starObjects needs three
		// entries.
		for (int s=1; s<=3; s++)
		{
			if ( star < s )
			{
				starObjects[s-1].SetActive (false);
			}
			else
			{
				starObjects[s-1].SetActive (true);
			}
		}
	}

	public void OnSelectLevel()
	{
		SoundManager.PlaySound (0);

		if ( level > GameSetting.max_level )
		{
			LockedMsgDlg dlg = FindObjectOfType<LockedMsgDlg> ();
			dlg.OpenDialog();
		}
		else
		{
			GameSetting.playMode = GameSetting.PlayMode.levelplay;
			GameSetting.cur_level = level;

			Application.LoadLevel ("LevelPlay");
		}
	}
}

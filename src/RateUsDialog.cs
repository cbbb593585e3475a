/*
 * Rate prompt. OnRate opens the store page, sets GameSetting.isRated to 1 and saves. CloseDialog
 * and OnLater both call GameSetting.OnRate before hiding the content.
 */
using UnityEngine;

public class RateUsDialog : MonoBehaviour {

	public GameObject content;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CloseDialog()
	{
		GameSetting.OnRate ();
		content.SetActive (false);
	}
	public void OnRate()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.quavatro.bubble.dot.break");

		// The rated flag is saved straight after opening the store page; the close and later
		// buttons do not set it here.
		GameSetting.isRated = 1;
		GameSetting.SaveGameSetting ();
		content.SetActive (false);
	}
	public void OnLater()
	{
		GameSetting.OnRate ();
		content.SetActive (false);
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}
}

using UnityEngine;

public class OutOfCashDlg : MonoBehaviour {

	public GameObject content;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClose()
	{
		content.SetActive (false);
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}

	public void OnFreePlay()
	{
		SoundManager.PlaySound (0);
		GameSetting.SelectFreePlay ();
	}

	public void OnPurchase()
	{
		SoundManager.PlaySound (0);
		OnClose ();
	}
}

using UnityEngine;

public class LockedMsgDlg : MonoBehaviour {

	public GameObject content;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			content.SetActive (false);
		}
	}

	public void OnBack()
	{
		if ( content.activeSelf )
		{
			content.SetActive (false);
		}
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}

}

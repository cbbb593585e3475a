using UnityEngine;

public class ExitDialog : MonoBehaviour {

	public GameObject content;

	// Use this for initialization
	void Start () {
		content.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape) )
		{
			content.SetActive(true);
		}
	}

	public void OnExitApp()
	{
		SoundManager.PlaySound (0);
		Application.Quit();
	}

	public void CancelDialog()
	{
		SoundManager.PlaySound (0);
		content.SetActive (false);
	}

}

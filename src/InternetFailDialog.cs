using UnityEngine;

public class InternetFailDialog : MonoBehaviour {

	public GameObject content;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}

	public void CloseDialog()
	{
		SoundManager.PlaySound (0);
		content.SetActive (false);
	}
}

using UnityEngine;

public class PurchaseFailDlg : MonoBehaviour {

	public GameObject content;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HideDialog()
	{
		content.SetActive (false);
	}

	public void OpenDialog()
	{
		content.SetActive (true);
	}

}

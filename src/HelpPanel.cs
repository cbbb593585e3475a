/*
 * Help scene pager that shows one panel from helpPanels at a time, chosen by currentIndex. The
 * next and previous buttons step and clamp that index, then ShowHelp redraws the panels and button
 * visibility. Start shows the first page and hides banner ads, and Escape or the back button
 * returns to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : MonoBehaviour {

	public GameObject[] helpPanels;
	public Button previousButton;
	public Button nextButton;

	private int currentIndex;

	// Use this for initialization
	void Start () {
		currentIndex = 0;
		ShowHelp (currentIndex);
		Singleton<AdManager>.Instance.HideBannerAds();

		GameSetting.DebugOut ("Enter to Help Scene");
	}
	
	// Update is called once per frame
	void Update () {
	
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			OnBackButton ();
		}
	}

	public void ShowHelp( int index )
	{
		for (int i=0; i<helpPanels.Length; i++)
		{
			if ( i == index  )
			{
				helpPanels[i].SetActive (true);
			}
			else
			{
				helpPanels[i].SetActive (false);
			}
		}

		// Index 0 is tested first, so with a single panel only the next button shows even though
		// that page is also the last.
		if ( index == 0 )
		{
			previousButton.gameObject.SetActive (false);
			nextButton.gameObject.SetActive (true);
		}
		else if ( index == helpPanels.Length - 1)
		{
			previousButton.gameObject.SetActive (true);
			nextButton.gameObject.SetActive (false);
		}
		else
		{
			previousButton.gameObject.SetActive (true);
			nextButton.gameObject.SetActive (true);
		}
	}

	public void OnBackButton()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("HomeScreen");
	}

	public void OnNextButton()
	{
		SoundManager.PlaySound (0);
		currentIndex++;

		// Clamp to the last page; with five panels, pressing next on index 4 stays at 4 and
		// redraws the same page.
		if ( currentIndex > helpPanels.Length - 1 )
		{
			currentIndex = helpPanels.Length - 1;
		}

		ShowHelp (currentIndex);
	}
	public void OnPrevButton()
	{
		SoundManager.PlaySound (0);
		currentIndex--;
		
		if ( currentIndex <= 0 )
		{
			currentIndex = 0;
		}
		
		ShowHelp (currentIndex);
	}
}

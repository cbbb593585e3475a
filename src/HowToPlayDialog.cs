/*
 * Tutorial dialog that steps through tutorialPanels one at a time. OpenDialog resets to the first
 * panel, and OnPrev, OnNext and SelectTutorial clamp curStep into range and show only that panel.
 * Update sets the ok, previous and next buttons from curStep every frame. OnOk hides the dialog,
 * clears the first-time flag for the current play mode, saves settings and sets the game state to
 * play.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class HowToPlayDialog : MonoBehaviour {

	public GameObject[] tutorialPanels;

	public Button okButton;
	public Button prevButton;
	public Button nextButton;

	public GameObject content;

	
	[HideInInspector]
	public int curStep;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The last-step test comes before the zero test, so with a single panel the ok button
		// shows and next is hidden.
		if ( curStep == tutorialPanels.Length - 1 )
		{
			okButton.gameObject.SetActive (true);
			prevButton.gameObject.SetActive (true);
			nextButton.gameObject.SetActive (false);
		}
		else if ( curStep == 0 )
		{
			okButton.gameObject.SetActive (false);
			prevButton.gameObject.SetActive (false);
			nextButton.gameObject.SetActive (true);
		}
		else
		{
			okButton.gameObject.SetActive (false);
			prevButton.gameObject.SetActive (true);
			nextButton.gameObject.SetActive (true);
		}
	}
	
	public void OnPrev()
	{
		curStep--;

		if ( curStep <= 0 )
		{
			curStep = 0;
		}
		
		for (int i=0; i<tutorialPanels.Length; i++)
		{
			if ( i == curStep )
			{
				tutorialPanels[i].SetActive ( true );
			}
			else
			{
				tutorialPanels[i].SetActive ( false );
			}
		}
	}

	public void OnNext()
	{
		curStep++;
		
		// Clamp at the last panel; with four panels, next on step 3 gives 4, which is set back to
		// 3.
		if ( curStep >= tutorialPanels.Length - 1 )
		{
			curStep = tutorialPanels.Length - 1;
		}
		
		for (int i=0; i<tutorialPanels.Length; i++)
		{
			if ( i == curStep )
			{
				tutorialPanels[i].SetActive ( true );
			}
			else
			{
				tutorialPanels[i].SetActive ( false );
			}
		}
	}

	/// <summary>
	/// Any index is clamped into 0 to Length-1. For example, SelectTutorial(9) with four panels
	/// shows panel 3, and a negative index shows panel 0.
	/// </summary>
	public void SelectTutorial(int index)
	{
		if ( index <= 0 )
		{
			curStep = 0;
		}
		else if ( index >= tutorialPanels.Length - 1 )
		{
			curStep = tutorialPanels.Length - 1;
		}
		else
		{
			curStep = index;
		}

		for (int i=0; i<tutorialPanels.Length; i++)
		{
			if ( i == curStep )
			{
				tutorialPanels[i].SetActive ( true );
			}
			else
			{
				tutorialPanels[i].SetActive ( false );
			}
		}
	}

	public void OnOk()
	{
		content.SetActive (false);

		// Only the flag for the current mode is cleared, and the other mode's flag is left
		// unchanged.
		if ( GameSetting.playMode == GameSetting.PlayMode.freeplay )
		{
			GameSetting.isFirstFreePlay = 0;
		}
		else
		{
			GameSetting.isFirstLevelPlay = 0;
		}
		GameSetting.SaveGameSetting ();

		GameSetting.gameState = GameSetting.GameState.play;
	}


	public void OpenDialog()
	{
		SelectTutorial (0);
		content.SetActive (true);
	}

	public void CloseDialog()
	{
		SoundManager.PlaySound (0);
		content.SetActive (false);
	}
}

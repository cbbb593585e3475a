/*
 * Home screen controller. Start loads saved settings, initializes the shop item manager, shows a
 * bottom banner ad and starts a coroutine that sets up social login. Button handlers play a click
 * sound and then load another scene, start free play, toggle the sound panel, or drive the
 * GameSocialManager singleton for login, logout, leaderboards and achievements. Each Login call is
 * preceded by a NetworkChecker test, and being offline opens internetFailDialog instead.
 */
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.Profile;
using System.Collections.Generic;

public class HomeScreen : MonoBehaviour {

	/// <summary>
	/// Records whether the sound panel is open so OnSoundSetting can toggle it. Because it is
	/// static it would survive scene loads, so Start sets it back to false on each entry.
	/// </summary>
	private static bool hideSoundSet = false;

	public SoundSettingPanel soundSetPanel;
	public GameObject googleLoginButton;
	public GameObject googleLogoutButton;
	public GameObject gamecenterButton;
	public GameObject gamecenterLogoutButton;
	public InternetFailDialog internetFailDialog;

	// Use this for initialization
	void Start () {

		hideSoundSet = false;

		GameSetting.LoadGameSetting ();
		Singleton<ShopItemManager>.Instance.Initialize ();

		Singleton<AdManager>.Instance.ShowBannerAds ( AdManager.BannerPosition.BOTTOM );

		GameSetting.DebugOut ("Enter to HomeScreen");

		StartCoroutine (InitSocial ());
	}

	IEnumerator InitSocial()
	{
		Singleton<GameSocialManager>.Instance.Initialize (googleLoginButton, googleLogoutButton, gamecenterButton, gamecenterLogoutButton);

		// Waits one frame after handing the login and logout buttons to the social manager, before
		// the automatic Soomla login below.
		yield return null;

		// Auto login runs only while GameSetting.isFirst is false and a connection exists; it then
		// sets isFirst true, so later entries skip it while that flag stays set. When offline the
		// flag stays false and the next entry tries again.
		if ( GameSetting.isFirst == false )
		{
			if ( NetworkChecker.isInternetConnected )
			{
				SoomlaProfile.Initialize();
				SoomlaProfile.Login(Provider.GOOGLE, string.Empty, null);

				GameSetting.isFirst = true;
			}
		}

		yield return null;
	}

	// Update is called once per frame
	void Update () {

		// Runs every frame, so the music call repeats for as long as the home screen is active.
		SoundManager.PlayMusic (0, true);
	}

	
	public void OnFreePlay()
	{
		SoundManager.PlaySound (0);
		GameSetting.SelectFreePlay ();
	}

	public void OnSetting()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("SettingScreen");
	}
	public void OnLevelSelect()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("LevelSelect");
	}
	public void OnStore()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("StoreScreen");
	}

	public void OnScore()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("ScoreScreen");
	}

	public void OnAboutUs()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("AboutUs");
	}

	public void OnHelp()
	{
		SoundManager.PlaySound (0);
		Application.LoadLevel ("HelpScene");
	}

	public void OnSoundSetting()
	{
		SoundManager.PlaySound (0);
		if ( !hideSoundSet  )
		{
			soundSetPanel.OpenSoundPanel();
			hideSoundSet = true;
		}
		else
		{
			hideSoundSet = false;
			soundSetPanel.HidePanel();
		}
	}

	public void OnLoginSocial()
	{
		SoundManager.PlaySound (0);

		if ( NetworkChecker.isInternetConnected )
		{
			Singleton<GameSocialManager>.Instance.Login ();
		}
		else
		{
			internetFailDialog.OpenDialog();
		}
	}
	public void OnLogoutSocial()
	{
		SoundManager.PlaySound (0);
		Singleton<GameSocialManager>.Instance.LoginOut ();
	}

	public void ShowLeadeboardAll()
	{
		SoundManager.PlaySound (0);
		
		// A logged-in user goes straight to the leaderboard. Otherwise, while online, login and
		// the leaderboard request are issued back to back.
		if ( Singleton<GameSocialManager>.Instance.IsLoggedIn() )
		{
			Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.all);
		}
		else
		{
			if ( ! NetworkChecker.isInternetConnected )
			{
				internetFailDialog.OpenDialog();
			}
			else
			{
				Singleton<GameSocialManager>.Instance.Login();
				Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.all);
			}
		}

	}

	public void ShowAchievement()
	{
		SoundManager.PlaySound (0);
		
		if ( Singleton<GameSocialManager>.Instance.IsLoggedIn() )
		{
			Singleton<GameSocialManager>.Instance.ShowAchievement();
		}
		else
		{
			if ( ! NetworkChecker.isInternetConnected )
			{
				internetFailDialog.OpenDialog();
			}
			else
			{
				Singleton<GameSocialManager>.Instance.Login();
				Singleton<GameSocialManager>.Instance.ShowAchievement();
			}
		}
	}
}

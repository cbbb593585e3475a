// One test a job of shared/jobs.md, run through the player as a user would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests drive the game only through player commands; a control change takes two of them: "set"
/// gives the control its new value, and "click" calls the screen's handler with that same value, as
/// the control's own event would.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsHomeAfterTwoSeconds()
    {
        // The splash screen is opened directly, without Home, so the test sees the whole
        // two-second timer from its start.
        Open("SplashScreen");
        Run("wait 1.5");
        // At 1.5 seconds the splash is still up and has already created the network checker; the
        // remaining half second brings the total to 2.0, when home loads.
        Assert.Equal("SplashScreen", Scene);
        Assert.NotNull(Object.FindObjectOfType<NetworkChecker>());
        Run("wait 0.5");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void HomeLoadsSettingsSetsUpServicesAndOpensEachScreen()
    {
        // This is written to the saved settings before the home screen exists, so 321 in
        // GameSetting.dotCash shows that home reads saved settings on entry.
        PlayerPrefs.SetInt(GameSetting.DOT_CASH, 321);
        Home();
        Assert.Equal("HomeScreen", Scene);
        Assert.Equal(321, GameSetting.dotCash);
        Assert.Equal(11, ShopItemManager.Instance.productList.Count);
        Assert.True(AdManager.Instance.bannerShown);
        Assert.True(Shown("googleLoginButton"));
        Assert.False(Shown("googleLogoutButton"));
        Assert.Equal(Soomla.Profile.Provider.GOOGLE, Soomla.Profile.SoomlaProfile.loggedInWith);
        Assert.Contains("Analytics: Enter to HomeScreen", Log);
        foreach ((string button, string scene) in new[] { ("OnFreePlay", "FreePlayScreen"), ("OnSetting", "SettingScreen"), ("OnLevelSelect", "LevelSelect"),
            ("OnStore", "StoreScreen"), ("OnScore", "ScoreScreen"), ("OnAboutUs", "AboutUs"), ("OnHelp", "HelpScene") })
        {
            // Each button is pressed on a freshly opened home screen, so one scene change cannot
            // leave the next button on another screen.
            Open("HomeScreen");
            Run("click HomeScreen." + button);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void ExitDialogOpensOnEscapeCancelsAndQuits()
    {
        Open("HomeScreen");
        ExitDialog exit = Obj("ExitDialog").GetComponent<ExitDialog>();
        // The dialog object exists from the start with its content hidden, and Escape shows it.
        Assert.False(exit.content.activeSelf);
        Run("key Escape");
        Assert.True(exit.content.activeSelf);
        Run("click ExitDialog.CancelDialog");
        Assert.False(exit.content.activeSelf);
        // Escape reopens the dialog after the cancel, so the exit button is pressed while it
        // shows; the player then records a quit.
        Run("key Escape", "click ExitDialog.OnExitApp");
        Assert.True(player.Quit);
    }

    [Fact]
    public void SoundPanelMutesSavesAndShowsItOnTheNextStart()
    {
        Open("HomeScreen");
        SoundSettingPanel panel = Obj("soundSetPanel").GetComponent<SoundSettingPanel>();
        // The same home button opens the sound panel here and closes it at the second press.
        Run("click HomeScreen.OnSoundSetting");
        Assert.True(panel.content.activeSelf);
        Run("set soundToggle.isOn false", "click soundSetPanel.OnToggleSound false", "set musicToggle.isOn false", "click soundSetPanel.OnToggleMusic false");
        Assert.True(SoundManager.Instance.soundSource.mute);
        Assert.True(SoundManager.Instance.musicSource.mute);
        Run("click HomeScreen.OnSoundSetting");
        Assert.False(panel.content.activeSelf);

        // Restart keeps the saved settings, so the reopened screen must take both toggles and the
        // music mute from them.
        Restart();
        Open("HomeScreen");
        Assert.False(Obj("soundToggle").GetComponent<Toggle>().isOn);
        Assert.False(Obj("musicToggle").GetComponent<Toggle>().isOn);
        Assert.True(SoundManager.Instance.musicSource.mute);
        // Unmuting music saves 0 under the mute key.
        Run("set musicToggle.isOn true", "click soundSetPanel.OnToggleMusic true");
        Assert.False(SoundManager.Instance.musicSource.mute);
        Assert.Equal(0, PlayerPrefs.GetInt(GameSetting.MUTE_MUSIC));
    }

    [Fact]
    public void SettingsShowStoredValuesAndSaveEachChange()
    {
        // The statics are set before the screen opens, so each control shows what it read from
        // GameSetting when the scene started.
        GameSetting.musicVolumn = 0.5f;
        GameSetting.nick_name = "Ann";
        GameSetting.freePlayColors = 6;
        GameSetting.isSideGravity = 1;
        Open("SettingScreen");
        Assert.Equal(0.5f, Obj("musicVolumnSlider").GetComponent<Slider>().value);
        Assert.Equal("Ann", Obj("nickNameField").GetComponent<InputField>().text);
        Assert.True(Obj("sideGravityToggle").GetComponent<Toggle>().isOn);
        Assert.False(Obj("blendnessToggle").GetComponent<Toggle>().isOn);
        Assert.Equal("NO OF DOT COLORS : 6", Text("colorsSetButtonText"));
        // Six colours light toggleList3 only, and turning toggleList0 on below saves 3 colours;
        // both match toggle i standing for i + 3 colours.
        Assert.Equal(new[] { false, false, false, true, false, false }, Enumerable.Range(0, 6).Select(i => Obj("toggleList" + i).GetComponent<Toggle>().isOn));

        // The colour toggle is changed only after OnSetColors opens the colour dialog, and
        // HideColorSetDialog closes it again; each handler writes its value to the saved settings.
        Run("set musicVolumnSlider.value 0.25", "click SettingScreen.musicVolumnUpdate 0.25",
            "set soundVolumnSlider.value 0.75", "click SettingScreen.soundVolumnUpdate 0.75",
            "set nickNameField.text Bob", "click SettingScreen.endEditNickName",
            "set sideGravityToggle.isOn false", "click SettingScreen.onSideGravity false",
            "set blendnessToggle.isOn true", "click SettingScreen.onColorBlendness true",
            "click SettingScreen.OnSetColors", "set toggleList0.isOn true", "click SettingScreen.onToggleColors true",
            "click SettingScreen.HideColorSetDialog");
        // The volume handlers also set the audio sources themselves, besides saving the values.
        Assert.Equal(0.25f, SoundManager.Instance.musicSource.volume);
        Assert.Equal(0.75f, SoundManager.Instance.soundSource.volume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat(GameSetting.MUSIC_VOLUMN));
        Assert.Equal("Bob", PlayerPrefs.GetString(GameSetting.NICK_NAME));
        Assert.Equal(0, PlayerPrefs.GetInt(GameSetting.SIDE_GRAVITY));
        Assert.Equal(1, PlayerPrefs.GetInt(GameSetting.BLENDNESS));
        Assert.Equal(3, PlayerPrefs.GetInt(GameSetting.FREEPLAY_COLORS));
        Assert.Equal("NO OF DOT COLORS : 3", Text("colorsSetButtonText"));
        Run("key Escape");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void LevelSelectShowsStarsAndLocksAndStartsUnlockedLevels()
    {
        // Levels up to 3 are open, level 1 has three stars and level 2 has one, so the star total
        // shown is 3 + 1 = 4.
        PlayerPrefs.SetInt(GameSetting.MAX_LEVEL, 3);
        PlayerPrefs.SetInt(GameSetting.LEVEL_STAR + 1, 3);
        PlayerPrefs.SetInt(GameSetting.LEVEL_STAR + 2, 1);
        Home();
        Run("click HomeScreen.OnLevelSelect", "wait 0.1");
        Assert.Equal("4", Text("starText"));
        // Level 4 lies past the saved maximum of 3, so its box shows the lock, while level 2
        // lights the first of its three stars.
        LevelBox second = Obj("Level2").GetComponent<LevelBox>(), fourth = Obj("Level4").GetComponent<LevelBox>();
        Assert.Equal("2", second.levelText.text);
        Assert.False(second.lockObject.activeSelf);
        Assert.Equal(new[] { true, false, false }, second.starObjects.Select(s => s.activeSelf));
        Assert.True(fourth.lockObject.activeSelf);

        // A locked level opens the locked message dialog instead of starting; Escape with it open
        // stays on level select.
        Run("click Level4.OnSelectLevel");
        Assert.True(Object.FindObjectOfType<LockedMsgDlg>().content.activeSelf);
        Run("key Escape");
        Assert.Equal("LevelSelect", Scene);
        Run("click Level2.OnSelectLevel");
        Assert.Equal("LevelPlay", Scene);
        Assert.Equal(2, GameSetting.cur_level);
        // The scene is reopened because level play replaced it; its back button goes home.
        Open("LevelSelect");
        Run("click LevelSelectScreen.onBack");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void FreePlayBreaksAGroupDropsDotsAndEndsWithTheResult()
    {
        // OnePair makes a single group: (0, 0) and (0, 1) both have colour 0, as NoGroups(0, 0) =
        // 0; the dot at (0, 2) should fall into the gap.
        GamePlayManager game = Play("FreePlayScreen", OnePair);
        DotBall fallen = game.FindBall(0, 2);
        // Breaking the pair scores 2 and removes 2 of the 100 dots; the column drops by two,
        // NoGroups leaves no group after such a drop, and the game ends with the result dialog.
        Run("tap 0 0", "wait 5");
        Assert.Equal(2, GameSetting.freeplayScore);
        // The fallen dot has moved down two places, both in its local position and in the lookup
        // by board coordinates.
        Assert.Equal(new Vector3(0, 0, 0), fallen.transform.localPosition);
        Assert.Same(fallen, game.FindBall(0, 0));
        Assert.Equal(98, game.dotballs.Count);
        Assert.True(game.freePlayOverDialog.content.activeSelf);
        Assert.Equal("SCORE TAKEN: 2", game.freePlayOverDialog.scoreText.text);
        Assert.Equal("DOT CASH: 1", game.freePlayOverDialog.dotcashText.text);
        Assert.Equal("HIGH SCORE: 2", game.freePlayOverDialog.highScoreText.text);
        Assert.True(game.freePlayOverDialog.newHighScoreObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt(GameSetting.BEST_FREEPLAY_SCORE + 5));
        Assert.Equal(1, PlayerPrefs.GetInt(GameSetting.DOT_CASH));
        // A second later no object with _destroy in its name may be left in the scene.
        Run("wait 1");
        Assert.DoesNotContain(Host.objects, go => go.name.Contains("_destroy"));
        // New game reloads the scene, so the manager is fetched again; the board is full at 100
        // dots and the score is back at 0.
        Run("click freePlayOverDialog.OnNewGame", "wait 0.2");
        Assert.Equal("FreePlayScreen", Scene);
        game = GamePlayManager.instance;
        Assert.Equal(100, game.dotballs.Count);
        Assert.Equal(0, GameSetting.freeplayScore);

        // The hint: a tap on another group puts it out, and it comes back after two idle seconds.
        Run("wait 2.1");
        Assert.Contains(game.dotballs, Hinted);
        // A dot from any group other than the hinted one; tapping it puts every hint out, and
        // three more seconds light one again.
        DotBall other = game.dotballGroup.First(g => g != game.highlightBallGroup).ballList[0];
        Run("tap " + other.xNumber + " " + other.yNumber);
        Assert.DoesNotContain(game.dotballs, Hinted);
        Run("wait 3");
        Assert.Contains(game.dotballs, Hinted);
    }

    [Fact]
    public void LevelPlayWinsWithStarsUnlocksTheNextLevelAndContinues()
    {
        // Level 1 has a target of 150; the score is set to 210 and the clock to 0.1 seconds, so
        // one second of waiting runs the time out with the target passed.
        GameSetting.cur_level = 1;
        GamePlayManager game = Play("LevelPlay", NoGroups);
        Assert.Equal("TARGET SCORE : 150", game.levelTargetScoreText.text);
        GameSetting.levelplayScore = 210;
        GameSetting.play_time = 0.1f;
        Run("wait 1");
        Assert.Equal("TIME : 00", game.timeText.text);
        Assert.True(game.gameWinDialog.content.activeSelf);
        // A score of 210 against 150 earns two of the three stars; the win saves level 2 as the
        // highest open level and 2 stars for level 1.
        Assert.Equal(new[] { true, true, false }, game.gameWinDialog.starObjects.Select(s => s.activeSelf));
        Assert.Equal("HIGH SCORE : 210", game.gameWinDialog.highScore.text);
        Assert.Equal(2, PlayerPrefs.GetInt(GameSetting.MAX_LEVEL));
        Assert.Equal(2, PlayerPrefs.GetInt(GameSetting.LEVEL_STAR + 1));
        // Continue loads the next level in the same scene.
        Run("click gameWinDialog.OnContinue", "wait 0.2");
        Assert.Equal("LevelPlay", Scene);
        Assert.Equal(2, GameSetting.cur_level);
        Assert.Equal("LEVEL : 2", Text("levelText"));
    }

    [Fact]
    public void ItemsWorkOnceAndOpenTheShopWhenNoneAreLeft()
    {
        // The board has no groups, so the dots removed here come from the items.
        GamePlayManager game = Play("LevelPlay", NoGroups);
        Run("click GamePlayManager.OnUseExtraTimeItem", "wait 1.1");
        // After 1.1 seconds the clock should lie between 115 and 120; a second use is refused with
        // a message.
        Assert.InRange(GameSetting.play_time, 115, 120);
        Run("click GamePlayManager.OnUseExtraTimeItem");
        Assert.Equal("You can use it only one time", game.itemdescriptionText.text);

        // The bomb aimed at (5, 5) removes 9 dots worth 12 points each: 100 - 9 = 91 dots and a
        // score of 108.
        Run("click GamePlayManager.OnUseBombItem", "tap 5 5", "wait 6");
        Assert.Equal(9 * 12, GameSetting.levelplayScore);
        Assert.Equal(91, game.dotballs.Count);

        // The colour item at (0, 0) removes the 19 dots of that colour at 15 points each: 91 - 19
        // = 72 dots and a score of 108 + 285 = 393.
        Run("click GamePlayManager.OnUseColorItem", "tap 0 0", "wait 3");
        Assert.Equal(91 - 19, game.dotballs.Count);
        Assert.Equal(9 * 12 + 19 * 15, GameSetting.levelplayScore);

        // The used flag is cleared so the bomb can be pressed again; with no bombs left, the play
        // shop opens, and 600 dot cash buys one bomb for 500.
        GameSetting.isUsedBombItem = false;
        GameSetting.dotCash = 600;
        Run("click GamePlayManager.OnUseBombItem");
        Assert.True(game.playShopPanel.content.activeSelf);
        Assert.Equal("BUY MORE DOT BOMB", game.playShopPanel.itemTitle.text);
        Run("click playShopPanel.OnPurchase");
        Assert.Equal(1, GameSetting.bombItemCount);
        Assert.Equal(100, GameSetting.dotCash);
        // With 100 dot cash left, the colour item is not bought and the panel for buying more dot
        // cash opens.
        Run("click playShopPanel.OnBack", "click GamePlayManager.OnUseColorItem", "click playShopPanel.OnPurchase");
        Assert.Equal(0, GameSetting.colorItemCount);
        Assert.True(game.buymoreDotCashPanel.content.activeSelf);

        // An item pressed while a group breaks is not taken, and works once the dots have settled.
        Play("LevelPlay", (x, y) => x == 3 && y < 4 ? 5 : x == 7 && y < 2 ? 6 : NoGroups(x, y));
        // The new board has a group of four in column 3, rows 0 to 3, and a pair in column 7; the
        // bomb pressed while the four break is not taken, so the count stays 1.
        Run("tap 3 0", "click GamePlayManager.OnUseBombItem", "wait 3");
        Assert.Equal(1, GameSetting.bombItemCount);
        // Once the dots have settled, the bomb works: the count drops to 0, and the score is 12
        // for the four plus 108 for the bomb.
        Run("click GamePlayManager.OnUseBombItem", "tap 5 5", "wait 6");
        Assert.Equal((0, 12 + 9 * 12), (GameSetting.bombItemCount, GameSetting.levelplayScore));
    }

    [Fact]
    public void PauseStopsTheClockAndTheStoreLeavesItForANormalGame()
    {
        GamePlayManager game = Play("LevelPlay", NoGroups);
        // While paused, play_time does not change across two seconds.
        Run("click GamePlayManager.OnPause");
        float left = GameSetting.play_time;
        Run("wait 2");
        Assert.Equal(left, GameSetting.play_time);
        Assert.True(game.pauseDialog.content.activeSelf);
        // Leaving from pause through the store must not carry over: the free game started next
        // breaks its pair for a score of 2.
        Run("click pauseDialog.OnStore");
        Assert.Equal("StoreScreen", Scene);
        Play("FreePlayScreen", OnePair);
        Run("tap 0 0", "wait 1");
        Assert.Equal(2, GameSetting.freeplayScore);
    }

    [Fact]
    public void MusicToggleInPlayMutesAndSaves()
    {
        Play("FreePlayScreen", NoGroups);
        // The play screen's mute uses the same saved key as the home sound panel, 1 for muted.
        Run("set muteToggle.isOn true", "click GamePlayManager.OnMuteMusic true");
        Assert.True(SoundManager.Instance.musicSource.mute);
        Assert.Equal(1, PlayerPrefs.GetInt(GameSetting.MUTE_MUSIC));
        Run("set muteToggle.isOn false", "click GamePlayManager.OnMuteMusic false");
        Assert.False(SoundManager.Instance.musicSource.mute);
    }

    [Fact]
    public void HowToPlayOpensOnTheFirstGamePagesAndNeverAgain()
    {
        // Home is opened directly, not through Play, so the first-play flags keep their fresh
        // values and the tutorial shows.
        Open("HomeScreen");
        GameSetting.freePlayColors = 3;
        Run("click HomeScreen.OnFreePlay", "wait 0.2");
        Assert.All(GamePlayManager.instance.dotballs, ball => Assert.True((int)ball.colorType < 3));
        HowToPlayDialog tutorial = GamePlayManager.instance.tutorialDialog;
        Assert.True(tutorial.content.activeSelf);
        Assert.Equal(GameSetting.GameState.tutorial, GameSetting.gameState);
        // Two Next presses reach the third panel, where the OK button appears; Prev steps back
        // one.
        Run("click tutorialDialog.OnNext", "click tutorialDialog.OnNext");
        Assert.True(tutorial.tutorialPanels[2].activeSelf);
        Assert.True(tutorial.okButton.gameObject.activeSelf);
        Run("click tutorialDialog.OnPrev");
        Assert.True(tutorial.tutorialPanels[1].activeSelf);
        // OK starts play and saves free play as seen, so the restart from the pause dialog shows
        // no tutorial.
        Run("click tutorialDialog.OnOk");
        Assert.Equal(GameSetting.GameState.play, GameSetting.gameState);
        Assert.Equal(0, PlayerPrefs.GetInt(GameSetting.IS_FIRST_FREEPLAY));
        Run("click pauseDialog.OnReply", "wait 0.2");
        Assert.False(GamePlayManager.instance.tutorialDialog.content.activeSelf);
        Assert.Equal(GameSetting.GameState.play, GameSetting.gameState);
    }

    [Fact]
    public void StoreSellsForDotCashAndSendsRealMoneyToBillingThatFails()
    {
        // With 600 saved, one bomb at 500 leaves 100, too little for the colour item, which opens
        // the out-of-cash dialog.
        PlayerPrefs.SetInt(GameSetting.DOT_CASH, 600);
        Home();
        Run("click HomeScreen.OnStore", "wait 0.1");
        Assert.Equal("Total Dot Cash : 600", Text("currentDotCash"));
        ShopItemElement bomb = Obj("dotbreak_bomb_1").GetComponent<ShopItemElement>();
        Assert.Equal("500dot cash", bomb.itemPriceText.text);
        Assert.Equal(": 1", bomb.currentCountText.text);
        Assert.Equal("1.00usd", Obj("dotbreak_dotcash_100").GetComponent<ShopItemElement>().itemPriceText.text);
        Run("click dotbreak_bomb_1.OnClickHelpTip", "click dotbreak_coloritem_1.OnClickHelpTip");
        Assert.False(Obj("dotbreak_coloritem_1").GetComponent<ShopItemElement>().helpTipPanel.activeSelf);

        Run("click dotbreak_bomb_1.OnPurchase");
        Assert.Equal(2, GameSetting.bombItemCount);
        Assert.Equal(100, PlayerPrefs.GetInt(GameSetting.DOT_CASH));
        Run("click dotbreak_coloritem_1.OnPurchase");
        Assert.True(Object.FindObjectOfType<OutOfCashDlg>().content.activeSelf);

        // Dot cash packs and ad removal go to billing, which fails here and shows the purchase
        // fail dialog; nothing is granted and no purchase is left in progress.
        Run("click dotbreak_dotcash_1000.OnPurchase");
        Assert.True(Object.FindObjectOfType<PurchaseFailDlg>().content.activeSelf);
        Run("click PurchaseFailDlg.HideDialog", "click StoreScreen.OnAdRemove");
        Assert.True(Object.FindObjectOfType<PurchaseFailDlg>().content.activeSelf);
        Assert.Equal(100, GameSetting.dotCash);
        Assert.Equal(0, GameSetting.adRemoveItem);
        Assert.False(ShopItemManager.Instance.IsStartPurchase());
        Run("click StoreScreen.OnRestore", "key Escape");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void HelpPagesThroughItsPanels()
    {
        Open("HelpScene");
        Assert.True(Shown("helpPanels0"));
        Assert.False(Shown("previousButton"));
        // Three Next presses stop at helpPanels2, where the next button is hidden.
        Run("click HelpPanel.OnNextButton", "click HelpPanel.OnNextButton", "click HelpPanel.OnNextButton");
        Assert.True(Shown("helpPanels2"));
        Assert.False(Shown("nextButton"));
        Run("click HelpPanel.OnPrevButton");
        Assert.True(Shown("helpPanels1"));
        Assert.False(Shown("helpPanels2"));
        Run("key Escape");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void SocialSignsInAndOutShowsBoardsAndNeedsTheNetwork()
    {
        // Home goes through the splash, which starts the network checker the last part of the test
        // relies on.
        Home();
        Run("click HomeScreen.OnLoginSocial");
        Assert.True(Shown("googleLogoutButton"));
        Assert.False(Shown("googleLoginButton"));
        Run("click HomeScreen.ShowLeadeboardAll", "click HomeScreen.ShowAchievement");
        Assert.Contains("GoogleGPGS: leaderboards [", Log);
        Assert.Contains("GoogleGPGS: achievements unlocked", Log);
        Run("click HomeScreen.OnLogoutSocial");
        Assert.True(Shown("googleLoginButton"));
        Assert.False(GoogleGPGS.Instance().IsUserLoggedIn());

        // With the network set unreachable and 0.1 second passed, sign-in shows the internet fail
        // dialog and does not sign in.
        Run("set Application.internetReachability NotReachable", "wait 0.1", "click HomeScreen.OnLoginSocial");
        Assert.True(Obj("internetFailDialog").GetComponent<InternetFailDialog>().content.activeSelf);
        Assert.False(GoogleGPGS.Instance().IsUserLoggedIn());
    }

    [Fact]
    public void AdsShowPerScreenAtGameOverAndNeverOnceRemoved()
    {
        // The banner shows on home but not on settings; a free game ended by breaking its only
        // pair shows one full screen ad.
        Open("HomeScreen");
        Assert.True(AdManager.Instance.bannerShown);
        Run("click HomeScreen.OnSetting");
        Assert.False(AdManager.Instance.bannerShown);
        Play("FreePlayScreen", OnePair);
        Run("tap 0 0", "wait 5");
        Assert.Equal(1, AdManager.Instance.fullScreenAdsShown);

        // Saved before Play goes home and reloads settings, the ad removal keeps the banner off
        // and the full screen count at 1.
        PlayerPrefs.SetInt(GameSetting.ADREMOVE_ITEM, 1);
        Play("FreePlayScreen", OnePair);
        Run("tap 0 0", "wait 5");
        Assert.False(AdManager.Instance.bannerShown);
        Assert.Equal(1, AdManager.Instance.fullScreenAdsShown);
    }

    [Fact]
    public void RateUsOpensAtSetLevelsAndRatingStopsAsking()
    {
        // Level 4 is both the current and the highest level, and a score of 500 with 0.1 seconds
        // left wins it within the wait; this win opens the rate dialog.
        GameSetting.cur_level = 4;
        GameSetting.max_level = 4;
        GamePlayManager game = Play("LevelPlay", NoGroups);
        GameSetting.levelplayScore = 500;
        GameSetting.play_time = 0.1f;
        Run("wait 1");
        Assert.True(game.rateDialog.content.activeSelf);
        // Rating logs the store page, closes the dialog and saves the rated flag, after which
        // IsShowRateDialog is false even for level 10.
        Run("click rateDialog.OnRate");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", Log);
        Assert.False(game.rateDialog.content.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(GameSetting.IS_RATED));
        Assert.False(GameSetting.IsShowRateDialog(10));
    }

    [Fact]
    public void GameServicesTestScreenLogsEachResult()
    {
        // The test screen is driven by its button labels; submitting a score before sign-in is
        // logged as refused.
        Open("GoogleGPGSTest");
        Run("gui Submit Score");
        Assert.Contains("SubmitScore needs a signed-in player", Log);
        Run("gui Login", "gui Submit Score", "gui Load Leaderboard Scores", "gui Unlock Achievement", "gui Increment Achievement",
            "gui Show Achievements", "gui Start QuickGame", "gui Send Reliable Message", "gui Broadcast Unreliable Message",
            "gui Leave Room", "gui Save Data to the Cloud", "gui Load Data from the Cloud", "gui Save Game", "gui Show Saved Games", "gui IsUserLoggedIn");
        Assert.Contains("your_leaderboard_id: 100", Log);
        Assert.Contains("unlocked [achievement_id_to_be_unlocked], steps [achievement_id_to_be_incremented 1]", Log);
        Assert.Contains("reliable message [1,2,3,4,5,6,7,8] to p_1 in room_1", Log);
        Assert.Contains("unreliable message [1,2,3,4,5,6,7,8] to everyone in room_1", Log);
        Assert.Contains("left room_1", Log);
        Assert.Contains("cloud slot 0 holds [1,2,3,4,5,6,7,8]", Log);
        Assert.Contains("saved games [Saved game (8 bytes)]", Log);
        Assert.Contains("IsUserLoggedIn: True", Log);
        Run("key Escape");
        Assert.True(player.Quit);
    }

    [Fact]
    public void EffectsRotateOrbitAndDestroyThemselves()
    {
        GameObject spinner = new GameObject("spinner");
        spinner.AddComponent<CFX2_AutoRotate>();
        GameObject orbiter = new GameObject("orbiter");
        orbiter.transform.position = new Vector3(10, 0, 0);
        CFX_Demo_RotateCamera orbit = orbiter.AddComponent<CFX_Demo_RotateCamera>();
        orbit.rotationCenter = new GameObject("center").transform;
        // At 90 degrees a second around a centre at the origin, one second turns the orbiter a
        // quarter turn, from (10, 0, 0) to about (0, 0, -10).
        orbit.speed = 90;
        GameObject random = new GameObject("random");
        random.AddComponent<CFX_Demo_RandomDir>();
        GameObject burst = new GameObject("burst");
        burst.AddComponent<CFX_AutoDestructShuriken>();
        burst.GetComponent<ParticleSystem>().duration = 1;
        GameObject held = new GameObject("held");
        held.AddComponent<ParticleSystem>();
        held.AddComponent<CFX_ShurikenThreadFix>();
        GameObject parent = new GameObject("parent");
        parent.AddComponent<CFX_AutodestructWhenNoChildren>();
        new GameObject("child").transform.parent = parent.transform;
        // Emission starts off on the held effect and is back on within the first second.
        Assert.False(held.GetComponent<ParticleSystem>().enableEmission);

        Run("wait 1");
        Assert.True(held.GetComponent<ParticleSystem>().enableEmission);
        // One second of auto rotation turns the spinner about 40 degrees around y.
        Assert.InRange(spinner.transform.eulerAngles.y, 39, 41);
        Assert.InRange(orbiter.transform.position.z, -10.1f, -9.9f);
        Assert.InRange(orbiter.transform.position.x, -0.1f, 0.1f);
        Assert.InRange(random.transform.eulerAngles.y, 0, 360);
        // Unity objects test false once destroyed: the parent lives while its child does, and it
        // is gone a second after the child is destroyed, as is the one-second burst.
        Assert.True(parent);
        Object.Destroy(Obj("child"));
        Run("wait 1");
        Assert.False(parent);
        Assert.False(burst);
    }
}

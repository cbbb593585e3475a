// The rules the jobs rest on: scoring and saving, the shop, the board, sound, the dots' look, game services and the endings of level play.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test sets GameSetting fields directly, drives scenes through the inherited Play, Run, Home
/// and Restart helpers, and then checks the resulting state, the Scene name or the Log text.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ScoresStarsAndBestScoresFollowTheTargets()
    {
        // These expected points fit size times size minus one: 1×0 = 0 and 5×4 = 20. Later tests
        // follow the same pattern, with 4 dots giving 12 and 10 dots giving 90.
        Assert.Equal(0, GameSetting.GetScore(1));
        Assert.Equal(20, GameSetting.GetScore(5));
        GameSetting.cur_level = 3;
        // On level 3, 171 earns no star, and 172, 222 and 322 are the one-, two- and three-star
        // edges. LevelPlayOver is expected to return true only when at least one star is earned.
        // The closing 200 run earns one star.
        foreach ((int score, int stars) in new[] { (171, 0), (172, 1), (222, 2), (322, 3), (200, 1) })
        {
            GameSetting.levelplayScore = score;
            Assert.Equal(stars > 0, GameSetting.LevelPlayOver(out int star));
            Assert.Equal(stars, star);
        }
        // The later 200 run must not lower the stored best of 322 or the three stars.
        Assert.Equal(322, GameSetting.GetBestScore(3));
        Assert.Equal(3, GameSetting.GetStar(3));

        GameSetting.freeplayScore = 40;
        // FreePlayOver is expected to give true for 40 and then false for the lower 30 that
        // follows.
        Assert.True(GameSetting.FreePlayOver());
        GameSetting.freeplayScore = 30;
        Assert.False(GameSetting.FreePlayOver());
        // Bests are expected to be kept apart by colour count. After switching to 6, the
        // no-argument call gives 0, while passing 5 still gives 40.
        GameSetting.freePlayColors = 6;
        Assert.Equal(0, GameSetting.GetFreePlayBestScore());
        Assert.Equal(40, GameSetting.GetFreePlayBestScore(5));
    }

    [Fact]
    public void ItemsAreUsedOnceAGameAndNotWithoutStock()
    {
        GameSetting.play_time = 10;
        // The first use returns 2, adds 60 seconds (10 to 70) and uses up the stock. A second use
        // in the same game returns 0.
        Assert.Equal(2, GameSetting.UseExtraTimeItem());
        Assert.Equal(70, GameSetting.play_time);
        Assert.Equal(0, GameSetting.extraTimeItemCount);
        Assert.Equal(0, GameSetting.UseExtraTimeItem());
        GameSetting.bombItemCount = 0;
        // With no bombs in stock, the call returns 1 and the bomb is not marked as used.
        Assert.Equal(1, GameSetting.UseBombItem());
        Assert.False(GameSetting.isUsedBombItem);
    }

    [Fact]
    public void RateUsAsksAgainLaterUntilRated()
    {
        GameSetting.max_level = 5;
        // The dialog shows at level 5 but not at 6. After OnRate, it is next due at 15 and not
        // before, and after a second OnRate it is due at 50 but not at 30. Once isRated is 1, it
        // stops showing at all.
        Assert.True(GameSetting.IsShowRateDialog(5));
        GameSetting.max_level = 6;
        Assert.False(GameSetting.IsShowRateDialog(6));
        GameSetting.OnRate();
        Assert.Equal(15, GameSetting.reviewLevel);
        Assert.False(GameSetting.IsShowRateDialog(10));
        Assert.True(GameSetting.IsShowRateDialog(15));
        GameSetting.OnRate();
        Assert.False(GameSetting.IsShowRateDialog(30));
        Assert.True(GameSetting.IsShowRateDialog(50));
        GameSetting.isRated = 1;
        Assert.False(GameSetting.IsShowRateDialog(50));
    }

    [Fact]
    public void SettingsAndProgressLastFromOneRunToTheNext()
    {
        GameSetting.nick_name = "Ann";
        GameSetting.soundVolumn = 0.4f;
        // Stars from separate levels add up after reload: 3 + 2 gives a starCount of 5.
        GameSetting.UpdateStar(2, 3);
        GameSetting.UpdateStar(7, 2);
        GameSetting.UpdateBestScore(7, 280);
        Restart();
        GameSetting.LoadGameSetting();
        Assert.Equal("Ann", GameSetting.nick_name);
        Assert.Equal(0.4f, GameSetting.soundVolumn);
        Assert.Equal(5, GameSetting.starCount);
        Assert.Equal(280, GameSetting.GetBestScore(7));
    }

    [Fact]
    public void ShopGrantsEachItemTypeOnlyDuringAPurchaseAndForEnoughCash()
    {
        ShopItemManager shop = ShopItemManager.Instance;
        shop.Initialize();
        // No StartPurchase has been called, so no bomb is granted and the count stays at 1.
        shop.PurchaseItemByShopItem(shop.FindShopItem("dotbreak_bomb_1"));
        Assert.Equal(1, GameSetting.bombItemCount);

        // Holding 400 cash is too little to buy this bomb item, so OnItemPurchase must leave the
        // count unchanged.
        GameSetting.dotCash = 400;
        shop.selectedShopItem = shop.FindShopItem("dotbreak_bomb_1");
        shop.OnItemPurchase();
        Assert.Equal(1, GameSetting.bombItemCount);

        GameSetting.dotCash = 3000;
        // Each product is bought once inside its own StartPurchase/FinishPurchase pair. A starting
        // balance of 3000 covers every cost before any cash pack is credited.
        foreach (ShopItem item in shop.productList)
        {
            shop.StartPurchase();
            shop.PurchaseItemByShopItem(item);
            shop.FinishPurchase();
        }
        // One of each item is expected to raise the extra time, bomb and colour counts from 1 to
        // 2. It should also set ad removal, raise max_level by one and set play_time to 60.
        Assert.Equal((1, 2, 2, 2, 1, 60f), (GameSetting.adRemoveItem, GameSetting.extraTimeItemCount, GameSetting.bombItemCount,
            GameSetting.colorItemCount, GameSetting.max_level - 1, GameSetting.play_time));
        // Five costs totalling 2500 are taken off and five packs totalling 8600 are added, so 3000
        // − 2500 + 8600 leaves 9100.
        Assert.Equal(3000 - 250 - 500 - 500 - 500 - 750 + 100 + 500 + 1000 + 2000 + 5000, GameSetting.dotCash);
    }

    [Fact]
    public void RealMoneyIsGrantedOnlyWhenBillingCompletesAndOnePurchaseRunsAtATime()
    {
        Home();
        Run("click HomeScreen.OnStore", "wait 0.1");
        // A purchase is already running, so the click on the 500-cash pack and the back button are
        // both expected to do nothing. The scene stays on StoreScreen and no failure dialog opens.
        ShopItemManager.Instance.StartPurchase();
        Run("click dotbreak_dotcash_500.OnPurchase", "click StoreScreen.OnBack");
        Assert.Equal("StoreScreen", Scene);
        Assert.False(UnityEngine.Object.FindObjectOfType<PurchaseFailDlg>().content.activeSelf);

        // Stands for the store answering paid, which the billing stand-in never does.
        Delegate completed = (Delegate)typeof(GoogleIABAgent).GetField("OnPurchaseCompleted", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        completed.DynamicInvoke(new GoogleIABReceipt { sku = "dotbreak_dotcash_500" });
        // Only the completion callback credits the 500 cash, writing it to PlayerPrefs. It also
        // ends the running purchase.
        Assert.Equal(500, PlayerPrefs.GetInt(GameSetting.DOT_CASH));
        Assert.False(ShopItemManager.Instance.IsStartPurchase());
    }

    [Fact]
    public void GroupsHoldEachDotOnceAndTheHintLightsOneUp()
    {
        // A 2×2 block of colour 5 sits in the corner of a board with no other groups. It must form
        // exactly one group of four distinct dots, while a dot outside it, such as (5,5), has no
        // group.
        GamePlayManager game = Play("FreePlayScreen", (x, y) => x < 2 && y < 2 ? 5 : NoGroups(x, y));
        Assert.Single(game.dotballGroup);
        Assert.Equal(4, game.dotballGroup[0].ballList.Distinct().Count());
        Assert.Equal(4, game.dotballGroup[0].ballList.Count);
        Assert.Null(game.FindBall(5, 5).group);
        // After 2.5 seconds idle, the hint lights a dot of the only group. Tapping that group
        // scores 4×3 = 12.
        Run("wait 2.5");
        Assert.True(Hinted(game.FindBall(1, 1)));
        Run("tap 1 1", "wait 4");
        Assert.Equal(12, GameSetting.freeplayScore);
    }

    [Fact]
    public void SideGravitySlidesRowsRightAndEmptyColumnsCloseUp()
    {
        GameSetting.isSideGravity = 1;
        GamePlayManager game = Play("FreePlayScreen", (x, y) => x == 9 && y < 2 ? 5 : NoGroups(x, y));
        DotBall topLeft = game.FindBall(0, 9), beside = game.FindBall(8, 9);
        // Removing the two dots at the foot of column 9 is expected to shift the top row right by
        // one. The dot at (8,9) moves to (9,9) and (0,9) moves to (1,9), and localPosition matches
        // the new cell.
        Run("tap 9 0", "wait 5");
        Assert.Same(beside, game.FindBall(9, 9));
        Assert.Same(topLeft, game.FindBall(1, 9));
        Assert.Equal(new Vector3(9, 9, 0), beside.transform.localPosition);

        GameSetting.isSideGravity = 0;
        // A full column of ten dots scores 10×9 = 90. The columns to its left close the gap by
        // moving right, which leaves column 0 empty.
        game = Play("FreePlayScreen", (x, y) => x == 5 ? 5 : NoGroups(x, y));
        DotBall leftOfGap = game.FindBall(4, 3);
        Run("tap 5 5", "wait 5");
        Assert.Equal(90, GameSetting.freeplayScore);
        Assert.Same(leftOfGap, game.FindBall(5, 3));
        Assert.Null(game.FindBall(0, 3));
    }

    [Fact]
    public void TheBombBreaksItsNeighboursGroupsToo()
    {
        GamePlayManager game = Play("LevelPlay", (x, y) => x == 3 && y < 4 ? 5 : NoGroups(x, y));
        Run("click GamePlayManager.OnUseBombItem", "tap 4 4", "wait 6");
        // The 3×3 blast around (4,4) takes 9 dots, including (3,3). That dot's group at x = 3
        // loses its other 3 dots as well, so 12 of the 100 dots go and 88 remain.
        Assert.Equal((9 + 3) * 12, GameSetting.levelplayScore);
        Assert.Equal(88, game.dotballs.Count);
        Assert.Equal(GameSetting.GameState.play, GameSetting.gameState);
    }

    [Fact]
    public void LevelPlayEndsInTimeOutLossOrTheFinalDialog()
    {
        GamePlayManager game = Play("LevelPlay", NoGroups);
        GameSetting.play_time = 0.1f;
        // With no cash, buying time opens the buy-more-cash panel instead.
        Run("wait 1", "click timeOutDialog.BuyExtraTime");
        Assert.True(game.buymoreDotCashPanel.content.activeSelf);
        GameSetting.dotCash = 500;
        Run("click timeOutDialog.BuyExtraTime", "wait 1");
        Assert.False(game.timeOutDialog.content.activeSelf);
        Assert.Equal(0, GameSetting.dotCash);
        // Buying costs all 500 and refills about 60 seconds; the range allows for time already
        // counted down.
        Assert.InRange(GameSetting.play_time, 58, 60);
        GameSetting.play_time = 0.1f;
        GameSetting.dotCash = 500;
        // A second time-out in the same game refuses the purchase: the dialog stays open and the
        // cash is untouched.
        Run("wait 1", "click timeOutDialog.BuyExtraTime");
        Assert.True(game.timeOutDialog.content.activeSelf);
        Assert.Equal(500, GameSetting.dotCash);

        game = Play("LevelPlay", OnePair);
        GameSetting.dotCash = 500;
        // Taking the only pair leaves no moves, so the level fails with 2×1 = 2 points.
        Run("tap 0 0", "wait 5");
        Assert.True(game.failDialog.content.activeSelf);
        Assert.Equal("SCORE TAKEN : 2", game.failDialog.scoreText.text);
        Run("click failDialog.OnSkipLevel", "wait 0.1");
        // Skipping costs 500 and moves both the current and the highest level on to 2.
        Assert.Equal((2, 2, 0), (GameSetting.cur_level, GameSetting.max_level, GameSetting.dotCash));

        GameSetting.cur_level = 100;
        Play("LevelPlay", OnePair);
        GameSetting.dotCash = 500;
        // At level 100, skipping is expected to keep the level at 100 without logging an
        // exception.
        Run("tap 0 0", "wait 5", "click failDialog.OnSkipLevel", "wait 0.1");
        Assert.Equal(100, GameSetting.cur_level);
        Assert.DoesNotContain("Exception", Log);

        game = Play("LevelPlay", NoGroups);
        // Running out of time with a winning score while still at level 100 opens the final dialog
        // instead of the normal win dialog.
        GameSetting.levelplayScore = 500;
        GameSetting.play_time = 0.1f;
        Run("wait 1");
        Assert.True(game.finalCompleteDialog.content.activeSelf);
        Assert.False(game.gameWinDialog.content.activeSelf);
        Assert.Equal(100, GameSetting.max_level);
    }

    [Fact]
    public void PauseHomeAndReplayLeaveTheGameRunning()
    {
        Play("LevelPlay", NoGroups);
        Run("click GamePlayManager.OnPause", "click pauseDialog.OnHome");
        // Leaving through pause must restore timeScale to 1 and clear isPaused. Home goes to
        // LevelSelect, and OnReply reloads the same scene.
        Assert.Equal(("LevelSelect", 1f, false), (Scene, Time.timeScale, GameSetting.isPaused));
        Play("FreePlayScreen", NoGroups);
        Run("click GamePlayManager.OnPause", "click pauseDialog.OnReply");
        Assert.Equal(("FreePlayScreen", 1f, false), (Scene, Time.timeScale, GameSetting.isPaused));
    }

    [Fact]
    public void SoundStartsFromTheStoredSettingsAndMusicIsNotRestarted()
    {
        GameSetting.muteSound = 1;
        GameSetting.musicVolumn = 0.3f;
        // The instance is created after the settings are set, so only the effects source is muted
        // and music takes the 0.3 volume.
        SoundManager sound = SoundManager.Instance;
        Assert.True(sound.soundSource.mute);
        Assert.False(sound.musicSource.mute);
        Assert.Equal(0.3f, sound.musicSource.volume);
        SoundManager.PlayMusic(0, true);
        // Asking again for clip 0 without looping leaves loop on, so the playing track is not
        // restarted. A different clip does take the new loop flag.
        SoundManager.PlayMusic(0, false);
        Assert.True(sound.musicSource.loop);
        SoundManager.PlayMusic(1, false);
        Assert.Equal(("music1", false, true), (sound.musicSource.clip.name, sound.musicSource.loop, sound.musicSource.isPlaying));
        SoundManager.PlaySound(2);
        Assert.Equal("sound2", sound.soundSource.clip.name);
    }

    [Fact]
    public void DotsShowTheirColourSelectionBombAndColourBlindLook()
    {
        GamePlayManager game = Play("FreePlayScreen", NoGroups);
        DotBall dot = game.FindBall(1, 2);
        string Look() => dot.GetComponent<SpriteRenderer>().sprite.name;
        // The dot at (1,2) is red, and its world position equals its grid cell.
        Assert.Equal("red", Look());
        Assert.Equal(new Vector3(1, 2, 0), dot.transform.position);
        dot.isSelected = true;
        dot.UpdateElements();
        Assert.Equal("red_selected", Look());
        // With colour-blind mode on and selection cleared, a bomb shows its blind sprite.
        GameSetting.isBlendness = 1;
        dot.isSelected = false;
        dot.ballType = DotBall.BallType.bomb;
        dot.UpdateElements();
        Assert.Equal("bomb_blind", Look());
    }

    [Fact]
    public void SignedInGamesSubmitScoresAndUnlockAchievements()
    {
        Play("FreePlayScreen", OnePair);
        GameSocialManager.Instance.Login();
        // Once signed in, the end of free play submits the score of 2 to the FreePlay leaderboard.
        Run("tap 0 0", "wait 5");
        Assert.Contains("score 2 submitted to FreePlay", Log);
        Run("click freePlayOverDialog.OnLeaderboard", "click freePlayOverDialog.OnHome");
        Assert.Contains("GoogleGPGS: leaderboard FreePlay: 2", Log);
        Assert.Equal("HomeScreen", Scene);
        GameSetting.max_level = 10;
        GameSetting.starCount = 30;
        // Reaching level 10 with 30 stars unlocks both matching achievements.
        GameSocialManager.Instance.UpdateAchievmentLevelPlay();
        Assert.Contains("achievement clear_level_10 unlocked", Log);
        Assert.Contains("achievement get_30_stars unlocked", Log);
    }
}

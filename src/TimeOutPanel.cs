/*
 * Time-out dialog offering the leaderboard, level select, a replay of the loaded scene and one
 * paid extra-time continue. A successful extra-time buy sets gameState back to play and hides the
 * dialog. Too little dot cash opens GamePlayManager's buy-more panel instead. Once
 * GameSetting.isUsedOverTime is true, BuyExtraTime does nothing.
 */
using UnityEngine;


public class TimeOutPanel : MonoBehaviour
{
    public GameObject content;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OpenDialog()
    {
        content.SetActive(true);
    }

    public void OnLeaderboard()
    {
        SoundManager.PlaySound(0);

        // When the player is not logged in: with no network the internet-fail dialog opens,
        // otherwise Login and ShowLeaderboard are called back to back. Nothing happens in this
        // case if GamePlayManager.instance is null.
        if (Singleton<GameSocialManager>.Instance.IsLoggedIn() == false)
        {
            if (Singleton<GameSocialManager>.Instance.IsLoggedIn() == false)
            {
                if (GamePlayManager.instance != null)
                {
                    if (NetworkChecker.isInternetConnected == false)
                    {
                        GamePlayManager.instance.internetFailDialog.OpenDialog();
                    }
                    else
                    {
                        Singleton<GameSocialManager>.Instance.Login();
                        Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
                    }
                }
            }
            else
            {
                Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
            }
        }
        else
        {
            Singleton<GameSocialManager>.Instance.ShowLeaderboard(GameSocialManager.LeaderboardType.level);
        }
    }

    public void OnLevelSelect()
    {
        SoundManager.PlaySound(0);
        Application.LoadLevel("LevelSelect");
    }

    public void OnReply()
    {
        SoundManager.PlaySound(0);
        HideDialog();
        // Reloads the currently loaded scene by its index to replay the level.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HideDialog()
    {
        content.SetActive(false);
    }

    public void BuyExtraTime()
    {
        if (!GameSetting.isUsedOverTime)
        {
            ShopItem extraTimeOverItem = Singleton<ShopItemManager>.Instance.FindShopItem("dotbreak_extratime_over_1");
            // Only compares cash with the price; nothing here changes dotCash. Cash equal to the
            // price is enough.
            if (GameSetting.dotCash >= extraTimeOverItem.price)
            {
                // The flag is set before the purchase call, so the continue cannot be bought a
                // second time.
                GameSetting.isUsedOverTime = true;
                Singleton<ShopItemManager>.Instance.selectedShopItem = extraTimeOverItem;
                Singleton<ShopItemManager>.Instance.OnItemPurchase();
                GameSetting.gameState = GameSetting.GameState.play;
                HideDialog();
            }
            else
            {
                // With too little cash the flag stays false, so the player can try again after
                // buying more.
                GameSetting.isUsedOverTime = false;
                GamePlayManager.instance.buymoreDotCashPanel.OpenDialog();
            }
        }
    }
}

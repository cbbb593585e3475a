/*
 * Lost-level dialog. ShowDialog fills in the score and the target score, then shows the content.
 * Its buttons open the leaderboard, go to level select, replay the level or pay to skip it.
 * Skipping buys the "skip_level_item" shop item with dot cash, adds one to GameSetting.cur_level, up to 100,
 * and reloads the current scene with the new level number set.
 */
using UnityEngine;
using UnityEngine.UI;

public class YouLostPanel : MonoBehaviour
{
    public Text scoreText;
    public Text targetScore;
    public GameObject content;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnLeaderboard()
    {
        SoundManager.PlaySound(0);

        // When the player is not logged in and there is no network, the internet-fail dialog
        // opens. With a network, Login and then ShowLeaderboard are called straight away. Both
        // paths need GamePlayManager.instance to be set.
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
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnSkipLevel()
    {
        SoundManager.PlaySound(0);

        ShopItem currentItem = Singleton<ShopItemManager>.Instance.FindShopItem("skip_level_item");
        // selectedShopItem is assigned before the null check, so a missing item leaves it null and
        // nothing else happens.
        Singleton<ShopItemManager>.Instance.selectedShopItem = currentItem;
        if (currentItem != null)
        {
            // Cash equal to the price is enough: with a price of 50 and 50 dot cash, the skip is
            // bought.
            if (currentItem.price <= GameSetting.dotCash)
            {
                Singleton<ShopItemManager>.Instance.OnItemPurchase();
                // Increased after the purchase and before the reload, so the reloaded scene sees
                // the next level number.
                GameSetting.cur_level++;
                if (GameSetting.cur_level > GameSetting.MAX_LEVEL_COUNT)
                {
                    GameSetting.cur_level = GameSetting.MAX_LEVEL_COUNT;
                }

                HideDialog();
                Application.LoadLevel(Application.loadedLevel);
            }
            else
            {
                GamePlayManager.instance.buymoreDotCashPanel.OpenDialog();
            }
        }
    }

    public void HideDialog()
    {
        content.SetActive(false);
    }

    public void ShowDialog(int score, int targetscore)
    {
        scoreText.text = "SCORE TAKEN : " + score.ToString();
        targetScore.text = "TARGET SCORE : " + targetscore.ToString();
        content.SetActive(true);
    }
}

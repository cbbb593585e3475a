/*
 * Runs the store scene. It resets the help-tip flag, shows a bottom banner, redraws the dot cash
 * total every frame and handles the back, ad-removal and restore buttons. Escape goes through
 * OnBack too. Each action returns early while ShopItemManager reports a purchase in progress, so
 * the scene cannot be left and no second purchase can start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScreen : MonoBehaviour
{
    public Text currentDotCash;

    void Start()
    {
        GameSetting.isOpenedHelpTip = false;

        Singleton<AdManager>.Instance.ShowBannerAds(AdManager.BannerPosition.BOTTOM);
        GameSetting.DebugOut("Enter to Store Scene");
    }

    void Update()
    {
        if (currentDotCash != null)
        {
            currentDotCash.text = "Total Dot Cash : " + GameSetting.dotCash.ToString();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    public void OnBack()
    {
        if (Singleton<ShopItemManager>.Instance.IsStartPurchase())
        {
            return;
        }

        SoundManager.PlaySound(0);
        Application.LoadLevel("HomeScreen");
    }

    public void OnAdRemove()
    {
        if (Singleton<ShopItemManager>.Instance.IsStartPurchase())
        {
            return;
        }

        SoundManager.PlaySound(0);
        // Ad removal is the shop item with id "dotbreak_adremove". It is selected and bought
        // through the same manager path as other items.
        Singleton<ShopItemManager>.Instance.selectedShopItem = Singleton<ShopItemManager>.Instance.FindShopItem("dotbreak_adremove");
        Singleton<ShopItemManager>.Instance.OnItemPurchase();
    }

    public void OnRestore()
    {
        if (Singleton<ShopItemManager>.Instance.IsStartPurchase())
        {
            return;
        }

        SoundManager.PlaySound(0);
        Singleton<ShopItemManager>.Instance.OnRestorePurchase();
    }
}

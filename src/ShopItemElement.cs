/*
 * Binds one shop row to the ShopItem whose id matches the inspector id. Every frame it redraws the
 * item's count, its price and the owned count held in GameSetting. Buying checks dot cash first
 * and opens the out-of-cash dialog when the player is short. Otherwise it hands the item to
 * ShopItemManager through selectedShopItem and calls OnItemPurchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemElement : MonoBehaviour
{
    public string id;
    public Text itemCountText;
    public Text itemPriceText;
    public GameObject helpTipPanel;
    public Transform helpTipPos;
    public Text currentCountText;

    [HideInInspector]
    public ShopItem currentItem = null;

    void Start()
    {
        // Initialize is called in every element's Start, before that element's FindShopItem
        // lookup.
        Singleton<ShopItemManager>.Instance.Initialize();
        helpTipPanel.SetActive(false);

        currentItem = Singleton<ShopItemManager>.Instance.FindShopItem(id);
    }

    void Update()
    {
        if (currentItem != null)
        {
            itemCountText.text = "X" + currentItem.count.ToString();
            if (currentItem.price_type == ShopItem.PriceType.dotcash)
            {
                // Dot cash prices are cut to an int, so 12.9 shows as "12dot cash". USD prices
                // keep two decimals, so 0.99 shows as "0.99usd".
                itemPriceText.text = ((int)(currentItem.price)).ToString() + "dot cash";
            }
            else if (currentItem.price_type == ShopItem.PriceType.cash)
            {
                itemPriceText.text = string.Format("{0:#0.00}usd", currentItem.price);
            }
        }

        if (currentCountText != null && currentItem != null)
        {
            if (currentItem.item_type == ShopItem.ItemType.extra_time)
            {
                currentCountText.text = ": " + GameSetting.extraTimeItemCount.ToString();
            } 
            else if (currentItem.item_type == ShopItem.ItemType.color_item)
            {
                currentCountText.text = ": " + GameSetting.colorItemCount.ToString();
            } 
            else if (currentItem.item_type == ShopItem.ItemType.bomb)
            {
                currentCountText.text = ": " + GameSetting.bombItemCount.ToString();
            }
            else
            {
                // Item types other than extra time, colour and bomb have no owned count, so the
                // label is hidden.
                currentCountText.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickHelpTip()
    {
        // Does nothing while GameSetting.isOpenedHelpTip is true; StoreScreen and TipPanel set it
        // back to false.
        if (GameSetting.isOpenedHelpTip)
            return;

        SoundManager.PlaySound(0);

        if (helpTipPos != null)
            helpTipPanel.transform.position = helpTipPos.position;
        helpTipPanel.SetActive(true);
        GameSetting.isOpenedHelpTip = true;
    }

    public void OnHideHelpTip()
    {
        SoundManager.PlaySound(0);
        helpTipPanel.SetActive(false);
        GameSetting.isOpenedHelpTip = false;
    }

    public void OnPurchase()
    {
        if (currentItem == null)
            return;
        SoundManager.PlaySound(0);

        // The selection is set before the cash and purchase-in-progress checks, so it changes even
        // when the purchase does not go ahead.
        Singleton<ShopItemManager>.Instance.selectedShopItem = currentItem;
        if (currentItem.price_type == ShopItem.PriceType.dotcash)
        {
            // Only dot cash items are checked against the balance here; USD items go straight on
            // to the manager.
            if (GameSetting.dotCash < currentItem.price)
            {
                OutOfCashDlg outofcash = GameObject.FindObjectOfType<OutOfCashDlg>();
                if (outofcash != null)
                {
                    outofcash.OpenDialog();
                }
                return;
            }
        }

        // A purchase already in progress blocks starting another one.
        if (Singleton<ShopItemManager>.Instance.IsStartPurchase())
        {
            return;
        }

        Singleton<ShopItemManager>.Instance.OnItemPurchase();
    }
}

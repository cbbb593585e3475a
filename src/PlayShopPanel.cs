/*
 * In-game shop panel for one of three items. OpenDialog picks the item by PanelType, looks it up
 * in ShopItemManager by id, fills the title, detail, price and icon, and drives the animator open.
 * OnPurchase compares the price with GameSetting.dotCash and either opens the buy-more-cash panel
 * or hands the item to ShopItemManager. OnBack returns the game state to play, and HideDialog
 * plays the hide animation before deactivating the content.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayShopPanel : MonoBehaviour {

	public enum PanelType {
		timeShop,
		bombShop,
		colorShop,
	}
	
	public GameObject content;

	public Text currentDotCash;
	public Text itemTitle;
	public Image itemTypeIcon;
	public Text itemDetail;
	public Text itemPrice;
	public Animator anim;

	[HideInInspector]
	public ShopItem shopItem;

	[HideInInspector]
	public PanelType panelType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		currentDotCash.text = "DOT CASH : "+GameSetting.dotCash.ToString ();
	}

	public void OpenDialog(PanelType panel_type)
	{
		// HideDialogRoutine leaves isHide true, so it is cleared here; otherwise a panel that was
		// hidden earlier would not reopen.
		anim.SetBool ("isHide", false);
		anim.SetBool ("isOpen", true);
		panelType = panel_type;

		if ( panel_type == PanelType.timeShop )
		{
			itemTitle.text = "BUY MORE TIME";
			itemDetail.text = "Increase your play time";

			shopItem = Singleton<ShopItemManager>.Instance.FindShopItem("dotbreak_extratime_1");

			// If the id is not found, the price text keeps its previous value and shopItem is
			// null, so OnPurchase returns without doing anything.
			if ( shopItem != null )
			{
				itemPrice.text = shopItem.price.ToString ()+" DOT CASH";
			}

			// The icon is loaded by path from Resources each time the panel opens; a path that
			// does not resolve yields a null sprite.
			itemTypeIcon.sprite = Resources.Load ("Images/Extra/shop_time_icon", typeof(Sprite)) as Sprite;
		}
		else if ( panel_type == PanelType.bombShop )
		{
			itemTitle.text = "BUY MORE DOT BOMB";
			itemDetail.text = "Power up & break more dot's";

			shopItem = Singleton<ShopItemManager>.Instance.FindShopItem("dotbreak_bomb_1");

			if ( shopItem != null )
			{
				itemPrice.text = shopItem.price.ToString ()+" DOT CASH";
			}
			
			itemTypeIcon.sprite = Resources.Load ("Images/Extra/shop_bomb_icon", typeof(Sprite)) as Sprite;
		}
		else if ( panel_type == PanelType.colorShop )
		{
			itemTitle.text = "BUY MORE E COLOR Dot";
			itemDetail.text = "Select any color & break it";

			shopItem = Singleton<ShopItemManager>.Instance.FindShopItem("dotbreak_coloritem_1");

			if ( shopItem != null )
			{
				itemPrice.text = shopItem.price.ToString ()+" DOT CASH";
			}

			itemTypeIcon.sprite = Resources.Load ("Images/Extra/shop_color_icon", typeof(Sprite)) as Sprite;
		}

		content.SetActive (true);
	}

	public void HideDialog()
	{
		StartCoroutine (HideDialogRoutine ());
	}

	IEnumerator HideDialogRoutine()
	{
		anim.SetBool ("isHide", true);

		// Deactivation waits one second after isHide is set, so the hide animation can play before
		// the content disappears.
		yield return new WaitForSeconds (1f);

		content.SetActive (false);

		yield return null;
	}

	public void OnPurchaseDotCash()
	{
		GamePlayManager.instance.buymoreDotCashPanel.OpenDialog ();
	}

	public void OnPurchase()
	{
		if ( shopItem == null )
			return;

		int purchase_dot = (int)shopItem.price;

		SoundManager.PlaySound (0);
		
		// With 10 dot cash and a price of 15, the buy-more panel opens instead of buying.
		if ( GameSetting.dotCash < purchase_dot )
		{
			GamePlayManager.instance.buymoreDotCashPanel.OpenDialog();
		}
		else
		{
			// OnItemPurchase takes no argument, so the selection must be set on the manager first.
			Singleton<ShopItemManager>.Instance.selectedShopItem = shopItem;
			Singleton<ShopItemManager>.Instance.OnItemPurchase();
		}
	}

	public void OnBack()
	{
		SoundManager.PlaySound (0);
		GameSetting.gameState = GameSetting.GameState.play;
		HideDialog ();
	}
}

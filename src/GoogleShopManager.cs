/*
 * Connects the Google Play billing plugin with ShopItemManager. Initialize fills ShopItemManager's
 * product list with the catalog, and PurchaseItem starts a purchase for the selected item, sending
 * real-money items to GoogleIAB. Awake subscribes handlers to fourteen static GoogleIABAgent
 * events and OnDisable removes them. Completed, already-owned and consumed callbacks look up the
 * sku, grant the item through PurchaseItemByShopItem and then call FinishPurchase, while failure
 * and cancel callbacks call FinishPurchase and then PurchaseFailed. The remaining callbacks only
 * log while _debug is set.
 */
using UnityEngine;

public class GoogleShopManager : Singleton<GoogleShopManager> 
{
	/// <summary>
	/// Gates the Debug.Log output in every handler; since it is true here, billing callbacks are
	/// logged.
	/// </summary>
	private bool _debug = true;
	
	void Awake()
	{
		// Subscribing in Awake wires the callbacks before any purchase can start.
		OnEnableListener();
	}
	
	void Start () 
	{
	}
	
	void Update()
	{
	}
	
	public void Initialize()
	{
		// Clearing first makes repeated calls rebuild the catalog instead of adding duplicates.
		Singleton<ShopItemManager>.Instance.productList.Clear();
								
		// Constructor order is type, price type, sku, label, price, count. Dotcash items are
		// priced in the in-game balance (250 to 750 here) and cash items in real currency.
		// Callbacks find items by the sku they receive, so each id must match the store product.
		ShopItem item;
		
		//item extra time add(using dot cash)
        item = new ShopItem(ShopItem.ItemType.extra_time, ShopItem.PriceType.dotcash, "dotbreak_extratime_1", "x 1", 250, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
		
		//item game over extra time add(using dot cash)
        item = new ShopItem(ShopItem.ItemType.game_over_extra_time, ShopItem.PriceType.dotcash, "dotbreak_extratime_over_1", "x 1", 500, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
		
		item = new ShopItem(ShopItem.ItemType.skip_level, ShopItem.PriceType.dotcash, "skip_level_item", "x 1", 500, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
		
		//item bomb add(using dot cash)
        item = new ShopItem(ShopItem.ItemType.bomb, ShopItem.PriceType.dotcash, "dotbreak_bomb_1", "x 1", 500, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
		
		//item color item add(using dot cash)
        item = new ShopItem(ShopItem.ItemType.color_item, ShopItem.PriceType.dotcash, "dotbreak_coloritem_1", "x 1", 750, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
						
		//item dotcash add(using real cash)
        item = new ShopItem(ShopItem.ItemType.dotcash, ShopItem.PriceType.cash, "dotbreak_dotcash_100", "x 100", 1.0f, 100);
		// Dotcash packs, where count matches the label, from 100 to 5000.
		Singleton<ShopItemManager>.Instance.productList.Add(item);
        item = new ShopItem(ShopItem.ItemType.dotcash, ShopItem.PriceType.cash, "dotbreak_dotcash_500", "x 500", 4.0f, 500);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
        item = new ShopItem(ShopItem.ItemType.dotcash, ShopItem.PriceType.cash, "dotbreak_dotcash_1000", "x 1000", 6.0f, 1000);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
        item = new ShopItem(ShopItem.ItemType.dotcash, ShopItem.PriceType.cash, "dotbreak_dotcash_2000", "x 2000", 10.0f, 2000);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
        item = new ShopItem(ShopItem.ItemType.dotcash, ShopItem.PriceType.cash, "dotbreak_dotcash_5000", "x 5000", 20.0f, 5000);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
		
		//item advertisement remove add(using real cash)
        item = new ShopItem(ShopItem.ItemType.ad_remove, ShopItem.PriceType.cash, "dotbreak_adremove", "x 1", 1.99f, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(item);
	}

	public void PurchaseItem()
	{
		// Nothing happens when no item is selected or IsStartPurchase reports true, so a second
		// call during a running purchase is ignored.
		if(Singleton<ShopItemManager>.Instance.selectedShopItem != null)
		{
			if(Singleton<ShopItemManager>.Instance.IsStartPurchase() == false)
			{
				Singleton<ShopItemManager>.Instance.StartPurchase();
				
				// Only cash items go to the Google store here; for dotcash items this method calls
				// StartPurchase and nothing more.
				if(Singleton<ShopItemManager>.Instance.selectedShopItem.price_type == ShopItem.PriceType.cash)
				{
					//google store purchase
					GoogleIAB.Instance().Purchase(Singleton<ShopItemManager>.Instance.selectedShopItem.id);
				}
			}
		}
	}
	
	private void OnEnableListener()
	{
		// Each handler must be removed in OnDisable; the static events hold references to this
		// instance and would otherwise keep calling it.
		GoogleIABAgent.OnBillingSupported += OnBillingSupported;
    	GoogleIABAgent.OnSubscriptionSupported += OnSubscriptionSupported;
    	GoogleIABAgent.OnItemDataReady += OnItemDataReady;
    	GoogleIABAgent.OnItemDataFailed += OnItemDataFailed;
    	GoogleIABAgent.OnOwnedItemReported += OnOwnedItemReported;
    	GoogleIABAgent.OnPurchaseCompleted += OnPurchaseCompleted;
    	GoogleIABAgent.OnPurchaseFailed += OnPurchaseFailed;
    	GoogleIABAgent.OnPurchaseCancelled += OnPurchaseCancelled;
    	GoogleIABAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
    	GoogleIABAgent.OnPurchaseCancelledByGoogle += OnPurchaseCancelledByGoogle;
    	GoogleIABAgent.OnItemConsumed += OnItemConsumed;
    	GoogleIABAgent.OnItemFailedToConsume += OnItemFailedToConsume;
    	GoogleIABAgent.OnReceiptPosted += OnReceiptPosted;
    	GoogleIABAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;		
	}
	
    void OnDisable()
    {
	    GoogleIABAgent.OnBillingSupported -= OnBillingSupported;
	    GoogleIABAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
	    GoogleIABAgent.OnItemDataReady -= OnItemDataReady;
	    GoogleIABAgent.OnItemDataFailed -= OnItemDataFailed;
	    GoogleIABAgent.OnOwnedItemReported -= OnOwnedItemReported;
	    GoogleIABAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
	    GoogleIABAgent.OnPurchaseFailed -= OnPurchaseFailed;
	    GoogleIABAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
	    GoogleIABAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
	    GoogleIABAgent.OnPurchaseCancelledByGoogle -= OnPurchaseCancelledByGoogle;
	    GoogleIABAgent.OnItemConsumed -= OnItemConsumed;
	    GoogleIABAgent.OnItemFailedToConsume -= OnItemFailedToConsume;
	    GoogleIABAgent.OnReceiptPosted -= OnReceiptPosted;
	    GoogleIABAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
    }
	
	/// <summary>
	/// Callbacks from here to OnOwnedItemReported only log and change no state.
	/// </summary>
	void OnBillingSupported(bool supported, string response)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnBillingSupported: supported -> " + supported + ", response -> " + response);
	}
	
	void OnSubscriptionSupported(bool supported, string response)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response);
	}
	
	void OnItemDataReady()
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnItemDataReady() Fired.");
	}
	
	void OnItemDataFailed(string err)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnItemDataFailed Fired. Err -> " + err);
	}
	
	void OnOwnedItemReported(string sku)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnOwnedItemReported(" + sku + ") Fired.");
	}
	
    void OnPurchaseCompleted(GoogleIABReceipt receipt)
    {
		if (_debug)
		{
			Debug.Log(GetType() + 
			    " - OnPurchaseCompleted Fired. { " +
			    "\n  sku -> " + receipt.sku + ", " +
			    "\n  purchaseTime -> " + receipt.purchaseTime + ", " +
			    "\n  orderId -> " + receipt.orderId + ", " +
			    "\n  purchaseState -> " + receipt.purchaseState + ", " +
			    "\n  packageName -> "+ receipt.packageName+ ", " +
			    "\n  developerPayload -> " + receipt.developerPayload + ", " +
			    "\n  data -> " + receipt.data + "\n}\n"
			);
		}
		
		// An unknown sku grants nothing, but FinishPurchase still runs, so the purchase state is
		// released in either case.
		ShopItem shopItem = Singleton<ShopItemManager>.Instance.FindShopItem(receipt.sku);
		
		if(shopItem != null)
		{
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(shopItem);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
    }
    
    void OnPurchaseFailed(string sku, string err)
    {
		if(_debug) 
		Debug.Log(GetType() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
		
		// FinishPurchase runs before PurchaseFailed in each failure or cancel handler.
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
    }
    
	void OnPurchaseCancelled(string sku)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnPurchaseCancelled Fired. sku -> " + sku);
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
	}
	
    /// <summary>
    /// Treated like a completed purchase: the matching item is granted as if it were newly bought.
    /// </summary>
    void OnItemAlreadyOwned(string sku)
    {
		if(_debug) 
		Debug.Log(GetType() + " - OnItemAlreadyOwned(" + sku + ") Fired.");
		
		ShopItem shopItem = Singleton<ShopItemManager>.Instance.FindShopItem(sku);
		
		if(shopItem != null)
		{
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(shopItem);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
    }
    
	void OnPurchaseCancelledByGoogle(string sku)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnPurchaseCancelledByGoogle: sku -> " + sku);
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
    }
    
    /// <summary>
    /// Same grant-then-finish path as OnPurchaseCompleted.
    /// </summary>
    void OnItemConsumed(string sku)
    {
		if(_debug) 
		Debug.Log(GetType() + " - OnItemConsumed(" + sku + ") Fired.");
		
		ShopItem shopItem = Singleton<ShopItemManager>.Instance.FindShopItem(sku);
		
		if(shopItem != null)
		{
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(shopItem);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
    }
    
    /// <summary>
    /// A failed consume is reported the same way as a failed purchase.
    /// </summary>
    void OnItemFailedToConsume(string sku)
    {
		if(_debug) 
		Debug.Log(GetType() + " - OnItemFailedToConsume(" + sku + ") Fired.");

		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
   }
    
    /// <summary>
    /// Receipt callbacks only log; they do not change purchase state.
    /// </summary>
    void OnReceiptPosted(string response)
    {
		if(_debug) 
		Debug.Log(GetType() + " - OnReceiptPosted Fired. Server Response: " + response);
    }
    
	void OnFailedToPostReceipt(string err)
	{
		if(_debug) 
		Debug.Log(GetType() + " - OnFailedToPostReceipt Fired. Err: " + err);
    }		
}

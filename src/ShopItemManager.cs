/*
 * Applies shop purchases of ShopItem entries to GameSetting. For items priced in dotcash,
 * OnItemPurchase checks the balance and then calls StartPurchase, PurchaseItemByShopItem and
 * FinishPurchase in that order. The isStartPurchase flag makes the grant work only inside that
 * window. Items priced in cash are handed to GoogleShopManager. Each grant and each restore is
 * saved through GameSetting.SaveGameSetting.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemManager : Singleton<ShopItemManager>
{
	public static string prevScene = "LevelSelect";
	
	public ShopItem selectedShopItem = null;
	
	public List<ShopItem> productList = new List<ShopItem>();
	
	public bool isStartPurchase = false;
	
	public bool isLockScreen = false;
	
	
	public void Start()
	{
	}
	
	public void Initialize()
	{
		GoogleShopManager.Instance.Initialize();
	}
	
	
	public void OnItemPurchase()
	{
		// selectedShopItem must be set beforehand. When it is null, or has some other price type,
		// nothing happens.
		if(selectedShopItem != null && selectedShopItem.price_type == ShopItem.PriceType.dotcash)
		{
			// When the balance is short, the method returns silently and no failure dialog opens.
			if(GameSetting.dotCash >= selectedShopItem.price)
			{
				ShopItemManager.Instance.StartPurchase();
				ShopItemManager.Instance.PurchaseItemByShopItem(ShopItemManager.Instance.selectedShopItem);
				ShopItemManager.Instance.FinishPurchase();
			}
		}
		else if(selectedShopItem != null && selectedShopItem.price_type == ShopItem.PriceType.cash)
		{
			GoogleShopManager.Instance.PurchaseItem();
		}
	}
	
	public void OnRestorePurchase()
	{
		ShopItemManager.Instance.RestorePurchasedItems();
	}
	

	
	public void StartPurchase()
	{
		// The flag is read and written only under this lock, which keeps IsStartPurchase
		// consistent with Start and Finish.
		lock(this) 
		{
			isStartPurchase = true;
		}
	}

	public void FinishPurchase()
	{
		lock(this)
		{
			if(isStartPurchase)
			{
				isStartPurchase = false;
			}
		}
	}

	public void RestorePurchasedItems()
	{
		// Sets the ad-removal flag to 0 and saves at once.
		GameSetting.adRemoveItem=0;
		GameSetting.SaveGameSetting();
	}

	public bool IsStartPurchase()
	{
		bool res = false;
		
		lock(this)
		{
			res = isStartPurchase;
		}
		
		return res;
	}
	
	public ShopItem FindShopItem(string id)
	{
		
		// A linear scan returns the first entry whose id matches, so with duplicate ids the
		// earlier one wins. It returns null when nothing matches.
		foreach(ShopItem item in productList)
		{
			if(item.id.Equals(id) == true){
				return item;
			}
		}
		
		return null;
	}
	
	public void PurchaseItemByShopItem(ShopItem item)
	{
		// Without a prior StartPurchase, nothing is granted, charged or saved.
		if(IsStartPurchase() == false) 
		{
			return;
		}
		
		if(item == null) return;
		
		if(item.item_type == ShopItem.ItemType.ad_remove)
		{
			GameSetting.adRemoveItem = 1;
		}
		else if(item.item_type == ShopItem.ItemType.extra_time)
		{
			GameSetting.extraTimeItemCount += item.count;
		}
		else if(item.item_type == ShopItem.ItemType.game_over_extra_time)
		{
			// This item sets play_time to 60 rather than adding to it, and it ignores item.count.
			GameSetting.play_time = 60;
		}
		else if(item.item_type == ShopItem.ItemType.bomb)
		{
			GameSetting.bombItemCount += item.count;
		}
		else if(item.item_type == ShopItem.ItemType.color_item)
		{
			GameSetting.colorItemCount += item.count;
		}
		else if(item.item_type == ShopItem.ItemType.dotcash)
		{
			GameSetting.dotCash += item.count;
		}
		else if(item.item_type == ShopItem.ItemType.skip_level)
		{
			GameSetting.max_level ++;
		}
		
		//If purchase with game money
		if(item.price_type == ShopItem.PriceType.dotcash)
		{
			// The charge happens after the grant. Example: a price of 150 on a balance of 200
			// leaves 50. Any fractional part of the price is dropped by the int cast.
			GameSetting.dotCash -= (int)item.price;
		}
		GameSetting.SaveGameSetting();
	}
	
	public void PurchaseFailed()
	{
		// Uses the first PurchaseFailDlg found in the scene. When there is none, the failure is
		// not shown.
		PurchaseFailDlg fail_dlg = FindObjectOfType<PurchaseFailDlg>();
		if(fail_dlg != null)
		{
			fail_dlg.OpenDialog();
		}
	}
}

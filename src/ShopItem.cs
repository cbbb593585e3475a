/*
 * Plain data record for one shop product: what it grants, whether it costs real money or dotcash,
 * its store id, label, price and quantity, all set by the constructor.
 */
using UnityEngine;

public class ShopItem
{	
	public enum ItemType {none, ad_remove, extra_time, game_over_extra_time, skip_level, bomb, color_item, dotcash, all};
    public enum PriceType{cash, dotcash};
    
	public string id;
    public float price;
    public string description;
    public ItemType item_type;
	public PriceType price_type;
	public int count;
	
	public ShopItem(ItemType type, PriceType priceType, string id, string description, float price, int count)
	{
		item_type = type;
		
		this.id = id;
		this.description = description;
		this.price = price;
		this.count = count;
		price_type = priceType;		
	}
}

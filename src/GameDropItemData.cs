/*
 * Describes an item that can drop during play. It is built either from item and image table rows
 * or, for plain mineral and coin drops, from the drop type alone.
 */
using UnityEngine;

public class GameDropItemData
{
	public string name;
	public float life_time;
	public int price_coin;
	public float drop_speed;
	public int drop_rate;
	public DROP_ITEM_TYPE dropType;
	public string image;

	public ITEM_TYPE type;
	public GameDropItem item;

	public GameDropItemData(TableItemData tableData, TableItemImageData imageData)
	{
		name = tableData.name;
		life_time = tableData.life_time;
		price_coin = tableData.price_coin;
		drop_speed = tableData.drop_speed;
		drop_rate = tableData.drop_rate;
		image = imageData.image;

		type = (ITEM_TYPE)tableData.index;
		// Every type except MINERAL drops as an item.
		dropType = (type == ITEM_TYPE.MINERAL) ? DROP_ITEM_TYPE.MINERAL : DROP_ITEM_TYPE.ITEM;
	}

	/// <summary>
	/// Builds a drop with no table row: life time 0, drop speed 5, and a mineral or coin image
	/// chosen by drop type. Name, price, rate and item type keep their defaults.
	/// </summary>
	public GameDropItemData(DROP_ITEM_TYPE dropType)
	{
		this.dropType = dropType;
		life_time = 0f;
		drop_speed = 5f;
		image = (dropType == DROP_ITEM_TYPE.MINERAL) ? "17_Mineral" : "45_Coin_icon";
	}
}

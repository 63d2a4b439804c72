/*
 * Copies an item table row and its image row into a plain record, with the item type being the
 * table index cast to ITEM_TYPE.
 */
using UnityEngine;

public class GameItemData
{
	public int index;
	public string name;
	public float life_time;
	public int price_coin;
	public float drop_speed;
	public string image;
	public ITEM_TYPE type;

	public GameItemData(TableItemData tableData, TableItemImageData imageData)
	{
		index = tableData.index;
		name = tableData.name;
		life_time = tableData.life_time;
		price_coin = tableData.price_coin;
		drop_speed = tableData.drop_speed;
		image = imageData.image;

		type = (ITEM_TYPE)index;
	}
}

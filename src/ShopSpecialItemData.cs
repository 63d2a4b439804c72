/*
 * Special shop entry built from a special shop row. Its index is offset by 100, and its total adds
 * the bonus percent with any fraction dropped, so 500 coins at 25 percent gives 625.
 */
using UnityEngine;

public class ShopSpecialItemData
{
	public int index;
	public string id;
	public SHOP_ITEM_TYPE itemType;
	public int coins;
	public int totalCoins;
	public float bonusPercent;
	public string name;
	public string strPrice;

	public ShopSpecialItemData(TableSpecialShopData tableData)
	{
		index = tableData.index + 100;
		id = tableData.id;
		itemType = tableData.type;
		coins = tableData.coins;
		bonusPercent = tableData.bonus_percent;
		name = tableData.name;
		totalCoins = tableData.coins + (int)(tableData.coins * tableData.bonus_percent / 100f);
	}
}

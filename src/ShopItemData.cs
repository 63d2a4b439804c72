/*
 * Shop entry built either from a normal shop row or from a special shop row plus its save record.
 * Both paths work out the total coins the same way.
 */
using UnityEngine;

public class ShopItemData
{
	public int index;
	public string id;
	public SHOP_TYPE shopType;
	public SHOP_ITEM_TYPE itemType;
	public int coins;
	public int totalCoins;
	public int bonusPercent;
	public string name;
	public string strPrice;
	public string translate;
	public SaveSpecialShopData saveData;

	public ShopItemData(TableShopData tableData)
	{
		index = tableData.index;
		id = tableData.id;
		itemType = tableData.type;
		coins = tableData.coins;
		bonusPercent = tableData.bonus_percent;
		// The total adds the bonus percent and drops any fraction, so 1000 coins at 15 percent
		// gives 1150 and 99 coins at 10 percent gives 99 + 9 = 108.
		totalCoins = tableData.coins + (int)(tableData.coins * tableData.bonus_percent / 100f);

		shopType = SHOP_TYPE.NORMAL;
	}


	public ShopItemData(TableSpecialShopData tableData, SaveSpecialShopData saveData)
	{
		// Special entries are offset by 100, so special index 3 becomes 103.
		index = tableData.index + 100;
		id = tableData.id;
		itemType = tableData.type;
		coins = tableData.coins;
		bonusPercent = tableData.bonus_percent;
		name = tableData.name;
		translate = tableData.translate;
		totalCoins = tableData.coins + (int)(tableData.coins * tableData.bonus_percent / 100f);

		shopType = SHOP_TYPE.SPECIAL;
		this.saveData = saveData;
	}
}

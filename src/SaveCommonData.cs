/*
 * Serializable save record holding coins, mineral and the time of the new-day refresh.
 */
using System;

[Serializable]
public class SaveCommonData
{
	public int coin;
	public int mineral;
	public DateTime refreshNewDay;

	public SaveCommonData()
	{
		// A fresh save starts with 1000 coins, zero mineral and a default DateTime.
		coin = 1000;
	}


	public SaveCommonData(DataManager.Common commonData)
	{
		mineral = commonData.mineral;
		coin = commonData.coin;
		refreshNewDay = commonData.refreshNewDay;
	}

}

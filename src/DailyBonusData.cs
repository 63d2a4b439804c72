/// <summary>
/// Wraps one daily bonus table row and its save record, with isGetCurrent starting as false.
/// </summary>
public class DailyBonusData {

	public int index;
	public int rewardCoin;
	public bool isGetCurrent;
	
	public SaveDailyBonusData saveData;

	public DailyBonusData(TableDailyBonus tableData, SaveDailyBonusData saveData) {
		this.index = tableData.index;
		this.rewardCoin = tableData.bonuscoin_get;
		this.isGetCurrent = false;
		this.saveData = saveData;
	}
}

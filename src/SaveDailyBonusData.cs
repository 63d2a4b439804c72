/// <summary>
/// Daily bonus entry keyed by index; isGet starts false.
/// </summary>
public class SaveDailyBonusData
{
	public int index;
	public bool isGet;

	public SaveDailyBonusData(int index)
	{
		this.index = index;
		this.isGet = false;
	}
}

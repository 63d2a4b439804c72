/// <summary>
/// Saved purchase count keyed by shop index, starting at zero.
/// </summary>
[System.Serializable]
public class SaveSpecialShopData
{
	public int index;
	public int buyCount;

	public SaveSpecialShopData(){}

	public SaveSpecialShopData(int index)
	{
		this.index = index;
	}
}

/// <summary>
/// Saved equipment entry: index plus item count and exp, starting at zero.
/// </summary>
[System.Serializable]
public class SaveEquipmentData
{
	public int index;
	public int itemCount;
	public int exp;

	public SaveEquipmentData()
	{
		
	}

	public SaveEquipmentData(int index)
	{
		this.index = index;
		itemCount = 0;
		exp = 0;
	}
}

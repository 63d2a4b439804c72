/// <summary>
/// Saved counter keyed by index; a new entry starts at zero.
/// </summary>
[System.Serializable]
public class SaveMyInfoData
{
	public int index;
	public int count;

	public SaveMyInfoData()
	{

	}

	public SaveMyInfoData(int index)
	{
		this.index = index;
		count = 0;
	}
}

/// <summary>
/// Saved win and loss tallies, both zero when newly created.
/// </summary>
[System.Serializable]
public class SavePvpInfoData
{
	public int win;
	public int lose;

	public SavePvpInfoData()
	{

	}
}

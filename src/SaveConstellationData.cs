/// <summary>
/// Serializable constellation progress records: one per constellation keyed by index, one per star
/// keyed by constellation and star index, each starting closed.
/// </summary>
[System.Serializable]
public class SaveConstellationData 
{
	public int index;
	public bool isOpen;

	public SaveConstellationData(){}

	public SaveConstellationData(int index)
	{
		this.index = index;
	}
}

[System.Serializable]
public class SaveConstellationStarData
{
	public int constellationIndex;
	public int starIndex;
	public int mineral;
	public bool isOpen;

	public SaveConstellationStarData(){}

	public SaveConstellationStarData(int constellationIndex, int starIndex)
	{
		this.constellationIndex = constellationIndex;
		this.starIndex = starIndex;
	}
}

/// <summary>
/// Combines a constellation's table row with its saved progress. The empty constructor leaves every
/// field at its default, and neither constructor fills arrayStarData.
/// </summary>
public class ConstellationData {

	public int index;
	public int reward;
	public string translate;
	public string img;

	public ConstellationStarData[] arrayStarData;
	public SaveConstellationData saveData;

	public ConstellationData () {
	}

	public ConstellationData(TableConstellationData tableData, SaveConstellationData saveData) {
		this.index = tableData.index;
		this.reward = tableData.reward;
		this.translate = tableData.translate;
		this.img = tableData.img;

		this.saveData = saveData;
	}
}

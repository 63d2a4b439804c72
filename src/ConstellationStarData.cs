/// <summary>
/// Combines one star's table row (position, size, start and end) with its save record. The empty
/// constructor leaves all fields at their defaults.
/// </summary>
public class ConstellationStarData {

	public int index;
	public int x;
	public int y;
	public STAR_SIZE_TYPE size;
	public int start;
	public int end;

	public SaveConstellationStarData saveData;

	public ConstellationStarData() {

	}

	public ConstellationStarData(TableConstellationStarData tableData, SaveConstellationStarData saveData) {
		this.index = tableData.index;
		this.x = tableData.x;
		this.y = tableData.y;
		this.size = tableData.size;
		this.start = tableData.start;
		this.end = tableData.end;

		this.saveData = saveData;
	}
}

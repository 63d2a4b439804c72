using UnityEngine;

public class MissionData
{
	public int index;
	public MISSION_TYPE type;
	public MISSION_DETAIL_TYPE detailType;
	public string name;
	public int maxCount;
	public int reward;
	public string translate;

	public SaveMissioinData saveData;

	public MissionData(TableMissionData tableData, SaveMissioinData saveData)
	{
		index = tableData.index;
		type = tableData.type;
		// Indices above 100 all share detail type CLEAR_CHAPTER; lower indices are cast directly to the enum.
		detailType = (tableData.index > 100) ? MISSION_DETAIL_TYPE.CLEAR_CHAPTER : (MISSION_DETAIL_TYPE)tableData.index;
		name = tableData.name;
		maxCount = tableData.count;
		reward = tableData.reward_coins;
		translate = tableData.translate;
		this.saveData = saveData;
	}
}

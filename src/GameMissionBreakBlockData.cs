/// <summary>
/// Mission check that uses the in-game data stored by SetData and counts as cleared once the
/// mission block list is empty.
/// </summary>
public class GameMissionBreakBlockData : ILevelMissionData
{
	#region ILevelMissionData Function

	public LEVEL_MISSION_TYPE type { get; set; }


	public void SetData(LEVEL_MISSION_TYPE type, DataManager.Ingame ingameData)
	{
		this.type = type;
		this.ingameData = ingameData;
	}


	public bool IsClear()
	{
		return ingameData.listMissionBlockData.Count == 0;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

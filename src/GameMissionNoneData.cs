/// <summary>
/// Mission check that stores its type and in-game data but reports the mission as cleared on every
/// call.
/// </summary>
public class GameMissionNoneData : ILevelMissionData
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
		return true;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

/// <summary>
/// Mission check that uses the in-game data stored by SetData and is cleared once the meteor count
/// reaches or passes maxMeteor.
/// </summary>
public class GameMissionMithrilData : ILevelMissionData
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
	return ingameData.meteor >= ingameData.maxMeteor;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

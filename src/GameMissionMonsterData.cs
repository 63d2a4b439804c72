/// <summary>
/// Mission check that uses the in-game data stored by SetData and is cleared once breakMonster
/// reaches or passes maxMonster.
/// </summary>
public class GameMissionMonsterData : ILevelMissionData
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
		return ingameData.breakMonster >= ingameData.maxMonster;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

/// <summary>
/// Coin mission check that uses the in-game data stored by SetData. It is cleared only when every
/// coin is gone and play time is at most BaseData.coinMapMaxTime.
/// </summary>
public class GameMissionCoinData : ILevelMissionData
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
		return ingameData.playTime <= BaseData.coinMapMaxTime && ingameData.listCoinData.Count == 0;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

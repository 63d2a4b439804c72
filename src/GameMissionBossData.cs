/// <summary>
/// Boss mission check that uses the in-game data stored by SetData, which must run before IsClear.
/// It is cleared when every boss has hp of 0 or less, including when there are no bosses.
/// </summary>
public class GameMissionBossData : ILevelMissionData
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
		for (int i = 0, count = ingameData.listBossData.Count; i < count; i++)
		{
			if (ingameData.listBossData[i].hp > 0)
				return false;

		}
		
		return true;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

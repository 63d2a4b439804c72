/// <summary>
/// Mission check that uses the in-game data stored by SetData. It is cleared only when every
/// password tile is enabled, so an empty password list also counts as cleared.
/// </summary>
public class GameMissionPasswordData : ILevelMissionData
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
		for (int i = 0, count = ingameData.listPasswordData.Count; i < count; i++)
		{
			if (ingameData.listPasswordData[i].isEnable == false)
				return false;
		}
		return true;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

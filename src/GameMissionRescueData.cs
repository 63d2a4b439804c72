/// <summary>
/// Rescue mission check that is cleared once rescuePerson reaches maxRescuePerson. Both values are
/// read from the DataManager singleton's in-game data, not from the data stored by SetData.
/// </summary>
public class GameMissionRescueData : ILevelMissionData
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
		return Singleton<DataManager>.Instance.ingame.rescuePerson >= Singleton<DataManager>.Instance.ingame.maxRescuePerson;
	}

	#endregion
	private DataManager.Ingame ingameData;
}

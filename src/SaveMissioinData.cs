/// <summary>
/// Saved mission progress keyed by index; new entries start with zero counts and READY state.
/// </summary>
[System.Serializable]
public class SaveMissioinData
{
	public int index;
	public int count;
	public int rewardCount;
	public MISSION_REWARD_STATE state;

	public SaveMissioinData()
	{

	}

	public SaveMissioinData(int index)
	{
		this.index = index;
		state = MISSION_REWARD_STATE.READY;
	}
}

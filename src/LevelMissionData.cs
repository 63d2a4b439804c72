/*
 * Plain holder for a mission type and a level point; the constructor sets nothing.
 */
using UnityEngine;

public class LevelMissionData
{
	public LEVEL_MISSION_TYPE type;
	public int levelPoint;

	public LevelMissionData()
	{
	}

}

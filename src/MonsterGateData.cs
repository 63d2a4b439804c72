/*
 * Monster gate record built from a gate table row and its image row. The type is the index cast to
 * MONSTER_GATE_TYPE, and monsterIndex is copied from the row's monster column.
 */
using UnityEngine;

public class MonsterGateData
{
	public int index;
	public MONSTER_GATE_TYPE type;
	public string name;
	public int monsterIndex;
	public string imageName;

	public MonsterGateData(TableMonsterGateData tableData, TableMonsterGateImageData imageData)
	{
		index = tableData.index;
		type = (MONSTER_GATE_TYPE)tableData.index;
		name = tableData.name;

		monsterIndex = tableData.monster;
		imageName = imageData.image;
	}
}

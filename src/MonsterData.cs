/*
 * Monster record that combines a monster table row with its image row. The type is the table index
 * cast to MONSTER_TYPE, so each index maps to the enum value with the same number.
 */
using UnityEngine;

public class MonsterData
{
	public int index;
	public MONSTER_TYPE type;
	public string name;
	public int hp;
	public float moveSpeed;
	public int point;
	public string imageName;

	public MonsterData(TableMonsterData tableData, TableMonsterImageData imageData)
	{
		index = tableData.index;
		type = (MONSTER_TYPE)tableData.index;
		name = tableData.mon_name;
		hp = tableData.hp;
		moveSpeed = tableData.moving_speed;
		point = tableData.point;
		imageName = imageData.image;
	}
}

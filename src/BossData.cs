/*
 * Builds a boss record from a boss table row, with the type being the table index cast to
 * BOSS_TYPE; the constructor leaves x and y at zero.
 */
using UnityEngine;

public class BossData
{
	public int index;
	public BOSS_TYPE type;
	public int hp;
	public float moveSpeed;
	public int point;
	public int monsterIndex_1;
	public int monsterIndex_2;
	public int x;
	public int y;

	public BossData(TableBossData tableData)
	{
		index = tableData.index;
		type = (BOSS_TYPE)tableData.index;
		hp = tableData.hp;
		moveSpeed = tableData.moving_speed;
		point = tableData.point;
		monsterIndex_1 = tableData.assist_mon1;
		monsterIndex_2 = tableData.assist_mon2;
	}
}

/*
 * Minimap cell at a grid position. It starts with block type NONE, while hp, max hp and images
 * keep their defaults.
 */
using UnityEngine;

public class MinimapBlockData
{
	public int x;
	public int y;
	public BLOCK_TYPE type;
	public int hp;
	public int maxHP;
	public System.Collections.Generic.List<string> listImage;

	public MinimapBlockData(int x, int y)
	{
		this.x = x;
		this.y = y;
		type = BLOCK_TYPE.NONE;
	}
}

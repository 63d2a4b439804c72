/*
 * A map block that moves. It takes its position and move settings from the map block table row,
 * and its hp, images, drops, points and mission flag from the shared block definition.
 */
using UnityEngine;

public class GameMoveBlockData : BaseBlockData, IMoveData
{
	public TABLE_MOVE_TYPE moveType { get; set; }
	public int moveDistance { get; set; }
	public AXIS_TYPE axis { get; set; }
	public float moveSpeed { get; set; }
	public DIRECTION currentDirection { get; set; }
	public Vector3 minMovePosition { get; set; }
	public Vector3 maxMovePosition { get; set; }

	public GameMoveBlockData(TableMapBlockData tableData, BlockData blockData)
	{
		x = tableData.x;
		y = tableData.y;
		tileType = TILE_TYPE.BLOCK_MOVE;

		listImage = blockData.listImage;
		listExplosion = blockData.listExplosion;
		coinDrop_1 = blockData.coinDrop_1;
		coinDrop_5 = blockData.coinDrop_5;
		coinDrop_10 = blockData.coinDrop_10;
		itemDrop = blockData.itemDrop;
		maxHP = blockData.hp;
		// A new block starts at full hp, so current hp equals the definition's hp.
		currentHP = blockData.hp;
		point = blockData.point;
		blockType = blockData.type;
		isMissionBlock = blockData.isMissionBlock;

		// Only speed and move type come from the table row; distance, axis, direction and move
		// bounds are not set here.
		moveSpeed = tableData.moveSpeed;
		moveType = tableData.moveType;
	}
}

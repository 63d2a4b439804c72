/*
 * Rescue tile that can move. The constructor takes its position, hp and move settings from the map
 * object row and marks the tile type as RESCUE.
 */
using UnityEngine;

public class GameRescueData : BaseTileData, IMoveData
{
	public bool isOrigin;
	public int currentHP;
	public int maxHP;
	public GameRescueItem rescurItem;
	public float remainSpeechTime;

	public TABLE_MOVE_TYPE moveType { get; set; }
	public int moveDistance { get; set; }
	public AXIS_TYPE axis { get; set; }
	public float moveSpeed { get; set; }
	public DIRECTION currentDirection { get; set; }
	public Vector3 minMovePosition { get; set; }
	public Vector3 maxMovePosition { get; set; }

	public GameRescueData(TableMapObjectData tableData, bool isOrigin)
	{
		x = tableData.x;
		y = tableData.y;
		tileType = TILE_TYPE.RESCUE;

		// Hp starts full, with current and max both equal to the row's hp; distance, axis,
		// direction and move bounds are not set here.
		currentHP = tableData.hp;
		maxHP = tableData.hp;
		moveType = tableData.moveType;
		moveSpeed = tableData.moveSpeed;

		this.isOrigin = isOrigin;
	}
}

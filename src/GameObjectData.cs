/*
 * Map object tile built from its map row and its object definition: position, size and type come
 * from the row, and the image name comes from the definition.
 */
using UnityEngine;

public class GameObjectData : BaseTileData
{
	public OBJECT_TYPE objectType;
	public GameObjectItem objectItem;
	public bool isOrigin;
	public int size;
	public string imageName;

	public GameObjectData(TableMapObjectData tableData, ObjectData objectData, bool isOrigin)
	{
		x = tableData.x;
		y = tableData.y;
		tileType = TILE_TYPE.OBJECT;

		size = tableData.size;
		objectType = tableData.type;
		imageName = objectData.imageName;
		this.isOrigin = isOrigin;
	}
}

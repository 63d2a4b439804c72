using UnityEngine;
using UnityEngine.Events;

public class GamePasswordData : BaseTileData
{
	public int number;
	public OBJECT_TYPE objectType;
	public GamePasswordItem passwordItem;
	public bool isOrigin;
	public bool isEnable;

	public UnityAction actionChangeEnable;

	public GamePasswordData(TableMapObjectData tableData, bool isOrigin)
	{
		x = tableData.x;
		y = tableData.y;
		tileType = TILE_TYPE.PASSWORD;

		// The password number is the object type's enum value minus 9, so reordering OBJECT_TYPE
		// changes every number.
		number = (int)tableData.type - 9;
		objectType = tableData.type;
		this.isOrigin = isOrigin;
		// Starts disabled; the password mission clears only once every entry is enabled.
		isEnable = false;
	}
}

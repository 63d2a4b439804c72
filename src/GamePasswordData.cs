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

		// The password number is the object type's enum value minus PASSWORD0's, so PASSWORD0 to
		// PASSWORD9 must stay in order.
		number = (int)tableData.type - (int)OBJECT_TYPE.PASSWORD0;
		objectType = tableData.type;
		this.isOrigin = isOrigin;
		// Starts disabled; the password mission clears only once every entry is enabled.
		isEnable = false;
	}
}

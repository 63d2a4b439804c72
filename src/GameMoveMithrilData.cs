/*
 * Mithril tile record whose constructor sets nothing, so every field starts at its default.
 */
using UnityEngine;

public class GameMoveMithrilData : BaseTileData
{
	public int x;
	public int y;
	public OBJECT_TYPE objectType;
	public GameMeteorItem meteorItem;

	public GameMoveMithrilData()
	{
	}
}

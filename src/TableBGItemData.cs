/// <summary>
/// Plain data row: index, background item type, speed and x/y position.
/// </summary>
public class TableBGItemData
{
	public int index;
	public BACKGROUND_ITEM_TYPE name;
	public float speed_pixel;
	public float x;
	public float y;
}

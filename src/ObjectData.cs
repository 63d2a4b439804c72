/*
 * Object definition built from an object table row and its image row. The type is the index cast
 * to OBJECT_TYPE, and blockSize copies the row's size.
 */
using UnityEngine;

public class ObjectData
{
	public int index;
	public OBJECT_TYPE type;
	public string name;
	public int blockSize;
	public string imageName;

	public ObjectData(TableObjectData tableData, TableObjectImageData imageData)
	{
		index = tableData.index;
		type = (OBJECT_TYPE)tableData.index;
		name = tableData.name;
		blockSize = tableData.size;
		imageName = imageData.image;
	}
}

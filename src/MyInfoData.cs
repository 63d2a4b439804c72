using UnityEngine;

public class MyInfoData
{
	public int index;
	public string translate;
	public int chapter;
	public MYINFO_TYPE type;
	public SaveMyInfoData saveData;

	public MyInfoData(TableMyinfoData tableData, SaveMyInfoData saveData)
	{
		index = tableData.index;
		translate = tableData.translate;
		chapter = tableData.chapter;
		this.saveData = saveData;

		// Indices of 100 and above are chapter clears; lower ones are cast directly to MYINFO_TYPE.
		type = tableData.index < 100 ? (MYINFO_TYPE)tableData.index : MYINFO_TYPE.CLEAR_CHAPTER;
	}
}

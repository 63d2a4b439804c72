/// <summary>
/// Saved chapter and level progress records. The keyed constructors open only chapter 1 and level 1
/// of chapter 1; every other record starts closed.
/// </summary>
[System.Serializable]
public class SaveChapterData
{
	public MODE_TYPE mode;
	public int chapter;
	public STAGE_STATE state;
	public int mineral;

	/// <summary>
	/// Leaves state, mode and mineral at their zero values; JSON deserialization then fills in the
	/// fields.
	/// </summary>
	public SaveChapterData()
	{

	}

	public SaveChapterData(int chapter)
	{
		this.chapter = chapter;
		if(chapter == 1)
		{
			this.state = STAGE_STATE.OPEN;
		}
		else
		{
			this.state = STAGE_STATE.CLOSE;
		}
	}
}

[System.Serializable]
public class SaveLevelData
{
	public MODE_TYPE mode;
	public int chapter;
	public int level;
	public STAGE_STATE state;
	public int star;

	public SaveLevelData()
	{

	}

	public SaveLevelData(int chapter, int level)
	{
		this.chapter = chapter;
		this.level = level;
		if(chapter == 1 && level == 1)
		{
			this.state = STAGE_STATE.OPEN;
		}
		else
		{
			this.state = STAGE_STATE.CLOSE;
		}
	}
}

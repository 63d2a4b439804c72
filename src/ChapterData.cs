/*
 * Turns a chapter table row and its save record into a chapter that holds one LevelData per level,
 * and lets callers look levels up by their 1-based number. Each LevelData copies its mission
 * settings from the level mission table and its save record from the stage save data. A level
 * loads its map from the level table only the first time the map is read.
 */
using UnityEngine;


public class ChapterData
{
	public MODE_TYPE mode;
	public int chapter;
	public LevelData[] arrayLevel;
	public string chapterName;
	public string iconImage;
	public string textImage;
	public string translate;
	public int clearReward;
	public SaveChapterData saveData;

	public ChapterData(int startLevelIndex, TableChapterData tableData, SaveChapterData saveData)
	{
		this.saveData = saveData;

		mode = MODE_TYPE.NORMAL;
		chapter = tableData.index;
		chapterName = tableData.Chaptername;
		clearReward = tableData.reward_coins;
		translate = tableData.translate;
		// The table row sets the level count; slot i holds level i + 1 with global index
		// startLevelIndex + i, so start 20 and i 2 give level 3 with index 22.
		arrayLevel = new LevelData[tableData.levels];

		for (int i = 0, count = arrayLevel.Length; i < count; i++)
		{
			try
			{
				arrayLevel[i] = new LevelData(mode, chapter, i + 1, startLevelIndex + i,
				                              Singleton<TableDataManager>.Instance.stage.GetMissionDataByChapterLevel(chapter, i + 1),
				                              Singleton<SaveDataManager>.Instance.stage.GetLevelDataByIndex(chapter, i + 1));
			}
			catch
			{
				// If building a level throws, the chapter and level are logged and that slot stays
				// null, and the loop goes on to the next level.
				Debug.Log(chapter + " / " + (i + 1));
				Debug.LogError(Singleton<TableDataManager>.Instance.stage.GetMissionDataByChapterLevel(chapter, i + 1));
        	}
		}
	}


	public LevelData GetLevelDataByIndex(int level)
	{
		// Level is 1-based, and any value above the level count returns null; with 5 levels, 6
		// gives null and 5 gives arrayLevel[4].
		if (level > arrayLevel.Length)
			return null;

		return arrayLevel[level - 1];
	}
}





public class LevelData
{
	public MODE_TYPE mode;
	public int chapter;
	public int level;
	public int index;
	public LEVEL_MISSION_TYPE mission1;
	public LEVEL_MISSION_TYPE mission2;
	public int missionTarget1;
	public int missionTarget2;
	public int levelPoint;
	public SaveLevelData saveData;

	private TableMapData mapData;

	public LevelData(MODE_TYPE mode, int chapter, int level, int levelIndex, TableLevelMissionData levelMissionData, SaveLevelData saveData)
	{
		this.saveData = saveData;
		this.mode = mode;
		this.chapter = chapter;
		this.level = level;
		this.index = levelIndex;
		this.mission1 = levelMissionData.mission1;
		this.mission2 = levelMissionData.mission2;
		this.missionTarget1 = levelMissionData.mission1_target;
		this.missionTarget2 = levelMissionData.mission2_target;
		this.levelPoint = levelMissionData.level_point;
	}



	public TableMapData GetMapData
	{
		get
		{
			// The map is fetched from the level table on the first read and cached in mapData, so
			// later reads skip the table lookup.
			if (mapData == null)
			{
				var table = Singleton<TableDataManager>.Instance.level.GetPveMapData(mode, chapter, level);
				mapData = table.mapData;
			}

			return mapData;
		}
	}
}

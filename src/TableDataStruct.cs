/// <summary>
/// Plain row classes that Json.NET fills from the table files read by TableDataManager. Public
/// field names are matched to JSON keys, case-insensitively by default. A key absent from the JSON
/// leaves its field at the initializer, so most numbers default to 0 and strings and arrays to
/// null. Enum fields accept either the member name or its number. The level classes nest:
/// TableLevelData holds a TableMapData, which holds arrays of block, object, monster gate, boss and
/// coin placements.
/// </summary>
public class TableBlockExplosionEffectData
{
    public int index = 0;
    public BLOCK_EXPLOSION_TYPE next1;
    public BLOCK_EXPLOSION_TYPE next2;
    public BLOCK_EXPLOSION_TYPE next3;
    public BLOCK_EXPLOSION_TYPE next4;
    public BLOCK_EXPLOSION_TYPE next5;
}

public class TableBlockImageData
{
    public int index = 0;
    public string origin;
    public string next1;
    public string next2;
    public string next3;
    public string next4;
}

public class TableBlockInfoData
{
    public int index = 0;
    public string name;
    public int hp = 0;
    public int coin_drop1 = 0;
    public int coin_drop5 = 0;
    public int coin_drop10 = 0;
    public int item_drop = 0;
    public int mineral_drop = 0;
    public int point = 0;
    public bool mission_count = false;
}

public class TableConstellationData
{
    public int index = 0;
    public int reward = 0;
    public string translate = null;
    public string img = null;
    public string map = null;
}

/// <summary>
/// Rows of one constellation map, returned as a new array by each
/// Constellation.GetConstellationMapData call.
/// </summary>
public class TableConstellationStarData
{
    public int index = 0;
    public STAR_SIZE_TYPE size;
    public int x = 0;
    public int y = 0;
    public int start = 0;
    public int end = 0;
}

public class TableDailyBonus
{
    public int index = 0;
    public int bonuscoin_get = 0;
}

/// <summary>
/// Unlike most rows here, this type has no index field.
/// </summary>
public class TableBlockParticleData
{
    public BLOCK_PARTICLE_TYPE particleType;
    public BLOCK_PARTICLE_COLOR_TYPE colorType;
    public BLOCK_PARTICLE_VALUE_TYPE valueType;
    public int num = 0;
    public int count = 0;

    public float locate1 = 0;
    public string value1 = null;
    public float locate2 = 0;
    public string value2 = null;
    public float locate3 = 0;
    public string value3 = null;
    public float locate4 = 0;
    public string value4 = null;
}

public class TableEquipmentData
{
    public int index = 0;
    public string name = null;
    public int price_coin = 0;
    public int item_index = 0;
    public int display_chapter = 0;
    public int display_stage = 0; 
    public string translate = null;
}

public class TableEquipmentImageData
{
    public int index = 0;
    public string image = null;
}

public class TableGuideData
{
    public int index = 0;
    public string icon = null;
    public string name_key = null;
    public string game_guide_key = null;
}

/// <summary>
/// Item.GetItemDataByIndex matches on index. life_time has no initializer, so an omitted key leaves
/// it at the float default of 0.
/// </summary>
public class TableItemData
{
    public int index = 0;
    public string name = null;
    public float life_time;
    public int price_coin = 0;
    public float drop_speed = 0;
    public int drop_rate = 0; // 드롭 확률
}

public class TableItemImageData
{
    public int index = 0;
    public string image = null;
}

/// <summary>
/// Produced by Level.GetPveMapData and Level.GetPvpMapData. mapData stays null if the file has no
/// mapData key.
/// </summary>
public class TableLevelData
{
    public MODE_TYPE mode;
    public int chapter = 0;
    public int level = 0;
    public int index = 0;

    public TableMapData mapData = null;
}

public class TableMapBlockData
{
    public int x = 0;
    public int y = 0;
    /// <summary>
    /// The 0 initializer is the enum value whose underlying number is 0, which need not be a named
    /// member of BLOCK_TYPE.
    /// </summary>
    public BLOCK_TYPE type = 0;

    public TABLE_MOVE_TYPE moveType;
    public int moveSpeed = 0;
    public int size;
}

public class TableMapBossData
{
    public int x = 0;
    public int y = 0;
    public BOSS_TYPE type = 0;

    public int size;
}

public class TableMapCoinData
{
    public int x = 0;
    public int y = 0;
    public COIN_TYPE type = 0;

    public int size;
}

/// <summary>
/// Any placement array missing from a level file stays null rather than empty, so each array must
/// be checked before iterating.
/// </summary>
public class TableMapData
{
    public int width = 0;
    public TableMapBlockData[] blocks = null;
    public TableMapObjectData[] objects = null;
    public TableMapMonsterGateData[] monsterGates = null;
    public TableMapBossData[] bosses = null;
    public TableMapCoinData[] coins = null;
}

public class TableMapMonsterGateData
{
    public int x = 0;
    public int y = 0;
    public MONSTER_GATE_TYPE type;

    public TABLE_MOVE_TYPE moveType;
    public int moveSpeed = 0;
    public int size;
}

public class TableMapObjectData
{
    public int x = 0;
    public int y = 0;
    public OBJECT_TYPE type = 0;

    public TABLE_MOVE_TYPE moveType;
    public int moveSpeed = 0;
    public int size;
    public int hp = 0;
}

public class TableMissionData
{
    public int index = 0;
    public bool repeat = false;
    public MISSION_TYPE type;
    public string name = null;
    public int count = 0;
    public int reward_coins = 0;
    public string translate = null;
}

public class TableMyinfoData
{
    public int index = 0;
    public string text = null;
    public int chapter = 0;
    public string translate = null;
}

/// <summary>
/// Found by index through Object.GetBossDataToIndex.
/// </summary>
public class TableBossData
{
    public int index = 0;
    public string mon_name;
    public int hp = 0;
    public float moving_speed = 0;
    public int point = 0;

    public int reward_coin = 0;
    public int assist_mon1 = 0;
    public int assist_mon2 = 0;
}

public class TableMonsterData
{
    public int index = 0;
    public string mon_name;
    public int hp = 0;
    public float moving_speed = 0;
    public int point = 0;
}

public class TableMonsterGateData
{
    public int index = 0;
    public string name;
    public int monster = 0;
}

/// <summary>
/// This and the other image rows are looked up by index through TableDataManager.Object.
/// </summary>
public class TableMonsterGateImageData
{
    public int index = 0;
    public string image;
}

public class TableMonsterImageData
{
    public int index = 0;
    public string image;
}

public class TableObjectData
{
    public int index = 0;
    public string name;
    public int size = 0;
}

public class TableObjectImageData
{
    public int index = 0;
    public string image;
}

public class TableShopData
{
    public int index = 0;
    public SHOP_ITEM_TYPE type = 0;
    public int coins = 0;
    public int price = 0;
    public int bonus_percent = 0;
    public string id;
}

/// <summary>
/// Has the TableShopData fields plus name and translate, and is filled from shop_special instead of
/// shop.
/// </summary>
public class TableSpecialShopData
{
    public int index = 0;
    public string name;
    public SHOP_ITEM_TYPE type = 0;
    public int coins = 0;
    public int price = 0;
    public int bonus_percent = 0;
    public string id;
    public string translate;
}

public class TableChapterData
{
    public int index = 0;
    public string Chaptername = null;
    public int levels = 0;
    public int reward_coins = 0;
    public string translate = null;
}

public class TableChapterImageData
{
    public int index = 0;
    public string icon = null;
    public string text = null;
}

/// <summary>
/// Keyed by the chapter and level pair with no index field. Stage.GetMissionDataByChapterLevel
/// requires both values to match.
/// </summary>
public class TableLevelMissionData
{
    public int chapter = 0;
    public int level = 0;
    public LEVEL_MISSION_TYPE mission1 = 0;
    public LEVEL_MISSION_TYPE mission2 = 0;
    public int mission1_target = 0;
    public int mission2_target = 0;
    public int level_point = 0;
}

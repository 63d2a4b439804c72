/// <summary>
/// Loads the game's JSON tables from Resources into arrays and answers lookups on them. Each nested
/// class owns one group of tables. Its LoadData reads a TextAsset under Table/ with Resources.Load
/// and turns the text into an array with Json.NET's JsonConvert.DeserializeObject. The singleton's
/// LoadData, called from Intro's Start, runs these loaders in a fixed order, while Level maps and
/// constellation map files are read on demand and not kept. Lookups are linear scans that return
/// the first matching entry or null. They need LoadData to have run first, because every array
/// starts as null.
/// </summary>
public class TableDataManager : Singleton<TableDataManager>
{
    public Background background = new Background();
    public Block block = new Block();
    public Constellation constellation = new Constellation();
    public DailyBonus dailyBonus = new DailyBonus();
    public Effect effect = new Effect();
    public Equipment equipment = new Equipment();
    public Guide guide = new Guide();
    public Item item = new Item();
    public Level level = new Level();
    public Mission mission = new Mission();
    public MyInfo myInfo = new MyInfo();
    /// <summary>
    /// Inside TableDataManager, the simple name Object refers to the nested Object class below, not
    /// to System.Object or UnityEngine.Object.
    /// </summary>
    public Object objectData = new Object();
    public Shop shop = new Shop();
    public Stage stage = new Stage();

    /// <summary>
    /// Level has no loader here because its maps are read per call. The files are read in the order
    /// below, and an exception in one loader stops every loader after it.
    /// </summary>
    public void LoadData()
    {
        stage.LoadData();
        block.LoadData();
        item.LoadData();
        objectData.LoadData();
        dailyBonus.LoadData();
        equipment.LoadData();
        background.LoadData();
        mission.LoadData();
        myInfo.LoadData();
        shop.LoadData();
        constellation.LoadData();
        effect.LoadData(); 
        guide.LoadData();
    }

    public class Background
    {
        public TableBGItemData[] m_arrayBackgroundItemData = null;
        public void LoadData()
        {
            // Resources.Load returns null when no asset exists at the path, so a missing or
            // renamed table makes sub.text throw a NullReferenceException. The same holds for
            // every loader in this class.
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/bg_star_ani");
            m_arrayBackgroundItemData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBGItemData[]>(sub.text);
        }
    }

    public class Block
    {
        public TableBlockInfoData[] m_arrayBlockInfo = null;
        public TableBlockImageData[] m_arrayBlockImage = null;
        public TableBlockExplosionEffectData[] m_arrayBlockExplosionEffect = null;

        public void LoadData()
        {
            // Three files share one local. If the second or third file fails to load,
            // m_arrayBlockInfo has already been replaced while the later arrays keep their old
            // values.
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/block");
            m_arrayBlockInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBlockInfoData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/blockImage");
            m_arrayBlockImage = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBlockImageData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/blockExplosion");
            m_arrayBlockExplosionEffect = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBlockExplosionEffectData[]>(sub.text);
        }
    }

    public class Constellation
    {
        public TableConstellationData[] arrayConstellationData = null;

        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/constellation_total");
            arrayConstellationData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableConstellationData[]>(sub.text);
        }

        /// <summary>
        /// Reads Table/&lt;mapName&gt; on every call and deserializes a new array, with nothing
        /// cached, so repeated calls repeat the file read and the parse.
        /// </summary>
        public TableConstellationStarData[] GetConstellationMapData(string mapName)
        {
            // A null or empty name returns null without calling Resources, so callers must handle
            // a null result.
            if (string.IsNullOrEmpty(mapName))
            {
                return null;
            }

            // For example, mapName "map01" loads the asset at Table/map01.
            UnityEngine.TextAsset text = UnityEngine.Resources.Load<UnityEngine.TextAsset>(string.Format("Table/{0}", mapName));
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TableConstellationStarData[]>(text.text);
        }
    }

    public class DailyBonus
    {
        public TableDailyBonus[] arrayDailyBonus = null;
        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/dailybouns_coin");
            arrayDailyBonus = Newtonsoft.Json.JsonConvert.DeserializeObject<TableDailyBonus[]>(sub.text);
        }
    }

    public class Effect
    {
        public TableBlockParticleData[] m_arrayBlockParticle = null;

        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/blockParticle");
            m_arrayBlockParticle = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBlockParticleData[]>(sub.text);
        }
    }

    public class Equipment
    {
        public TableEquipmentData[] arrayEquipment = null;
        public TableEquipmentImageData[] arrayEquipmentImage = null;

        public void LoadData()
        {
            // Equipment rows come from the item_purchase file, and their images come from a
            // separate file.
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/item_purchase");
            arrayEquipment = Newtonsoft.Json.JsonConvert.DeserializeObject<TableEquipmentData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/equipImageData");
            arrayEquipmentImage = Newtonsoft.Json.JsonConvert.DeserializeObject<TableEquipmentImageData[]>(sub.text);
        }
    }

    public class Guide
    {
        public TableGuideData[] m_arrayGuidedatas = null;

        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/game_guide");

            m_arrayGuidedatas = Newtonsoft.Json.JsonConvert.DeserializeObject<TableGuideData[]>(sub.text);
        }
    }

    public class Item
    {
        public TableItemData[] m_arrayItemData = null;
        public TableItemImageData[] m_arrayItemImageData = null;

        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/item");
            m_arrayItemData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableItemData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/itemImage");
            m_arrayItemImageData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableItemImageData[]>(sub.text);
        }

        /// <summary>
        /// Scans m_arrayItemData from the start and returns the first entry whose index equals the
        /// argument, or null. With entries indexed 1, 2 and 3, asking for 4 returns null. It throws
        /// if Item.LoadData has not run, because the array is still null.
        /// </summary>
        public TableItemData GetItemDataByIndex(int index)
        {
            for (int i = 0, length = m_arrayItemData.Length; i < length; i++)
            {
                if (m_arrayItemData[i].index == index)
                {
                    return m_arrayItemData[i];
                }
            }

            return null;
        }

    }

    public class Level
    {
        public TableLevelData GetPveMapData(MODE_TYPE mode, int chapter, int level)
        {
            // D3 pads to at least three digits, and the enum formats as its member name. For
            // chapter 2, level 15 this gives <mode>_002_015, read from
            // Table/Output/<mode>/002/<mode>_002_015.
            string fileName = string.Format("{0}_{1:D3}_{2:D3}", mode, chapter, level);
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>(string.Format("Table/Output/{0}/{1:D3}/{2}", mode, chapter, fileName));
            // Nothing is cached, so each call reads and parses the file again and returns a new
            // TableLevelData.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TableLevelData>(sub.text);
        }

        public TableLevelData GetPvpMapData(int index)
        {
            // PvP maps always come from the NETWORK folder. Index 7 gives
            // Table/Output/NETWORK/007, and indexes above 999 keep all their digits.
            MODE_TYPE mode = MODE_TYPE.NETWORK;
            string sIndex = string.Format("{0:D3}", index);
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>(string.Format("Table/Output/{0}/{1}", mode, sIndex));
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TableLevelData>(sub.text);
        }
    }

    public class Mission
    {
        public TableMissionData[] m_arrayMission = null;
        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/mission");
            m_arrayMission = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMissionData[]>(sub.text);
        }
    }

    public class MyInfo
    {
        public TableMyinfoData[] m_arrayMyInfo = null;
        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/myinfo");
            m_arrayMyInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMyinfoData[]>(sub.text);
        }
    }

    /// <summary>
    /// Holds seven tables: object, monster spawn, monster, boss and three image tables. Four of
    /// them have index lookups below.
    /// </summary>
    public class Object
    {
        public TableObjectData[] m_arrayObjectData = null; 
        public TableMonsterGateData[] m_arrayMonsterGateData = null;
        public TableMonsterData[] m_arrayMonsterData = null;
        public TableBossData[] m_arrayBossData = null;
        public TableObjectImageData[] m_arrayImageObjectData = null;
        public TableMonsterGateImageData[] m_arrayImageMonsterGateData = null;
        public TableMonsterImageData[] m_arrayImageMonsterData = null;

        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/object");
            m_arrayObjectData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableObjectData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/monster_spawn");
            m_arrayMonsterGateData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMonsterGateData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/monster");
            m_arrayMonsterData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMonsterData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/boss");
            m_arrayBossData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableBossData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/objectImageData");
            m_arrayImageObjectData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableObjectImageData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/monsterGateImage");
            m_arrayImageMonsterGateData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMonsterGateImageData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/monsterImage");
            m_arrayImageMonsterData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableMonsterImageData[]>(sub.text);
        }

        /// <summary>
        /// This lookup and the three below walk their array from the start and return the first
        /// entry with the requested index, or null. A duplicate index leaves every later entry with
        /// that index unreachable.
        /// </summary>
        public TableObjectImageData GetObjectImageDataToIndex(int index)
        {
            for (int i = 0, length = m_arrayImageObjectData.Length; i < length; i++)
                if (m_arrayImageObjectData[i].index == index)
                    return m_arrayImageObjectData[i];
            return null;
        }

        public TableMonsterImageData GetMonsterImageDataToIndex(int index)
        {
            for (int i = 0, length = m_arrayImageMonsterData.Length; i < length; i++)
                if (m_arrayImageMonsterData[i].index == index)
                    return m_arrayImageMonsterData[i];
            return null;
        }

        public TableMonsterGateImageData GetMonsterGateImageDataToIndex(int index)
        {
            for (int i = 0, length = m_arrayImageMonsterGateData.Length; i < length; i++)
                if (m_arrayImageMonsterGateData[i].index == index)
                    return m_arrayImageMonsterGateData[i];
            return null;
        }

        public TableBossData GetBossDataToIndex(int index)
        {
            for (int i = 0, length = m_arrayBossData.Length; i < length; i++)
                if (m_arrayBossData[i].index == index)
                    return m_arrayBossData[i];
            return null;
        }
    }

    public class Shop
    {
        public TableShopData[] m_arrayShopData = null;
        public TableSpecialShopData[] m_arraySpecialShopData = null;
        public void LoadData()
        {
            // Regular and special shop offers come from separate files and go into separate arrays
            // of different row types.
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/shop");
            m_arrayShopData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableShopData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/shop_special");
            m_arraySpecialShopData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableSpecialShopData[]>(sub.text);
    }
}

    public class Stage
    {
        public TableChapterData[] m_arrayChapter = null;
        public TableChapterImageData[] m_arrayChapterImage = null;
        public TableLevelMissionData[] m_arrayLevelMissionData = null;
        public void LoadData()
        {
            var sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/chapter");
            m_arrayChapter = Newtonsoft.Json.JsonConvert.DeserializeObject<TableChapterData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/chapterImage");
            m_arrayChapterImage = Newtonsoft.Json.JsonConvert.DeserializeObject<TableChapterImageData[]>(sub.text);

            sub = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Table/level_mission");
            m_arrayLevelMissionData = Newtonsoft.Json.JsonConvert.DeserializeObject<TableLevelMissionData[]>(sub.text);
        }
        /// <summary>
        /// Both chapter and level must match: chapter 3, level 5 matches only a row holding 3 and
        /// 5. Returns the first such row, or null when the pair is absent.
        /// </summary>
        public TableLevelMissionData GetMissionDataByChapterLevel(int chapter, int level)
        {
            for (int i = 0, length = m_arrayLevelMissionData.Length; i < length; i++)
            {
                if (m_arrayLevelMissionData[i].chapter == chapter
                    && m_arrayLevelMissionData[i].level == level)
                {
                    return m_arrayLevelMissionData[i];
                }
            }

            return null;
        }
    }
}

/*
 * Gathers the game's loaded data and shared runtime state into one object derived from
 * Singleton<DataManager>. Nested containers group the data for blocks, settings, constellations,
 * rewards, effects, equipment, play state, items, missions, shop, stages and tutorial. Each
 * container holds arrays or lists that this file never assigns, along with events that listeners
 * subscribe to. Most lookups scan in order and return the first match or null. As a result, a
 * duplicate key hides every later entry, and an array that was never assigned throws a
 * NullReferenceException on access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DataManager : Singleton<DataManager> {

	// DATA ===================
	public Block block = new Block();
	public Common common = new Common();
	public Constellation constellation = new Constellation();
	public DailyBonus dailyBonus = new DailyBonus ();
	public Effect effect = new Effect();
	public Equipment equipment = new Equipment();
	public Guide guide = new Guide();
	public Ingame ingame = new Ingame();
	public IngameBar ingameBar = new IngameBar ();
	public IngameItem ingameItem = new IngameItem ();
	public IngamePVP ingamePVP = new IngamePVP ();
	public Item item = new Item();
	public Mission mission = new Mission ();
	public MyInfo myInfo = new MyInfo ();
	public Notice notice = new Notice ();
	/// <summary>
	/// Inside DataManager, the name Object means the nested DataManager.Object class and hides
	/// UnityEngine.Object and System.Object. Code in this class that needs those types must qualify
	/// them.
	/// </summary>
	public Object objecjtData = new Object();
	public Shop shop = new Shop ();
	public Stage stage = new Stage();
	public Tutorial tutorial = new Tutorial ();

	//========================
	public void Init() {

	}

	//========================
	public class Block {
		public BlockData[] arrayBlockData;

		/// <summary>
		/// Scans linearly and returns the first BlockData whose type matches, or null. For example,
		/// BLOCK_TYPE 3 finds the block built from the info row with index 3.
		/// </summary>
		public BlockData GetBlockDataByType(BLOCK_TYPE type) {
			for(int i=0,max=arrayBlockData.Length; i<max; i++) {
				if(arrayBlockData[i].type == type) {
					return arrayBlockData[i];
				}
			}

			return null;
		}
	}

    public class Common {
        /// <summary>
        /// uiCoin is a separate field from coin and has its own event, so the displayed count can
        /// differ from the balance until uiCoin is updated.
        /// </summary>
        public EventVoid eventChangeUICoin = new EventVoid();
		public EventVoid eventChangeCoin = new EventVoid();
		public EventVoid eventChangeMineral = new EventVoid();
		public EventVoid eventChangeLanguage = new EventVoid();
		public EventVoid eventChangeSFX = new EventVoid();
		public EventVoid eventChangeBGM = new EventVoid();
		public EventVoid eventChangeAuto = new EventVoid();
		public EventVoid eventChangeGoogleLogin = new EventVoid();
		public EventVoid eventChangeGoogleSaveFile = new EventVoid();


		public int uiCoin;
		public int coin;
		public int mineral;

		public SystemLanguage language;
		public bool SFXOn = true;
		public bool BGMOn = true;
		public bool AutoOn = false;

		public System.DateTime refreshNewDay;
		//Google PlayServer
		public bool isGoogleLogin = false;
		/// <summary>
		/// Metadata for the Google Play Games saved game, null until something assigns it.
		/// </summary>
		public GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata googleSaveMetaData;

		// 광고 제거 여부
		public bool isRemoveAds;
    } 

	public class Constellation {
		public EventVoid eventChangeSelectConstellation = new EventVoid();
		public EventVoid eventChangeStarData = new EventVoid();

		public ConstellationData[] arrayConstellationData;
		public ConstellationData openConstellationData;
		public ConstellationData lastConstellationData;

		/// <summary>
		/// Returns the first constellation with this index, or null. The index is compared by
		/// value, not used as an array position.
		/// </summary>
		public ConstellationData GetDataByIndex(int index) {
			for(int i=0,max=arrayConstellationData.Length; i<max; i++) {
				if(arrayConstellationData[i].index == index) {
					return arrayConstellationData[i];
				}
			}

			return null;
		}

	}

	public class DailyBonus {
		public DailyBonusData[] arrayDailyBonusData; // ALL
		public DailyBonusData currentDailyBonusData; // OPEN

		public bool isEnableReward;					// 오늘 받을 수 있는 보상이 있는지 여부
	}

    public class Effect {
        public List<BlockParticleData> blockParticleDatas = new List<BlockParticleData>();
        
        /// <summary>
        /// Matches both the particle type and the color type. A pair with no entry returns null, so
        /// callers need one entry for each combination they request.
        /// </summary>
        public BlockParticleData GetBlockParticleData(BLOCK_PARTICLE_TYPE type, BLOCK_PARTICLE_COLOR_TYPE colorType) {
            for(int i=0, max=blockParticleDatas.Count; i<max; i++) {
                if(blockParticleDatas[i].particleType == type && blockParticleDatas[i].colorType == colorType) {
                    return blockParticleDatas[i];
                }
            }

            return null;
        }
    }

	public class Equipment {
		public EventVoid eventChangeEquipmentData = new EventVoid();

		public EquipmentData[] arrayEquipmentData;
		public EquipmentData selectEquipmentData;

		public EQUIPMENT_STATE openState;
	}

	public class Guide {
		public EventVoid eventChangeReward = new EventVoid();

		/// <summary>
		/// Reads PlayerPrefs on every access. Only a stored 1 counts as received, and a missing key
		/// reads as 0, so a fresh install reports false.
		/// </summary>
		public bool IsGetReward {
			get {
				return PlayerPrefs.GetInt(PlayerPrefsString.KEY_GET_GUIDE_REWARD, 0) == 1;
			}
		}

		public TableGuideData[] tableGuideDatas;
	}

    public class Ingame {
        public EventVoid eventChangeMineral = new EventVoid();
        public EventVoid eventChangeCoin = new EventVoid();
        public EventVoid eventChangeScore = new EventVoid();
		public EventVoid eventChangeLife = new EventVoid ();
		public EventVoid eventChangeUILife = new EventVoid ();
        public EventVoid eventChangeBreakBlockCount = new EventVoid();
        public EventVoid eventChangeMeteor = new EventVoid();
		public EventVoid eventChangeUIMeteor = new EventVoid();
		public EventVoid eventChangeMonster = new EventVoid();
		public EventVoid eventChangeUIRescueCount = new EventVoid();
        public EventVoid eventChangeBallSpeed = new EventVoid();
        public EventVoid eventChangePlayTime = new EventVoid();

        /// <summary>
        /// Two-dimensional tile grid. Block, coin, meteor, gate and blackhole records all derive
        /// from BaseTileData, so any of them can be stored here.
        /// </summary>
        public BaseTileData[,] arrayTileData;
        /// <summary>
        /// Typed as BaseBlockData, so it can hold any block record that derives from it.
        /// </summary>
        public List<BaseBlockData> listMissionBlockData;
        public List<GameBlockData> listBlockData;
		public List<GameMoveBlockData> listBlockMoveData;
		public List<GameCoinData> listCoinData;
		public List<GamePasswordData> listPasswordData;
		public List<GameBlackholeData> listBlackholeData;
		public List<GameRescueData> listRescueData;
		public List<GameMonsterData> listMonsterData;
		public List<GameBossData> listBossData;


		public GameBarData gameBarData;
		public List<GameBallData> listBallData;

        public List<IEffect> listEffect;

		// 미션
		public ILevelMissionData missionData1;
		public ILevelMissionData missionData2;

        public float mapWidth { get; set; }

        public float noTouchTime { get; set; }
        public float playTime { get; set; }
        
        public int mineral { get; set; }
        public int coin { get; set; }
        public int score { get; set; }
		public int clearStar { get; set; }
		/// <summary>
		/// life and uilife form a pair with separate events (eventChangeLife and
		/// eventChangeUILife). meteor/uimeteor, rescuePerson/uirescuePerson and mineral/uiMineral
		/// are paired the same way, so the shown value can lag behind the real one.
		/// </summary>
		public int life { get; set; }
		public int uilife { get; set; }
        public int breakBlock { get; set; }
        /// <summary>
        /// Each running count has a max companion: breakBlock/maxBreakBlock, meteor/maxMeteor,
        /// breakMonster/maxMonster, rescuePerson/maxRescuePerson.
        /// </summary>
        public int maxBreakBlock { get; set; }
        public int meteor { get; set; }
		public int uimeteor { get; set; }
        public int maxMeteor { get; set; }
		public int breakMonster{get;set;}
		public int maxMonster{get;set;}
		public int uirescuePerson { get; set; }
		public int rescuePerson { get; set; }                        
        public int maxRescuePerson { get; set; }
		/// <summary>
		/// Coin revivals and ad revivals are counted separately.
		/// </summary>
		public int revivalCoinCount { get; set; }
		public int revivalAdCount { get; set; }
		public int uiMineral { get; set; }
		public bool isClearChapter { get; set; }
		public bool isGoLoby { get; set; }

		public GAME_RESULT result{ get; set; }
		public bool isPVP { get; set; }

		// 결과창을 보일지 유무
		public bool isShowContinuePopup {get;set;}
    }

	public class IngameBar {
		/// <summary>
		/// Mirrors the item lists and actions of GameBarData. The two are separate objects, so
		/// adding to one list leaves the other unchanged.
		/// </summary>
		public List<ApplyItemData> m_listApplyItem = new List<ApplyItemData> ();
		public List<ApplyItemData> m_listSizeUpDownItem = new List<ApplyItemData> ();

		/// <summary>
		/// UnityAction delegates start as null, so invoking one that was never assigned throws.
		/// </summary>
		public UnityAction<ApplyItemData> actionAddItem;
		public UnityAction<ApplyItemData> actionRemoveItem;
		public UnityAction actionShotGun;
	}

    public class IngameItem {
        public EventVoid eventChangeBarSize = new EventVoid();
        public EventVoid eventChangeBallSpeed = new EventVoid();
        public EventVoid eventChangeBigBall = new EventVoid();
        public EventVoid eventChangePowerBall = new EventVoid();
        public EventVoid eventChangeMagnet = new EventVoid();
        public EventVoid eventChangeShotBullet = new EventVoid();
		public EventVoid eventChangeLigtning = new EventVoid();
		public EventVoid eventChangeTransparent = new EventVoid();
		public EventVoid eventChangeGuadiannet = new EventVoid();
		public EventVoid eventChangeReverse = new EventVoid();
		public EventVoid eventChangeAuto = new EventVoid();
        /// <summary>
        /// Unlike the parameterless EventVoid signals, these two use the EventVecter3 and
        /// EventInteger event types.
        /// </summary>
        public EventVecter3 eventAddLife = new EventVecter3();
        public EventInteger eventAddBall = new EventInteger();
		public EventVoid eventShotLaser = new EventVoid();
		public EventVoid eventShotBullet = new EventVoid();
		public EventVoid eventShotLightning = new EventVoid();

        //========================
        public BAR_SIZE_TYPE barSize;
        public BALL_SPEED_TYPE ballSpeed;
        public bool isBigBall;
        public bool isPowerBall;
        public bool isMagnet;
        public bool isShotBullet;
		public bool isLightining;
		public bool isTransparent;
		public bool isForceBarSizeUp;
		public bool isGuadiannet;
		public bool isReverse;
		public bool isLaser;
		public bool isAuto;

        //========================
        public List<ApplyItemData> listTotalItemData = new List<ApplyItemData>();
        public List<ApplyItemData> listItemData = new List<ApplyItemData>();
        public List<ApplyItemData> listBarSIzeData = new List<ApplyItemData>();

        //========================
        public EventVoid eventChangeApplyItem = new EventVoid();

        //========================
        public ApplyItemData GetApplyItemDataByType(ITEM_TYPE type) {
            // Returns the first applied item of the given type. If the same type appears twice,
            // the later entry is never returned.
            for(int i=0, max=listTotalItemData.Count; i<max; i++) {
                if(listTotalItemData[i].type == type) {
                    return listTotalItemData[i];
                }
            }

            return null;
        }
    }

    public class IngamePVP {
        public EventVoid eventChangeState = new EventVoid();
        public EventVoid eventChangeParticipants = new EventVoid();
        public EventString eventRecieveMessage = new EventString();
        public EventVoid eventChangeMinimap = new EventVoid();
		public EventVoid eventChangeOtherLife = new EventVoid();
		public EventVoid eventChangeResult = new EventVoid ();
		public EventVoid eventChangeDisConnect = new EventVoid ();

		/// <summary>
		/// Takes a bool for the connection outcome. It is null until assigned.
		/// </summary>
		public UnityAction<bool> actionConnectResult;

        public GPGS_RTM_STATE state;
        public List<GooglePlayGames.BasicApi.Multiplayer.Participant> participants;
        public GooglePlayGames.BasicApi.Multiplayer.Participant myParticipant;
        public GooglePlayGames.BasicApi.Multiplayer.Participant otherParticipant;
		public string otherFlag;

		/// <summary>
		/// Changes to otherLife are announced through eventChangeOtherLife.
		/// </summary>
		public int otherLife;

		public SavePvpInfoData m_saveData;
		public bool isHost;
		public bool isGetStartInfo;

		public bool isOtherConnect = false;			// 다른 유저 접속 여부
		public bool isOtherRetry = false;			// 다른 유저가 재경기를 원하는지 체크
		public bool isMyRetry = false;				// 자신이 재경기를 원하는지 체크

		//호스트만 보는 다이얼로그(선택창)결과창
		public HOST_RESULT_STATE resultHostState;

		public int reward;
		public GAME_RESULT result;
		public float startTime;
		public float endTime;

		public int mapIndex;
		/// <summary>
		/// Two-dimensional minimap grid. listOtherBlock, by contrast, starts as an empty list and
		/// is not tied to the grid size.
		/// </summary>
		public MinimapBlockData[,] arrayMinimapData;
		public List<MinimapBlockData> listOtherBlock = new List<MinimapBlockData>();
    }

	public class Item {
		public GameDropItemData[] arrayDropItemData;

		/// <summary>
		/// dropCoinData and dropMineralData are kept outside arrayDropItemData, and
		/// GetDropItemByType does not see them.
		/// </summary>
		public GameDropItemData dropCoinData;
		public GameDropItemData dropMineralData;

		/// <summary>
		/// Returns the first drop item of the given type, or null.
		/// </summary>
		public GameDropItemData GetDropItemByType(ITEM_TYPE type) {
			for(int i=0,max=arrayDropItemData.Length; i<max; i++) {
				if(arrayDropItemData[i].type == type) {
					return arrayDropItemData[i];
				}
			}

			return null;
		}
	}

	public class Mission {
		public EventVoid m_eventChangeRewardEnable = new EventVoid();

		public MissionData[] m_arrayMission;

		public bool m_isEnableReward;

		/// <summary>
		/// Returns the first mission with the given detail type, or null.
		/// </summary>
		public MissionData GetMissioinDataFromDetailType(MISSION_DETAIL_TYPE type) {
			for(int i=0,max=m_arrayMission.Length; i<max; i++) {
				if(m_arrayMission[i].detailType == type) {
					return m_arrayMission[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Chapter-clear missions are those with an index above 100 whose last two digits equal the
		/// chapter. For example, index 103 gives 103 % 100 = 3, so it matches chapter 3. Index 100
		/// is excluded. A chapter of 100 or more never matches because the remainder is always
		/// below 100.
		/// </summary>
		public MissionData GetClearChapterMissioinDataFromChapterIndex(int chapterIndex) {
			for(int i=0,max=m_arrayMission.Length; i<max; i++) {
				if(m_arrayMission[i].index > 100 && (m_arrayMission[i].index % 100) == chapterIndex) {
					return m_arrayMission[i];
				}
			}

			return null;
		}
	}

	public class MyInfo {
		public MyInfoData[] m_arrayMyInfo;

		/// <summary>
		/// Returns the first entry of the given type. When several entries share a type, such as
		/// one per cleared chapter, use the chapter overload below instead.
		/// </summary>
		public MyInfoData GetMyInfoDataByType(MYINFO_TYPE type) {
			foreach(MyInfoData data in m_arrayMyInfo) {
				if(data.type == type) {
					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// Only CLEAR_CHAPTER entries are checked, and their own chapter field must equal
		/// chapterIndex.
		/// </summary>
		public MyInfoData GetMyInfoDataByTypeChapter(int chapterIndex) {
			foreach(MyInfoData data in m_arrayMyInfo) {
				if(data.type == MYINFO_TYPE.CLEAR_CHAPTER && data.chapter == chapterIndex) {
					return data;
				}
			}

			return null;
		}
	}

	public class Notice {
		// 확인 액션
		public UnityAction actionOK;

		// 예 액션
		public UnityAction actionYes;

		// 아니오 액션
		public UnityAction actionNo;
		
		/// <summary>
		/// Text for the notice. type decides which of actionOK, actionYes and actionNo can be
		/// triggered.
		/// </summary>
		public string message;

		// 표시할 버튼 타입
		public NOTICE_BUTTON_TYPE type;
	}

	public class Object {
        public ObjectData[] m_arrayObjectData;
		public MonsterGateData[] m_arrayMonsterGateData;
		public MonsterData[] m_arrayMonsterData;
		public BossData[] m_arrayBossData;

        /// <summary>
        /// This lookup and the three below it follow the same rule: they return the first entry of
        /// the matching type, or null, and each throws if its array was never assigned.
        /// </summary>
        public ObjectData GetObjectDataByType(OBJECT_TYPE type) {
            for(int i=0, max=m_arrayObjectData.Length; i<max; i++) {
                if(m_arrayObjectData[i].type == type) {
                    return m_arrayObjectData[i];
                }
            }

            return null;
        }

		public MonsterGateData GetMonsterGateDataByType(MONSTER_GATE_TYPE type) {
			for(int i=0, max=m_arrayMonsterGateData.Length; i<max; i++) {
				if(m_arrayMonsterGateData[i].type == type) {
					return m_arrayMonsterGateData[i];
				}
			}

			return null;
		}

		public MonsterData GetMonsterDataByType(MONSTER_TYPE type) {
			for(int i=0, max=m_arrayMonsterData.Length; i<max; i++) {
				if(m_arrayMonsterData[i].type == type) {
					return m_arrayMonsterData[i];
				}
			}

			return null;
		}

		public BossData GetBossByType(BOSS_TYPE type) {
			for(int i=0, max=m_arrayBossData.Length; i<max; i++) {
				if(m_arrayBossData[i].type == type) {
					return m_arrayBossData[i];
				}
			}

			return null;
		}

	}

	public class Shop {
		public EventVoid m_eventChangeSpecialShop = new EventVoid();

		public ShopItemData[] m_arrayShopData;
		public ShopItemData[] m_arraySpecialShopData;

		/// <summary>
		/// Searches the regular shop first and then the special shop, so an id present in both
		/// returns the regular item. The special array is read only when the id is missing from the
		/// regular one, but in that case it must be assigned. Ids are compared with ordinal,
		/// case-sensitive string equality.
		/// </summary>
		public ShopItemData GetShopItemDataByID(string id) {
			for(int i=0,max=m_arrayShopData.Length; i<max; i++) {
				if(m_arrayShopData[i].id == id) {
					return m_arrayShopData[i];
				}
			}

			for(int i=0,max=m_arraySpecialShopData.Length; i<max; i++) {
				if(m_arraySpecialShopData[i].id == id) {
					return m_arraySpecialShopData[i];
				}
			}

			return null;
		}
	}

    public class Stage {
        public ChapterData[] arrayChapter;

        public ChapterData GetChapterDataByIndex(int chapter) {
            // Chapters are 1-based, so chapter 1 maps to arrayChapter[0]. Zero, negative numbers
            // and values above the length return null instead of throwing.
            if(chapter > arrayChapter.Length || chapter <= 0) {
                return null;
            }

            return arrayChapter[chapter - 1];
        }

        /// <summary>
        /// Returns null for an invalid chapter. For a valid chapter, the level lookup is left to
        /// ChapterData.GetLevelDataByIndex.
        /// </summary>
        public LevelData GetLevelData(int chapter, int level) {
            ChapterData chapterData = GetChapterDataByIndex(chapter);
            if(chapterData == null) {
                return null;
            }

            return chapterData.GetLevelDataByIndex(level);
        }

        /// <summary>
        /// Treats index as a 1-based position across all chapters in order, so index must be 1 or
        /// more. Example: with chapters of 10 and 12 levels, index 15 is greater than 10, so 10 is
        /// subtracted to give 5. Since 5 is at most 12, it returns arrayChapter[1].arrayLevel[4].
        /// An index past the total level count returns null.
        /// </summary>
        public LevelData GetLevelData(int index) {
            for(int i=0, max=arrayChapter.Length; i<max; i++) {
                if(index <= arrayChapter[i].arrayLevel.Length) {
                    return arrayChapter[i].arrayLevel[index - 1];
                }

                index -= arrayChapter[i].arrayLevel.Length;
            }

            return null;
        }

		/// <summary>
		/// Goes to TableDataManager's level table instead of the arrays here, and returns only the
		/// map part of the PvP level row.
		/// </summary>
		public TableMapData GetPvpMap(int index) {
			TableLevelData levelData = Singleton<TableDataManager>.Instance.level.GetPvpMapData (index);
			return levelData.mapData;
		}
    }

	public class Tutorial {
		/// <summary>
		/// actionCompleteTutorial is null until assigned, so check it before invoking.
		/// </summary>
		public TUTORIAL_TYPE tutorialType;
		public UnityAction actionCompleteTutorial;
	}
}

/*
 * Game-logic layer that fills and changes the shared state held in DataManager. The singleton owns
 * one nested controller per game area, and a controller's Init caches its DataManager section and
 * builds runtime objects by pairing TableDataManager rows with SaveDataManager records. After
 * Init, controllers change that state through Set and Add methods that invoke the data objects'
 * change events, and they reach one another through Singleton<ControlManager>.Instance; for
 * example, stage, shop, mission and in-game code all route coins into Common.AddCoin. A PVE or PVP
 * round starts in Ingame.SetNewPVEGame or SetNewPVPGame, which reset the shared DataManager.Ingame
 * and then call the in-game sub-controllers in a fixed order. The PVP controller exchanges
 * slash-separated text messages through GPGSManager to agree on a map and decide the winner.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the controllers as public fields, so other code reaches them as
/// Singleton&lt;ControlManager&gt;.Instance.field. The controllers have empty constructors and do
/// no work until Init runs.
/// </summary>
public class ControlManager : Singleton<ControlManager> {

    #region Variable

    public Block block = new Block();
    public Common common = new Common();
    public Constellation constellation = new Constellation();
    public DailyBonus dailyBonus = new DailyBonus();
    public Effect effect = new Effect();
    public Equipment equipment = new Equipment();
    public Guide guide = new Guide();
    public Ingame ingame = new Ingame();
    public IngamBall ingameBall = new IngamBall();
    public IngameBar ingameBar = new IngameBar();
    public IngamBlock ingameBlock = new IngamBlock();
    public IngameBoss ingameBoss = new IngameBoss();
    public IngameItem ingameItem = new IngameItem();
    public IngamMonster ingameMonster = new IngamMonster();
    public IngameMove ingameMove = new IngameMove();
    public IngamObject ingameObject = new IngamObject();
    public IngamePVP ingamePVP = new IngamePVP();
    public Item item = new Item();
    public Mission mission = new Mission();
    public MyInfo myInfo = new MyInfo();
    /// <summary>
    /// Inside this class, Object resolves to the nested ControlManager.Object controller defined
    /// below, not to System.Object or UnityEngine.Object, because the nested type shadows both
    /// names.
    /// </summary>
    public Object objectData = new Object();
    public Shop shop = new Shop();
    public Stage stage = new Stage();
    public Tutorial tutorial = new Tutorial();

    #endregion

    #region Method

    /// <summary>
    /// The call order carries dependencies. Item runs before Equipment because equipment rows look
    /// up drop items, and Stage runs before Equipment because CheckOpenEquipItem reads the last
    /// open level. Block runs before the in-game controllers that resolve block types. IngameObject
    /// runs before IngameMove, which reads the rescue list that IngameObject allocates.
    /// </summary>
    public void Init() {
        block.Init();
        common.Init();
        item.Init();
        objectData.Init();
        stage.Init();
        dailyBonus.Init();
        equipment.Init();
        mission.Init();
        myInfo.Init();
        shop.Init();
        constellation.Init();
        effect.Init();
        guide.Init();
        tutorial.Init();
        ingame.Init();
        ingameBall.Init();
        ingameMonster.Init();
        ingameObject.Init();
        ingameBlock.Init();
        ingameBoss.Init();
        ingameItem.Init();
        ingamePVP.Init();
        ingameMove.Init();
    }

    #endregion

    #region Block

    /// <summary>
    /// Builds the runtime block catalogue from table data alone. No save data is involved, because
    /// blocks carry no player progress.
    /// </summary>
    public class Block {
        DataManager.Block blockData;

        public Block() {
        }

        public void Init() {
            blockData = Singleton<DataManager>.Instance.block;

            LoadBlockData();
        }

        /// <summary>
        /// The three table arrays are read at the same position i, so row k of each describes the
        /// same block. The length of m_arrayBlockImage sets the catalogue size, so the info and
        /// explosion-effect arrays need at least that many rows.
        /// </summary>
        void LoadBlockData() {
            blockData.arrayBlockData = new BlockData[Singleton<TableDataManager>.Instance.block.m_arrayBlockImage.Length];

            for (int i = 0, iMax = Singleton<TableDataManager>.Instance.block.m_arrayBlockImage.Length; i < iMax; i++) {
                blockData.arrayBlockData[i] = new BlockData(Singleton<TableDataManager>.Instance.block.m_arrayBlockInfo[i], Singleton<TableDataManager>.Instance.block.m_arrayBlockImage[i], Singleton<TableDataManager>.Instance.block.m_arrayBlockExplosionEffect[i]);
            }
        }
    }

    #endregion

    #region Common

    /// <summary>
    /// Player-wide settings and currencies. Each setter writes DataManager.Common and raises the
    /// matching change event, and the toggles and the language are also persisted in PlayerPrefs so
    /// they survive a restart.
    /// </summary>
    public class Common {
        DataManager.Common commonData;
        /// <summary>
        /// Fixed cycle order used by NextLanguage. It is filled in LoadData, so NextLanguage needs
        /// Init to have run first.
        /// </summary>
        SystemLanguage[] arrayLanguage;

        public Common() {
        }

        public void Init() {
            commonData = Singleton<DataManager>.Instance.common;

            LoadData();
        }

        /// <summary>
        /// When no preference is stored, BGM, SFX and auto default to on and removed ads defaults
        /// to off. Because the Set methods write PlayerPrefs back, the first launch stores those
        /// defaults. Coin and UI coin both start from the saved coin amount, so the displayed count
        /// and the real count agree at load.
        /// </summary>
        void LoadData() {
            SetBGM(PlayerPrefs.GetInt(PlayerPrefsString.KEY_BGM, 1) == 1);
            SetSFX(PlayerPrefs.GetInt(PlayerPrefsString.KEY_SFX, 1) == 1);
            SetAutoOn(PlayerPrefs.GetInt(PlayerPrefsString.KEY_AUTO, 1) == 1);
            SetRemoveAds(PlayerPrefs.GetInt("KEY_REMOVEADS", 0) == 1);
            SetUICoin(Singleton<SaveDataManager>.Instance.common.m_commonData.coin);
            SetCoin(Singleton<SaveDataManager>.Instance.common.m_commonData.coin);
            SetMineral(Singleton<SaveDataManager>.Instance.common.m_commonData.mineral);
            // A stored language wins. Without one, GetDefaultLanguage supplies the device language
            // if it is supported, and English otherwise; the result is then stored by
            // SetLangueage.
            SetLangueage((SystemLanguage)PlayerPrefs.GetInt(PlayerPrefsString.KEY_GET_LANGUAGE, (int)GetDefaultLanguage()));
            arrayLanguage = new[] { SystemLanguage.Korean, SystemLanguage.English, SystemLanguage.Japanese,
                SystemLanguage.French, SystemLanguage.Russian, SystemLanguage.Portuguese, SystemLanguage.German,
                SystemLanguage.Spanish, SystemLanguage.Thai, SystemLanguage.Italian, SystemLanguage.Indonesian,
                SystemLanguage.Vietnamese,
                SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional};
            // refreshNewDay holds the midnight of the last day on which the daily refresh ran;
            // CheckNewDay measures elapsed time from it.
            commonData.refreshNewDay = Singleton<SaveDataManager>.Instance.common.m_commonData.refreshNewDay;
            // Google login changes reported by GPGSManager's eventLogin are pushed into
            // SetGoogleLogin from here on.
            GPGSManager.Instance.eventLogin += SetGoogleLogin;
        }

        /// <summary>
        /// Runs the daily reset once a full day has passed since the stored midnight. Example: a
        /// stored refresh at midnight of day D and a check at 00:05 on D+1 give about 1.003 days,
        /// so missions, the daily bonus and the visit statistic are refreshed, and the stored value
        /// moves to midnight of D+1. A check at 23:59 on day D gives about 0.999 days and does
        /// nothing.
        /// </summary>
        public void CheckNewDay() {
            if ((System.DateTime.Now - commonData.refreshNewDay).TotalDays >= 1) {
                // Truncating to today's midnight instead of storing Now keeps the next refresh
                // tied to the calendar day rather than to the time of this check. Example: a check
                // at 15:00 stores midnight, so the next refresh can happen as early as 00:00 the
                // following day.
                commonData.refreshNewDay = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
                Singleton<ControlManager>.Instance.mission.DayRefresh();
                Singleton<ControlManager>.Instance.dailyBonus.DayRefresh();
                Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.VISIT_GAME);
            }
        }

        #region UI Coin

        /// <summary>
        /// uiCoin is the displayed amount and is kept apart from coin. SetUICoin and AddUICoin
        /// change only the display and do not touch the real balance, so callers decide separately
        /// when the screen follows a balance change.
        /// </summary>
        public void SetUICoin(int coin) {
            commonData.uiCoin = coin;

            commonData.eventChangeUICoin.Invoke();
        }

        public void AddUICoin(int coin) {
            commonData.uiCoin += coin;

            commonData.eventChangeUICoin.Invoke();
        }

        #endregion

        #region Coin

        /// <summary>
        /// Replaces the real balance without recording statistics or analytics, unlike AddCoin. It
        /// is used at load with the saved amount.
        /// </summary>
        public void SetCoin(int coin) {
            commonData.coin = coin;

            commonData.eventChangeCoin.Invoke();
        }

        /// <summary>
        /// A positive amount is recorded as coins gained. Zero and negative amounts take the spent
        /// branch with the sign flipped, so AddCoin(-500) logs 500 used and then lowers coin by
        /// 500. The display counter is not changed here; callers that want the screen to follow
        /// also call AddUICoin.
        /// </summary>
        public void AddCoin(int coin) {
            if(coin > 0) {
                Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_COIN, coin);
                Singleton<AnalyticsManager>.Instance.GetCoin(coin);
            }
            else {
                Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.USE_COIN, -coin);
                Singleton<AnalyticsManager>.Instance.UseCoin(-coin);
            }
            commonData.coin += coin;

            commonData.eventChangeCoin.Invoke();
        }
        #endregion

        #region Mineral

        /// <summary>
        /// Replaces the mineral balance and notifies listeners; used at load with the saved amount.
        /// </summary>
        public void SetMineral(int mineral) {
            commonData.mineral = mineral;

            commonData.eventChangeMineral.Invoke();
        }

        /// <summary>
        /// Adds the signed delta with no statistics. Constellation.OpenStar passes negative amounts
        /// no larger than the current balance.
        /// </summary>
        public void AddMineral(int mineral) {
            commonData.mineral += mineral;

            commonData.eventChangeMineral.Invoke();
        }

        #endregion

        #region Language

        /// <summary>
        /// Moves to the language after the current one in arrayLanguage and wraps from the end back
        /// to the start. Example: ChineseTraditional, the last of the 14 entries, moves to Korean.
        /// </summary>
        public void NextLanguage() {
            for (int i = 0, iMax = arrayLanguage.Length; i < iMax; i++) {
                if (arrayLanguage[i] == commonData.language) {
                    int nextIndex = i + 1;
                    if (nextIndex < iMax) {
                        SetLangueage(arrayLanguage[nextIndex]);
                    }
                    else {
                        SetLangueage(arrayLanguage[0]);
                    }
                    return;
                }
            }
            // A language outside the cycle, such as Dutch saved by an earlier version, moves on to the first.
            SetLangueage(arrayLanguage[0]);
        }

        /// <summary>
        /// The translation data is switched before eventChangeLanguage fires, so listeners run
        /// after TranslateManager has been given the new language. The value is also stored as an
        /// int under the language key that LoadData reads.
        /// </summary>
        public void SetLangueage(SystemLanguage language) {
            commonData.language = language;
            Singleton<TranslateManager>.Instance.SetLanguageData(language);
            PlayerPrefs.SetInt(PlayerPrefsString.KEY_GET_LANGUAGE, (int)language);
            commonData.eventChangeLanguage.Invoke();
        }

        #endregion

        #region Sound

        /// <summary>
        /// The event fires before the value is saved, and listeners read commonData.SFXOn, which is
        /// already updated. The stored value is 1 for on and 0 for off, matching the == 1 test in
        /// LoadData.
        /// </summary>
        public void SetSFX(bool isOn) {
            commonData.SFXOn = isOn;
            commonData.eventChangeSFX.Invoke();
            PlayerPrefs.SetInt(PlayerPrefsString.KEY_SFX, commonData.SFXOn ? 1 : 0);
        }

        /// <summary>
        /// Same pattern as SetSFX for background music: update the field, notify, then persist 1 or
        /// 0.
        /// </summary>
        public void SetBGM(bool isOn) {
            commonData.BGMOn = isOn;
            commonData.eventChangeBGM.Invoke();
            PlayerPrefs.SetInt(PlayerPrefsString.KEY_BGM, commonData.BGMOn ? 1 : 0);
        }

        /// <summary>
        /// Same pattern for the auto setting; LoadData reads it back with a default of on.
        /// </summary>
        public void SetAutoOn(bool isOn) {
            commonData.AutoOn = isOn;
            commonData.eventChangeAuto.Invoke();
            PlayerPrefs.SetInt(PlayerPrefsString.KEY_AUTO, commonData.AutoOn ? 1 : 0);
        }
        #endregion
        #region Google Login

        /// <summary>
        /// Convert.ToInt32 turns true into 1 and false into 0 for the stored login flag.
        /// </summary>
        public void SetGoogleLogin(bool isLogin) {
            commonData.isGoogleLogin = isLogin;
            commonData.eventChangeGoogleLogin.Invoke();
            PlayerPrefs.SetInt(PlayerPrefsString.GOOGLE_LOGIN, System.Convert.ToInt32(isLogin));
        }

        /// <summary>
        /// Keeps the metadata of the selected Google Play Games saved game, so listeners of
        /// eventChangeGoogleSaveFile can read it from commonData.
        /// </summary>
        public void SetGoogleSaveFile(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata saveMetaData) {
            commonData.googleSaveMetaData = saveMetaData;
            commonData.eventChangeGoogleSaveFile.Invoke();
        }
        #endregion

        #region Ads

        /// <summary>
        /// Raises no event, unlike the other setters. The flag is stored under the literal key
        /// KEY_REMOVEADS, the same key LoadData reads.
        /// </summary>
        public void SetRemoveAds(bool isEnable) {
            commonData.isRemoveAds = isEnable;
            PlayerPrefs.SetInt("KEY_REMOVEADS", commonData.isRemoveAds ? 1 : 0);
        }

        #endregion

        #region Default

        /// <summary>
        /// Returns the device language when it is in the supported set listed here, and English
        /// otherwise. English itself falls to default and comes back as English, so the result is
        /// one of the 14 entries in arrayLanguage.
        /// </summary>
        SystemLanguage GetDefaultLanguage() {
            switch (Application.systemLanguage) {
                case SystemLanguage.Indonesian:
                case SystemLanguage.Italian:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Thai:
                case SystemLanguage.Vietnamese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.French:
                case SystemLanguage.German:
                    return Application.systemLanguage;
                default:
                    return SystemLanguage.English;
            }
        }
        #endregion
    }

    #endregion

    #region Constellation

    /// <summary>
    /// Tracks constellation progress. lastConstellationData is the constellation currently being
    /// filled with minerals star by star. Opening all of its stars awards coins and moves on to the
    /// next constellation.
    /// </summary>
    public class Constellation {
        DataManager.Constellation constellationData;

        public Constellation() {
        }

        public void Init() {
            constellationData = Singleton<DataManager>.Instance.constellation;

            LoadData();
            SetLastConstellation();
        }

        /// <summary>
        /// Table rows are matched to save records by the row's index field, not by position. The
        /// stars of each constellation come from the map named in its row.
        /// </summary>
        void LoadData() {
            constellationData.arrayConstellationData = new ConstellationData[Singleton<TableDataManager>.Instance.constellation.arrayConstellationData.Length];

            for (int i = 0, iMax = Singleton<TableDataManager>.Instance.constellation.arrayConstellationData.Length; i < iMax; i++) {
                var tableData = Singleton<TableDataManager>.Instance.constellation.arrayConstellationData[i];
                constellationData.arrayConstellationData[i] = new ConstellationData(tableData, Singleton<SaveDataManager>.Instance.constellation.GetConstellationDataByIndex(tableData.index));
                LoadStarData(constellationData.arrayConstellationData[i], tableData.map);
            }
        }

        /// <summary>
        /// Star save data is looked up by constellation index and star index together, so two
        /// constellations can use the same star numbers.
        /// </summary>
        void LoadStarData(ConstellationData constellationData, string mapName) {
            var tableStarDatas = Singleton<TableDataManager>.Instance.constellation.GetConstellationMapData(mapName);
            constellationData.arrayStarData = new ConstellationStarData[tableStarDatas.Length];

            for(int i = 0, iMax = constellationData.arrayStarData.Length; i<iMax;i++) {
                constellationData.arrayStarData[i] = new ConstellationStarData(tableStarDatas[i], Singleton<SaveDataManager>.Instance.constellation.GetConstellationStarDataByIndex(constellationData.index, tableStarDatas[i].index));
            }
        }

        /// <summary>
        /// Picks the first constellation not yet open. When all are open, the loop reaches the last
        /// element and picks it. Example: open, open, closed gives the third; open, open, open also
        /// gives the third. An empty table leaves the field as it was.
        /// </summary>
        void SetLastConstellation() {
            for(int i = 0, iMax = constellationData.arrayConstellationData.Length; i < iMax; i++) {
                if(constellationData.arrayConstellationData[i].saveData.isOpen == false) {
                    constellationData.lastConstellationData = constellationData.arrayConstellationData[i];
                    break;
                }
                else {
                    if (i == iMax - 1) {
                        constellationData.lastConstellationData = constellationData.arrayConstellationData[i];
                    }
                }
            }
        }

        /// <summary>
        /// Spends the player's minerals on the current constellation's stars in order. A large star
        /// costs 5 and any other size costs 3, minus what was already put in. Example: a large star
        /// holding 2 needs 3; with 4 minerals it opens and 1 is left, then the next small star,
        /// needing 3, takes that 1 and stays closed, which ends the loop. Saving happens after
        /// CheckOpenLastConstellation, so a switch to the next constellation is saved as well.
        /// </summary>
        public void OpenStar() {
            // An open constellation here means the final one is finished, because
            // CheckOpenLastConstellation otherwise moves past constellations it opens.
            if (constellationData.lastConstellationData.saveData.isOpen) {
                return;
            }

            for(int i = 0, iMax = constellationData.lastConstellationData.arrayStarData.Length;i<iMax;i++) {
                if (constellationData.lastConstellationData.arrayStarData[i].saveData.isOpen) {
                    continue;
                }
                int openCost = (constellationData.lastConstellationData.arrayStarData[i].size == STAR_SIZE_TYPE.LARGE) ? 5 : 3;
                int remainCost = openCost - constellationData.lastConstellationData.arrayStarData[i].saveData.mineral;

                // When the balance is above the amount still needed, the star is paid in full and
                // the loop continues with the next star.
                if (Singleton<DataManager>.Instance.common.mineral > remainCost) {
                    constellationData.lastConstellationData.arrayStarData[i].saveData.mineral += remainCost;
                    constellationData.lastConstellationData.arrayStarData[i].saveData.isOpen = true;
                    Singleton<ControlManager>.Instance.common.AddMineral(-remainCost);
                }
                else {
                    // Otherwise the whole balance goes into this star. The star opens only when
                    // the balance matched the amount still needed exactly, e.g. 3 minerals for a
                    // remaining cost of 3. The loop stops either way because the balance is now 0.
                    constellationData.lastConstellationData.arrayStarData[i].saveData.mineral += Singleton<DataManager>.Instance.common.mineral;
                    constellationData.lastConstellationData.arrayStarData[i].saveData.isOpen = (remainCost == Singleton<DataManager>.Instance.common.mineral);
                    Singleton<ControlManager>.Instance.common.AddMineral(-Singleton<DataManager>.Instance.common.mineral);
                    break;
                }
            }

            CheckOpenLastConstellation();
            Singleton<SaveDataManager>.Instance.constellation.SaveData();
        }

        /// <summary>
        /// Opens the constellation once all its stars are open. The finished one is kept in
        /// openConstellationData, and the next is looked up by index + 1. When there is no next,
        /// the ?? keeps the finished one as current, so later OpenStar calls return early. The
        /// reward goes to both the real and the displayed coin count.
        /// </summary>
        void CheckOpenLastConstellation() {
            if(constellationData.lastConstellationData.saveData.isOpen) {
                return;
            }

            bool isAllOpen = true;
            for(int i = 0, iMax = constellationData.lastConstellationData.arrayStarData.Length;i<iMax;i++) {
                if(constellationData.lastConstellationData.arrayStarData[i].saveData.isOpen == false) {
                    isAllOpen = false;
                    break;
                }
            }

            if (isAllOpen) {
                constellationData.openConstellationData = constellationData.lastConstellationData;
                constellationData.lastConstellationData.saveData.isOpen = true;
                constellationData.lastConstellationData = constellationData.GetDataByIndex(constellationData.lastConstellationData.index + 1) ?? constellationData.openConstellationData;
                Singleton<ControlManager>.Instance.common.AddCoin(constellationData.openConstellationData.reward);
                Singleton<ControlManager>.Instance.common.AddUICoin(constellationData.openConstellationData.reward);
            }
        }
    }

    #endregion

    #region DailyBonus

    /// <summary>
    /// Daily reward track. DayRefresh allows one claim per day, and each claim pays the first day
    /// not yet collected.
    /// </summary>
    public class DailyBonus {
        DataManager.DailyBonus dailyBonusData;

        public DailyBonus() {
        }

        public void Init() {
            dailyBonusData = Singleton<DataManager>.Instance.dailyBonus;

            LoadData();
        }

        /// <summary>
        /// Table rows are paired with save records through the row's index field; the save record
        /// carries the collected flag.
        /// </summary>
        void LoadData() {
            dailyBonusData.arrayDailyBonusData = new DailyBonusData[Singleton<TableDataManager>.Instance.dailyBonus.arrayDailyBonus.Length];
            for(int i = 0, iMax = Singleton<TableDataManager>.Instance.dailyBonus.arrayDailyBonus.Length; i < iMax; i++) {
                dailyBonusData.arrayDailyBonusData[i] = new DailyBonusData(Singleton<TableDataManager>.Instance.dailyBonus.arrayDailyBonus[i], Singleton<SaveDataManager>.Instance.dailyBonus.GetDailyBonusDataByIndex(Singleton<TableDataManager>.Instance.dailyBonus.arrayDailyBonus[i].index));
            }
        }

        /// <summary>
        /// Only enables the next claim. Which day is paid is decided at claim time by
        /// GetEnableRewardBonusData.
        /// </summary>
        public void DayRefresh() {
            dailyBonusData.isEnableReward = true;
        }

        /// <summary>
        /// The claim flag is cleared first. Then the day is chosen, marked as the current claim and
        /// as collected in save data, its coins are added, and the save is written. The displayed
        /// coin count is not changed here.
        /// </summary>
        public void GetRewardDailyBonus() {
            dailyBonusData.isEnableReward = false;
            DailyBonusData bonusData = GetEnableRewardBonusData();
            dailyBonusData.currentDailyBonusData = bonusData;
            bonusData.isGetCurrent = true;
            bonusData.saveData.isGet = true;
            Singleton<ControlManager>.Instance.common.AddCoin(bonusData.rewardCoin);
            Singleton<SaveDataManager>.Instance.dailyBonus.SaveData();
        }

        /// <summary>
        /// Returns the first uncollected day. When all days are collected, the whole track is reset
        /// and day one is returned, so a 7-day track paid seven times starts over on the eighth
        /// claim. With an empty table the reset branch reads index 0 of an empty array, which
        /// throws.
        /// </summary>
        DailyBonusData GetEnableRewardBonusData() {
            DailyBonusData bonusData = null;
            for(int i = 0, iMax = dailyBonusData.arrayDailyBonusData.Length;i<iMax;i++) {
                if(dailyBonusData.arrayDailyBonusData[i].saveData.isGet == false) {
                    bonusData = dailyBonusData.arrayDailyBonusData[i];
                    break;
                }
            }
            if(bonusData == null) {
                for(int i = 0, iMax = dailyBonusData.arrayDailyBonusData.Length;i<iMax;i++) {
                    dailyBonusData.arrayDailyBonusData[i].saveData.isGet = false;
                }
                bonusData = dailyBonusData.arrayDailyBonusData[0];
            }

            return bonusData;
        }
    }

    #endregion

    #region Effect

    /// <summary>
    /// Turns particle table rows into Unity Gradient objects, grouped by particle type and colour
    /// type, for the block break effects.
    /// </summary>
    public class Effect {
        DataManager.Effect effectData;

        public Effect() {
        }

        public void Init() {
            effectData = Singleton<DataManager>.Instance.effect;
            LoadData();
        }

        /// <summary>
        /// Each table row fills either the colour keys or the alpha keys of one gradient, chosen by
        /// num, which is 1-based: num 2 writes gradients[1]. Rows with the same type pair share one
        /// BlockParticleData, which is created the first time the pair is seen.
        /// </summary>
        void LoadData() {
            for(int i = 0, iMax = Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle.Length; i<iMax;i++) {
                var tableData = Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle[i];
                var particleData = GetOrCreateParticleData(tableData.particleType, tableData.colorType);
                if (tableData.valueType == BLOCK_PARTICLE_VALUE_TYPE.COLOR) {
                    Color color;
                    // The key array has count slots. Slots 0 to 3 are filled from the four value
                    // and location columns, and a location of -1 leaves its slot at the default
                    // key value.
                    GradientColorKey[] keys = new GradientColorKey[tableData.count];
                    if (tableData.locate1 != -1) {
                        // The table stores the colour without a leading #, which
                        // TryParseHtmlString needs, so it is prefixed here.
                        ColorUtility.TryParseHtmlString(string.Format("#{0}", tableData.value1), out color);
                        keys[0] = new GradientColorKey(color, tableData.locate1 / 100);
                    }
                    if (tableData.locate2 != -1) {
                        ColorUtility.TryParseHtmlString(string.Format("#{0}", tableData.value2), out color);
                        keys[1] = new GradientColorKey(color, tableData.locate2 / 100);
                    }
                    if (tableData.locate3 != -1) {
                        ColorUtility.TryParseHtmlString(string.Format("#{0}", tableData.value3), out color);
                        keys[2] = new GradientColorKey(color, tableData.locate3 / 100);
                    }
                    if (tableData.locate4 != -1) {
                        ColorUtility.TryParseHtmlString(string.Format("#{0}", tableData.value4), out color);
                        keys[3] = new GradientColorKey(color, tableData.locate4 / 100);
                    }

                    particleData.gradients[tableData.num - 1].colorKeys = keys;
                }
                else {
                    GradientAlphaKey[] keys = new GradientAlphaKey[tableData.count];
                    if (tableData.locate1 != -1) {
                        // Alpha values are stored on a 0 to 255 scale and divided by 255f to get
                        // Unity's 0 to 1 range. Example: 128 becomes about 0.502.
                        keys[0] = new GradientAlphaKey(int.Parse(tableData.value1) / 255f, tableData.locate1 / 100);
                    }
                    if (tableData.locate2 != -1) {
                        keys[1] = new GradientAlphaKey(int.Parse(tableData.value2) / 255f, tableData.locate2 / 100);
                    }
                    if (tableData.locate3 != -1) {
                        keys[2] = new GradientAlphaKey(int.Parse(tableData.value3) / 255f, tableData.locate3 / 100);
                    }
                    if (tableData.locate4 != -1) {
                        keys[3] = new GradientAlphaKey(int.Parse(tableData.value4) / 255f, tableData.locate4 / 100);
                    }
                    particleData.gradients[tableData.num - 1].alphaKeys = keys;
                }
            }
        }

        /// <summary>
        /// Linear search over the existing entries. A new entry gets as many empty gradients as
        /// GetParticleItemCount reports, so every num used in the table for that pair has a slot.
        /// </summary>
        BlockParticleData GetOrCreateParticleData(BLOCK_PARTICLE_TYPE type, BLOCK_PARTICLE_COLOR_TYPE colorType) {
            for(int i = 0, iMax = effectData.blockParticleDatas.Count;i<iMax;i++) {
                if(effectData.blockParticleDatas[i].particleType == type && effectData.blockParticleDatas[i].colorType == colorType) {
                    return effectData.blockParticleDatas[i];
                }
            }
            BlockParticleData particleData = new BlockParticleData();
            particleData.particleType = type;
            particleData.colorType = colorType;
            particleData.gradients = new Gradient[GetParticleItemCount(type, colorType)];
            for(int i = 0, iMax = particleData.gradients.Length;i<iMax;i++) {
                particleData.gradients[i] = new Gradient();
            }
            effectData.blockParticleDatas.Add(particleData);

            return particleData;
        }

        /// <summary>
        /// Returns the highest num among the rows for the pair, which equals the gradient count
        /// because num is 1-based. Example: rows with num 1, 3 and 2 give 3. A pair with no rows
        /// gives 0.
        /// </summary>
        int GetParticleItemCount(BLOCK_PARTICLE_TYPE type, BLOCK_PARTICLE_COLOR_TYPE colorType) {
            int count = 0;
            for (int i = 0, iMax = Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle.Length; i< iMax;i++) {
                if (Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle[i].particleType == type && Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle[i].colorType == colorType) {
                    count = Mathf.Max(count, Singleton<TableDataManager>.Instance.effect.m_arrayBlockParticle[i].num);
                }
            }
            return count;
        }
    }


    #endregion
    
    #region Equipment

    /// <summary>
    /// Consumable equipment items the player carries into a stage. Owned counts and experience live
    /// in save data. isApply marks items chosen for the next game, and isOpen marks items unlocked
    /// by stage progress.
    /// </summary>
    public class Equipment {
        DataManager.Equipment equipmentData;

        public Equipment() {
        }

        public void Init() {
            equipmentData = Singleton<DataManager>.Instance.equipment;

            LoadData();
        }

        /// <summary>
        /// Table and image rows line up by position, and save records are found by index.
        /// item_index is cast to ITEM_TYPE to find the matching drop item. CheckExp runs on each
        /// item, so saved experience of 5 or more turns into an item at load, and unlocks are
        /// checked once the whole array is built.
        /// </summary>
        void LoadData() {
            equipmentData.arrayEquipmentData = new EquipmentData[Singleton<TableDataManager>.Instance.equipment.arrayEquipment.Length];
            for(int i = 0, iMax = equipmentData.arrayEquipmentData.Length;i<iMax;i++) {
                equipmentData.arrayEquipmentData[i] = new EquipmentData(Singleton<TableDataManager>.Instance.equipment.arrayEquipment[i], Singleton<TableDataManager>.Instance.equipment.arrayEquipmentImage[i], Singleton<SaveDataManager>.Instance.equipment.GetEquipmentDataByIndex(Singleton<TableDataManager>.Instance.equipment.arrayEquipment[i].index)
                    , Singleton<DataManager>.Instance.item.GetDropItemByType((ITEM_TYPE)Singleton<TableDataManager>.Instance.equipment.arrayEquipment[i].item_index));
                CheckExp(equipmentData.arrayEquipmentData[i]);
            }

            CheckOpenEquipItem();
        }

        /// <summary>
        /// Toggles selection only for items the player owns. An item with count 0 still becomes the
        /// selected item, so its details can show, but it is not applied.
        /// </summary>
        public void SetSelectItem(EquipmentData selectItem) {
            if(selectItem.saveData.itemCount > 0) {
                if (selectItem.isApply) {
                    selectItem.isApply = false;
                }
                else {
                    selectItem.isApply = true;
                }
            }
            equipmentData.selectEquipmentData = selectItem;
            equipmentData.eventChangeEquipmentData.Invoke();
        }

        /// <summary>
        /// Consumes the applied life item, if any, and stops at the first LIFE_ADD entry whether or
        /// not it was applied. Its isApply is cleared, so a later UseSelectItem does not spend it a
        /// second time.
        /// </summary>
        public void UseSelectLifeItem() {
            for(int i = 0, iMax = equipmentData.arrayEquipmentData.Length;i<iMax;i++) {
                if(equipmentData.arrayEquipmentData[i].itemType == ITEM_TYPE.LIFE_ADD) {
                    if (equipmentData.arrayEquipmentData[i].isApply) {
                        AddMissionCount(equipmentData.arrayEquipmentData[i]);
                        equipmentData.arrayEquipmentData[i].isApply = false;
                        equipmentData.arrayEquipmentData[i].saveData.itemCount--;
                        Singleton<AnalyticsManager>.Instance.UseItem(equipmentData.arrayEquipmentData[i].itemType);
                        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.USE_ITEM);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Spends one of each applied item. For each one it records the mission, analytics and
        /// statistics, and clears isApply so the item is not spent again.
        /// </summary>
        public void UseSelectItem() {
            for(int i = 0, iMax = equipmentData.arrayEquipmentData.Length; i < iMax; i++) {
                if(equipmentData.arrayEquipmentData[i].isApply) {
                    AddMissionCount(equipmentData.arrayEquipmentData[i]);
                    equipmentData.arrayEquipmentData[i].isApply = false;
                    equipmentData.arrayEquipmentData[i].saveData.itemCount--;
                    Singleton<AnalyticsManager>.Instance.UseItem(equipmentData.arrayEquipmentData[i].itemType);
                    Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.USE_ITEM);
                }
            }
        }

        /// <summary>
        /// The price is taken from both the real and the displayed coin counts, and one item is
        /// added to the saved count.
        /// </summary>
        public void BuyEquipmentItem(EquipmentData equipData) {
            Singleton<ControlManager>.Instance.common.AddCoin(-equipData.price);
            Singleton<ControlManager>.Instance.common.AddUICoin(-equipData.price);
            equipData.saveData.itemCount++;
            Singleton<AnalyticsManager>.Instance.BuyItem(equipData.itemType);
            equipmentData.eventChangeEquipmentData.Invoke();
        }

        /// <summary>
        /// Grants one item after an ad, with no coin cost.
        /// </summary>
        public void ShowADEquipmentItem(EquipmentData equipData) {
            equipData.saveData.itemCount++;
            Singleton<AnalyticsManager>.Instance.ShowADItem(equipData.itemType);
            equipmentData.eventChangeEquipmentData.Invoke();
        }

        /// <summary>
        /// An item is open when its unlock chapter is earlier than the chapter of the last open
        /// level, or the same chapter with an unlock level at or below that level. Example: with
        /// 2-3 as the last open level, items for 1-9 and 2-3 are open and an item for 2-4 is
        /// closed. Stage.ClearLevel calls this after each clear.
        /// </summary>
        public void CheckOpenEquipItem() {
            LevelData lastLevelData = Singleton<ControlManager>.Instance.stage.GetLastOpenLevelData();
            for(int i = 0, iMax = equipmentData.arrayEquipmentData.Length;i<iMax;i++) {
                if (equipmentData.arrayEquipmentData[i].openChapter < lastLevelData.chapter) {
                    equipmentData.arrayEquipmentData[i].isOpen = true;
                }
                else if (equipmentData.arrayEquipmentData[i].openChapter == lastLevelData.chapter && equipmentData.arrayEquipmentData[i].openLevel <= lastLevelData.level) {
                    equipmentData.arrayEquipmentData[i].isOpen = true;
                }
                else {
                    equipmentData.arrayEquipmentData[i].isOpen = false;
                }
            }
        }

        /// <summary>
        /// A timed bar-enlarge drop counts toward the BAR_SIZE_UP_NOTIME equipment, so picking up
        /// the in-game item feeds experience to the permanent version. Only the first equipment
        /// with the matching type gains the point.
        /// </summary>
        public void AddExp(GameDropItemData itemData) {
            ITEM_TYPE type = itemData.type == ITEM_TYPE.BAR_SIZE_UP ? ITEM_TYPE.BAR_SIZE_UP_NOTIME : itemData.type;
            for(int i = 0, iMax = equipmentData.arrayEquipmentData.Length;i<iMax;i++) {
                if (equipmentData.arrayEquipmentData[i].itemType == type) {
                    equipmentData.arrayEquipmentData[i].saveData.exp++;
                    CheckExp(equipmentData.arrayEquipmentData[i]);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Maps equipment index 1 to 5 to their mission counters; any other index adds nothing.
        /// </summary>
        void AddMissionCount(EquipmentData useEquipData) {
            if(useEquipData.index == 1) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_ITEM_LIFE);
            } else if (useEquipData.index == 2) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_ITEM_BAR_ENLARGE);
            } else if (useEquipData.index == 3) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_ITEM_3BALL);
            } else if (useEquipData.index == 4) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_ITEM_POWERBALL);
            } else if (useEquipData.index == 5) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_ITEM_LIGHTNING);
            }
        }

        /// <summary>
        /// Five experience points become one item. One conversion happens per call, so a saved exp
        /// of 12 becomes 7 with one item added at load. AddExp adds one point per call, so during
        /// play the threshold is met exactly.
        /// </summary>
        void CheckExp(EquipmentData equipData) {
            if(equipData.saveData.exp >= 5) {
                equipData.saveData.exp -= 5;
                equipData.saveData.itemCount++;
            }
        }
    }

    #endregion

    #region Guide

    /// <summary>
    /// Guide page data and its one-time coin reward.
    /// </summary>
    public class Guide {
        DataManager.Guide guideData;

        public Guide() {

        }

        /// <summary>
        /// Array assignment shares the table's guide array by reference; it is not copied.
        /// </summary>
        public void Init() {
            guideData = Singleton<DataManager>.Instance.guide;
            guideData.tableGuideDatas = Singleton<TableDataManager>.Instance.guide.m_arrayGuidedatas;
        }

        /// <summary>
        /// Gives 700 coins once and writes the PlayerPrefs flag for the guide reward. Only the real
        /// coin balance changes; the displayed count is not changed here.
        /// </summary>
        public void RewardGuideBonus() {
            if (guideData.IsGetReward) {
                return;
            }

            Singleton<ControlManager>.Instance.common.AddCoin(700);
            PlayerPrefs.SetInt(PlayerPrefsString.KEY_GET_GUIDE_REWARD, 1);
            guideData.eventChangeReward.Invoke();
        }
    }

    #endregion

    #region Ingame

    /// <summary>
    /// Per-round state of a PVE or PVP game held in DataManager.Ingame: counters with change events
    /// for the HUD, the tile grid, mission objects, and the end-of-game rules.
    /// </summary>
    public class Ingame {
        DataManager.Ingame ingameData;

        public Ingame() {
        }

        /// <summary>
        /// The grid is indexed [x, y], with the horizontal maximum as the first dimension. The
        /// lists are allocated once here and cleared between rounds instead of being recreated.
        /// </summary>
        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
            ingameData.arrayTileData = new BaseTileData[BaseData.mapBlockHorizontallMaxCount, BaseData.mapBlockVerticalMaxCount];
            ingameData.listCoinData = new List<GameCoinData>();
            ingameData.listBallData = new List<GameBallData>();
            ingameData.listEffect = new List<IEffect>();
        }

        /// <summary>
        /// Puts the round counters back to their start values: 3 stars, 2 lives and zero for the
        /// counts. missionData1 and missionData2 become null, so SetMission must run before
        /// anything calls CheckEndGame, EndGame or IsMissionEnable.
        /// </summary>
        void ResetData() {
            SetPlayTime(0f);
            SetMineral(0);
            SetCoin(0);
            SetScore(0);
            SetClearStar(3);
            SetLife(2);
            SetUILife(2);
            SetBreakBlock(0);
            SetMaxBreakBlock(0);
            SetMeteor(0);
            SetUIMeteor(0);
            SetBreakMonster(0);
            SetUIRescue(0);
            SetRescuePerson(0);
            SetMaxRescuePerson(0);
            SetRevivalCoin(0);
            SetRevivalAD(0);
            SetGameResult(GAME_RESULT.NONE);
            ingameData.missionData1 = null;
            ingameData.missionData2 = null;
            for (int y = 0; y < BaseData.mapBlockVerticalMaxCount; y++) {
                for(int x = 0; x < BaseData.mapBlockHorizontallMaxCount; x++) {
                    ingameData.arrayTileData[x, y] = null;
                }
            }
            ingameData.listBallData.Clear();
            ingameData.listEffect.Clear();
        }

        #region State

        /// <summary>
        /// Order matters here. ResetData zeroes maxBreakBlock before IngamBlock counts mission
        /// blocks into it. Missions are set before IngamBlock.CheckCoinMap reads their types.
        /// IngameMove runs last because it measures move ranges against the grid and lists the
        /// block and object steps just filled.
        /// </summary>
        public void SetNewPVEGame() {
            ResetData();

            LevelData levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
            SetBaseData(levelData.GetMapData);
            SetMissionData(levelData);
            Singleton<ControlManager>.Instance.ingameBlock.SetPveGame(levelData);
            Singleton<ControlManager>.Instance.ingameMonster.SetNewGame(levelData.GetMapData);
            Singleton<ControlManager>.Instance.ingameObject.SetNewGame(levelData.GetMapData);
            Singleton<ControlManager>.Instance.ingameBoss.SetNewGame(levelData.GetMapData);
            Singleton<ControlManager>.Instance.ingameItem.SetNewGame();
            Singleton<ControlManager>.Instance.ingameMove.SetNewGame();
        }

        /// <summary>
        /// Same sequence for PVP, using the map chosen through IngamePVP.mapIndex. The single
        /// mission is brick breaking with target 0, mission 2 is the none mission, and the map
        /// width is the fixed PVP width rather than a table value.
        /// </summary>
        public void SetNewPVPGame() {
            ResetData();

            TableMapData pvpMapData = Singleton<DataManager>.Instance.stage.GetPvpMap(Singleton<DataManager>.Instance.ingamePVP.mapIndex);
            Singleton<ControlManager>.Instance.ingamePVP.SetMinimap(pvpMapData);
            SetMapWidth(BaseData.mapPVPBlockCountX);
            SetMission(1, LEVEL_MISSION_TYPE.BRICK_BREAK, 0);
            SetMission(2, LEVEL_MISSION_TYPE.NONE, 0);
            Singleton<ControlManager>.Instance.ingameBlock.SetPvpGame(pvpMapData);
            Singleton<ControlManager>.Instance.ingameMonster.SetNewGame(pvpMapData);
            Singleton<ControlManager>.Instance.ingameObject.SetNewGame(pvpMapData);
            Singleton<ControlManager>.Instance.ingameBoss.SetNewGame(pvpMapData);
            Singleton<ControlManager>.Instance.ingameItem.SetNewGame();
            Singleton<ControlManager>.Instance.ingameMove.SetNewGame();
        }

        void SetMinimap() {

        }
        #endregion

        #region BaseData

        void SetBaseData(TableMapData mapData) {
            SetMapWidth(mapData.width);
        }

        void SetMissionData(LevelData levelData) {
            SetMission(1, levelData.mission1, levelData.missionTarget1);
            SetMission(2, levelData.mission2, levelData.missionTarget2);
        }

        /// <summary>
        /// A target count is stored only for meteor and monster missions, where it becomes the cap
        /// used by AddMeteor and AddBreakMonster. A brick break target is not stored here, because
        /// IngamBlock derives maxBreakBlock from the map. An index other than 1 or 2 stores
        /// nothing.
        /// </summary>
        void SetMission(int missionIndex, LEVEL_MISSION_TYPE type, int targetCount) {
            var missionData = GetMissionData(type);
            if(type == LEVEL_MISSION_TYPE.METEOR) {
                ingameData.maxMeteor = targetCount;
            }
            else if(type == LEVEL_MISSION_TYPE.MONSTER) {
                ingameData.maxMonster = targetCount;
            }
            if (missionIndex == 1) {
                ingameData.missionData1 = missionData;
            }
            else if(missionIndex == 2) {
                ingameData.missionData2 = missionData;
            }
        }

        /// <summary>
        /// Factory from mission type to mission object. Unknown types, NONE included, get the none
        /// mission. Each object receives its type and the shared ingame data.
        /// </summary>
        ILevelMissionData GetMissionData(LEVEL_MISSION_TYPE type) {
            ILevelMissionData mission;
            switch (type) {
                case LEVEL_MISSION_TYPE.BRICK_BREAK:
                    mission = new GameMissionBreakBlockData();
                    break;
                case LEVEL_MISSION_TYPE.PASSWORD:
                    mission = new GameMissionPasswordData();
                    break;
                case LEVEL_MISSION_TYPE.METEOR:
                    mission = new GameMissionMithrilData();
                    break;
                case LEVEL_MISSION_TYPE.COIN_BONUS:
                    mission = new GameMissionCoinData();
                    break;
                case LEVEL_MISSION_TYPE.MONSTER:
                    mission = new GameMissionMonsterData();
                    break;
                case LEVEL_MISSION_TYPE.BOSS:
                    mission = new GameMissionBossData();
                    break;
                case LEVEL_MISSION_TYPE.RESCUE:
                    mission = new GameMissionRescueData();
                    break;
                default:
                    mission = new GameMissionNoneData();
                    break;
            }
            mission.SetData(type, ingameData);

            return mission;
        }

        #endregion

        #region Block, Object

        /// <summary>
        /// The block's percentages are stacked on one roll of 0 to 99. Example: coinDrop_1 10,
        /// coinDrop_5 5, coinDrop_10 2 and itemDrop 3 give a 1-coin for 0-9, a 5-coin for 10-14, a
        /// 10-coin for 15-16, an item for 17-19, and nothing for 20-99. A mineral block drops a
        /// mineral whatever the roll.
        /// </summary>
        public DROP_ITEM_TYPE GetDropItem(BaseBlockData blockData) {
            int random = Random.Range(0, 100);
            if (blockData.isMineralBlock) {
                return DROP_ITEM_TYPE.MINERAL;
            }
            if (random < blockData.coinDrop_1) {
                return DROP_ITEM_TYPE.COIN_01;
            }
            else if(random < blockData.coinDrop_1 + blockData.coinDrop_5) {
                return DROP_ITEM_TYPE.COIN_05;
            }
            else if(random < blockData.coinDrop_1 + blockData.coinDrop_5 + blockData.coinDrop_10) {
                return DROP_ITEM_TYPE.COIN_10;
            }
            else if(random < blockData.coinDrop_1 + blockData.coinDrop_5 + blockData.coinDrop_10 + blockData.itemDrop) {
                return DROP_ITEM_TYPE.ITEM;
            }

            return DROP_ITEM_TYPE.NONE;
        }

        /// <summary>
        /// Collects the orthogonal neighbours whose tile type is BLOCK_STOP, visiting them in the
        /// order left, up, right, down. Returns null rather than an empty list when none qualify,
        /// so callers have to check for null.
        /// </summary>
        public List<BaseTileData> GetBoomTileData(BaseTileData tileData) {
            List<BaseTileData> existTileDatas = null;
            for(int i = -1; i <= 1; i += 2) {
                BaseTileData boomTileData = GetTileData(tileData.x + i, tileData.y);
                if(boomTileData != null && boomTileData.tileType == TILE_TYPE.BLOCK_STOP) {
                    if(existTileDatas == null) {
                        existTileDatas = new List<BaseTileData>();
                    }
                    existTileDatas.Add(boomTileData);
                }
                boomTileData = GetTileData(tileData.x, tileData.y + i);
                if (boomTileData != null && boomTileData.tileType == TILE_TYPE.BLOCK_STOP) {
                    if (existTileDatas == null) {
                        existTileDatas = new List<BaseTileData>();
                    }
                    existTileDatas.Add(boomTileData);
                }
            }

            return existTileDatas;
        }

        /// <summary>
        /// The horizontal bound is the current map width, not the grid's allocated width, so
        /// columns beyond a narrow map read as null, the same as an empty cell.
        /// </summary>
        BaseTileData GetTileData(int x, int y) {
            if(x < 0 || x >= ingameData.mapWidth || y < 0 || y >= BaseData.mapBlockVerticalMaxCount) {
                return null;
            }
            return ingameData.arrayTileData[x, y];
        }
        void RemoveTile(int x, int y) {
            ingameData.arrayTileData[x, y] = null;
        }

        public void AddEffect(IEffect effect) {
            ingameData.listEffect.Add(effect);
        }

        public void RemoveEffect(IEffect effect) {
            ingameData.listEffect.Remove(effect);
        }
        #endregion

        #region Revival, End

        /// <summary>
        /// Costs 500 coins from both counters and gives one logic life and one displayed life.
        /// AddUILife ignores the gain when two lives are already shown.
        /// </summary>
        public void RevivalGameByCoin() {
            Singleton<AnalyticsManager>.Instance.RevivalType(AnalyticsManager.REVIVAL_TYPE.COIN);
            Singleton<AnalyticsManager>.Instance.RevivalStage(CommonData.m_selectChapter, CommonData.m_selectLevel);
            AddRevivalCoin(1);
            Singleton<ControlManager>.Instance.common.AddCoin(-500);
            Singleton<ControlManager>.Instance.common.AddUICoin(-500);
            AddLife(1);
            AddUILife(1);
        }

        /// <summary>
        /// Same revival without a coin cost; the ad revival counter is raised instead of the coin
        /// one.
        /// </summary>
        public void RevivalGameByAD() {
            Singleton<AnalyticsManager>.Instance.RevivalType(AnalyticsManager.REVIVAL_TYPE.ADVERTISE);
            Singleton<AnalyticsManager>.Instance.RevivalStage(CommonData.m_selectChapter, CommonData.m_selectLevel);
            AddRevivalAD(1);
            AddLife(1);
            AddUILife(1);
        }

        /// <summary>
        /// On a coin bonus map, the round ends as a clear once playTime passes coinMapMaxTime, with
        /// no bonus. Otherwise both missions must be clear while the PVE state is PLAY. A coin map
        /// cleared with 3 stars adds half of the round's coins again, rounded down: 75 coins
        /// collected gives 37 more.
        /// </summary>
        public void CheckEndGame() {
            if (ingameData.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || ingameData.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS) {
                if (ingameData.playTime > BaseData.coinMapMaxTime) {
                    CommonData.SetChangePveState(PVE_GAME_STATE.CLEAR);
                    return;
                }
            }
            if (ingameData.missionData1.IsClear() && ingameData.missionData2.IsClear() && CommonData.m_pveState == PVE_GAME_STATE.PLAY) {
                if(ingameData.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || ingameData.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS) {
                    if(ingameData.clearStar == 3) {
                        int coin = ingameData.coin / 2;
                        Singleton<ControlManager>.Instance.common.AddCoin(coin);
                    }
                }
                CommonData.SetChangePveState(PVE_GAME_STATE.CLEAR);
            }
        }

        /// <summary>
        /// Variant used before a restart. It requires neither the PLAY state nor 3 stars for the
        /// coin bonus, and it returns true whenever it set the state to CLEAR.
        /// </summary>
        public bool CheckEndGameBeforeRestart() {
            if(ingameData.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || ingameData.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS) {
                if (ingameData.playTime > BaseData.coinMapMaxTime) {
                    CommonData.SetChangePveState(PVE_GAME_STATE.CLEAR);
                    return true;
                }
            }

            if (ingameData.missionData1.IsClear() && ingameData.missionData2.IsClear()) {
                if (ingameData.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || ingameData.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS) {
                    int coin = ingameData.coin / 2;
                    Singleton<ControlManager>.Instance.common.AddCoin(coin);
                }
                CommonData.SetChangePveState(PVE_GAME_STATE.CLEAR);
                return true;
            }
            return false;
        }

        /// <summary>
        /// PVP has one mission, and clearing it moves the PVP state to CLEAR, but only while the
        /// state is still PLAY.
        /// </summary>
        public void CheckPVPClearMission() {
            if(ingameData.missionData1.IsClear() && CommonData.m_pvpState == PVP_GAME_STATE.PLAY) {
                CommonData.SetChangePvpState(PVP_GAME_STATE.CLEAR);
            }
        }

        #endregion

        #region BasePosition

        public void SetMapWidth(float width) {
            ingameData.mapWidth = width;
        }

        public void SetPlayTime(float time) {
            ingameData.playTime = time;
            ingameData.eventChangePlayTime.Invoke();
        }

        public void AddPlayTime(float deltaTime) {
            ingameData.playTime += deltaTime;
            ingameData.eventChangePlayTime.Invoke();
        }

        public void SetNoTouchTime(float time) {
            ingameData.noTouchTime = time;
        }

        public void AddNoTouchTime(float deltaTime) {
            ingameData.noTouchTime += deltaTime;
        }

        public void SetMineral(int mineral) {
            ingameData.mineral = mineral;
            ingameData.eventChangeMineral.Invoke();
        }

        public void AddMineral(int mineralDelta) {
            ingameData.mineral += mineralDelta;
            ingameData.eventChangeMineral.Invoke();
        }

        public void SetCoin(int coin) {
            ingameData.coin = coin;
            ingameData.eventChangeCoin.Invoke();
        }
        /// <summary>
        /// Adds to the round count and the real balance but not to the displayed coin count.
        /// AddCoin below also moves the display.
        /// </summary>
        public void AddOriginCoin(int coin) {
            ingameData.coin += coin;
            Singleton<ControlManager>.Instance.common.AddCoin(coin);
            ingameData.eventChangeCoin.Invoke();
        }
        public void AddCoin(int coin) {
            ingameData.coin += coin;
            Singleton<ControlManager>.Instance.common.AddCoin(coin);
            Singleton<ControlManager>.Instance.common.AddUICoin(coin);
            ingameData.eventChangeCoin.Invoke();
        }

        public void SetScore(int score) {
            ingameData.score = score;
            ingameData.eventChangeScore.Invoke();
        }

        public void AddScore(int scoreDelta) {
            ingameData.score += scoreDelta;
            ingameData.eventChangeScore.Invoke();
        }

        public void SetClearStar(int star) {
            ingameData.clearStar = star;
        }

        /// <summary>
        /// AddClearStar does not take stars below 1. Example: 3 with a delta of -5 ends at 1.
        /// </summary>
        public void AddClearStar(int starDelta) {
            ingameData.clearStar += starDelta;
            ingameData.clearStar = Mathf.Max(1, ingameData.clearStar);
        }

        public void SetLife(int life) {
            ingameData.life = life;
            ingameData.eventChangeLife.Invoke();
        }

        /// <summary>
        /// uilife is the displayed life count. It is kept apart from life and changed through its
        /// own setters and event.
        /// </summary>
        public void SetUILife(int life) {
            ingameData.uilife = life;
            ingameData.eventChangeUILife.Invoke();
        }

        public void AddLife(int lifeDelta) {
            ingameData.life += lifeDelta;
            ingameData.eventChangeLife.Invoke();
        }

        /// <summary>
        /// Gains are ignored when 2 or more lives are shown, while losses apply unconditionally.
        /// </summary>
        public void AddUILife(int lifeDelta) {
            if(lifeDelta > 0 && ingameData.uilife >= 2) {
                return;
            }
            ingameData.uilife += lifeDelta;
            ingameData.eventChangeUILife.Invoke();
        }

        public void SetBreakBlock(int block) {
            ingameData.breakBlock = block;
            ingameData.eventChangeBreakBlockCount.Invoke();
        }

        public void AddBreakBlock(int blockDelta) {
            ingameData.breakBlock += blockDelta;
            ingameData.eventChangeBreakBlockCount.Invoke();
        }

        public void SetMaxBreakBlock(int maxBlock) {
            ingameData.maxBreakBlock = maxBlock;
        }

        public void SetMeteor(int meteor) {
            ingameData.meteor = meteor;
            ingameData.eventChangeMeteor.Invoke();
        }

        /// <summary>
        /// Does nothing once the cap is reached, and clamps at maxMeteor otherwise. Example: with a
        /// max of 5 and 4 collected, adding 3 gives 5 and fires the event; a further add returns
        /// early with no event.
        /// </summary>
        public void AddMeteor(int meteorDelta) {
            if (ingameData.meteor >= ingameData.maxMeteor) {
                return;
            }
            ingameData.meteor += meteorDelta;
            ingameData.meteor = Mathf.Min(ingameData.meteor, ingameData.maxMeteor);
            ingameData.eventChangeMeteor.Invoke();
        }

        public void SetUIMeteor(int meteor) {
            ingameData.uimeteor = meteor;
            ingameData.eventChangeUIMeteor.Invoke();
        }

        /// <summary>
        /// The displayed meteor count follows the same cap and clamping as the logic count, with
        /// its own event.
        /// </summary>
        public void AddUIMeteor(int meteorDelta) {
            if (ingameData.uimeteor >= ingameData.maxMeteor) {
                return;
            }
            ingameData.uimeteor += meteorDelta;
            ingameData.uimeteor = Mathf.Min(ingameData.uimeteor, ingameData.maxMeteor);
            ingameData.eventChangeUIMeteor.Invoke();
        }

        public void SetMaxMeteor(int maxMeteor) {
            ingameData.maxMeteor = maxMeteor;
        }

        public void SetBreakMonster(int monster) {
            ingameData.breakMonster = monster;
            ingameData.eventChangeMonster.Invoke();
        }

        /// <summary>
        /// Same cap rule for monsters, using the maxMonster target stored by SetMission.
        /// </summary>
        public void AddBreakMonster(int monsterDelta) {
            if (ingameData.breakMonster >= ingameData.maxMonster) {
                return;
            }
            ingameData.breakMonster += monsterDelta;
            ingameData.breakMonster = Mathf.Min(ingameData.breakMonster, ingameData.maxMonster);
            ingameData.eventChangeMonster.Invoke();
        }

        public void SetMaxMonster(int monster) {
            ingameData.maxMonster = monster;
        }

        public void SetUIRescue(int count) {
            ingameData.uirescuePerson = count;
            ingameData.eventChangeUIRescueCount.Invoke();
        }

        public void AddUIRescue(int count) {
            ingameData.uirescuePerson += count;
            ingameData.eventChangeUIRescueCount.Invoke();
        }

        public void SetRescuePerson(int count) {
            ingameData.rescuePerson = count;
        }

        public void AddRescuePerson(int count) {
            ingameData.rescuePerson += count;
        }

        public void SetMaxRescuePerson(int count) {
            ingameData.maxRescuePerson = count;
        }

        void SetRevivalCoin(int count) {
            ingameData.revivalCoinCount = count;
        }

        void AddRevivalCoin(int count) {
            ingameData.revivalCoinCount += count;
        }

        void SetRevivalAD(int count) {
            ingameData.revivalAdCount = count;
        }

        void AddRevivalAD(int count) {
            ingameData.revivalAdCount += count;
        }

        void SetGameResult(GAME_RESULT result) {
            ingameData.result = result;
        }

        /// <summary>
        /// Sets the final result. Both missions clear gives CLEAR. Otherwise, on a coin bonus map,
        /// running past coinMapMaxTime also gives CLEAR, and stopping earlier gives CLEAR_COIN. Any
        /// other case is FAIL.
        /// </summary>
        public void EndGame() {
            if(ingameData.missionData1.IsClear() && ingameData.missionData2.IsClear()) {
                ingameData.result = GAME_RESULT.CLEAR;
            }
            else if(IsMissionEnable(LEVEL_MISSION_TYPE.COIN_BONUS)) {
                ingameData.result = (ingameData.playTime > BaseData.coinMapMaxTime) ? GAME_RESULT.CLEAR : GAME_RESULT.CLEAR_COIN;
            }
            else {
                ingameData.result = GAME_RESULT.FAIL;
            }
        }

        /// <summary>
        /// Needs both mission objects, which SetMission sets when a round starts.
        /// </summary>
        public bool IsMissionEnable(LEVEL_MISSION_TYPE type) {
            return ingameData.missionData1.type == type || ingameData.missionData2.type == type;
        }
        #endregion
    }

    #endregion

    #region IngamBall

    /// <summary>
    /// Registry of live balls. Removing the last ball during play puts the round into the dead
    /// state.
    /// </summary>
    public class IngamBall {
        DataManager.Ingame ingameData;

        public IngamBall() {
        }

        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
        }

        /// <summary>
        /// New balls start at the default speed and stay tracked until RemoveBallData.
        /// </summary>
        public GameBallData GetNewBallData() {
            GameBallData ballData = new GameBallData();
            ballData.speed = BaseData.ballSpeedDefault;
            ingameData.listBallData.Add(ballData);
            return ballData;
        }

        /// <summary>
        /// Removes index 0 until the list is empty, because RemoveBallData shrinks the list on each
        /// call. If the game is still in PLAY, the last removal switches to DEAD just as losing the
        /// last ball does.
        /// </summary>
        public void RemoveAllBallData() {
            while (ingameData.listBallData.Count > 0) {
                RemoveBallData(ingameData.listBallData[0]);
            }
        }

        /// <summary>
        /// A ball that is not tracked is ignored, so a ball removed twice is released and pooled
        /// only once. The ball object is released and pushed back to PoolingManager before it
        /// leaves the list.
        /// </summary>
        public void RemoveBallData(GameBallData ballData) {
            if (ingameData.listBallData.Contains(ballData) == false) {
                return;
            }
            ballData.ballItem.Release();
            MonoSingleton<PoolingManager>.Instance.PushItem(ballData.ballItem);

            ingameData.listBallData.Remove(ballData);
            // The dead state is set only while the current mode is still in PLAY, so removing
            // balls in another state leaves that state alone.
            if(ingameData.listBallData.Count == 0) {
                if ((Singleton<DataManager>.Instance.ingame.isPVP == false && CommonData.m_pveState == PVE_GAME_STATE.PLAY) ||
                   (Singleton<DataManager>.Instance.ingame.isPVP == true && CommonData.m_pvpState == PVP_GAME_STATE.PLAY)) {
                    if (ingameData.isPVP) {
                        CommonData.SetChangePvpState(PVP_GAME_STATE.DEAD);
                    }
                    else {
                        CommonData.SetChangePveState(PVE_GAME_STATE.DEAD);
                    }
                }
            }
        }
    }

    #endregion

    #region IngamBar

    /// <summary>
    /// Timers for items applied to the player bar. DecreaseApplyItemTime ticks them, and the action
    /// callbacks on DataManager.IngameBar report shots, additions and removals.
    /// </summary>
    public class IngameBar {
        public DataManager.IngameBar ingameBarData;

        public IngameBar() {
        }

        public void Init() {
            ingameBarData = Singleton<DataManager>.Instance.ingameBar;
        }

        void ResetData() {
            ingameBarData.m_listApplyItem.Clear();
            ingameBarData.m_listSizeUpDownItem.Clear();
        }

        public void SetNewGame() {
            ResetData();
        }

        #region PlayerBar
        /// <summary>
        /// Both loops walk backward, so removing an expired entry does not skip the one after it.
        /// Bar size entries of type BAR_SIZE_UP_NOTIME do not tick and stay until removed
        /// elsewhere.
        /// </summary>
        public void DecreaseApplyItemTime(float deltaTime) {
            for(int i = ingameBarData.m_listApplyItem.Count - 1;i >= 0;i--) {
                // The gun check runs before this call's time is added, so a shot uses the time
                // accumulated up to the previous call.
                CheckShothGun(ingameBarData.m_listApplyItem[i]);
                ingameBarData.m_listApplyItem[i].time -= deltaTime;
                ingameBarData.m_listApplyItem[i].passTime += deltaTime;
                if (ingameBarData.m_listApplyItem[i].time < 0) {
                    RemoveApplyItem(ingameBarData.m_listApplyItem[i]);
                }
            }
            for (int i = ingameBarData.m_listSizeUpDownItem.Count - 1; i >= 0; i--) {
                if (ingameBarData.m_listSizeUpDownItem[i].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                    continue;
                }
                ingameBarData.m_listSizeUpDownItem[i].time -= deltaTime;
                if (ingameBarData.m_listSizeUpDownItem[i].time < 0) {
                    RemoveSizeUpdownApplyItem(ingameBarData.m_listSizeUpDownItem[i]);
                }
            }
        }

        public void AddDropItem(GameDropItemData itemData) {
            ApplyItem(itemData);
        }

        /// <summary>
        /// A second pickup of a type that is already active resets its remaining time instead of
        /// adding a new entry. The add callback fires in both cases.
        /// </summary>
        void ApplyItem(GameDropItemData itemData) {
            ApplyItemData applyItemData = GetApplyDataByType(itemData.type);
            if (applyItemData == null) {
                applyItemData = new ApplyItemData(itemData.type, itemData.life_time);
                ingameBarData.m_listApplyItem.Add(applyItemData);
            }
            else {
                applyItemData.time = itemData.life_time;
            }


            ingameBarData.actionAddItem(applyItemData);
        }

        ApplyItemData GetApplyDataByType(ITEM_TYPE type) {
            for(int i = 0, iMax = ingameBarData.m_listApplyItem.Count;i<iMax;i++) {
                if (ingameBarData.m_listApplyItem[i].type == type) {
                    return ingameBarData.m_listApplyItem[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Fires at most one shot per call and keeps the remainder. Example: passTime 0.7 fires
        /// once and leaves 0.4, which fires on the next call.
        /// </summary>
        void CheckShothGun(ApplyItemData itemData) {
            if(itemData.type == ITEM_TYPE.BAR_GUN) {
                if(itemData.passTime >= 0.3f) {
                    itemData.passTime -= 0.3f;
                    ingameBarData.actionShotGun();
                }
            }
        }

        /// <summary>
        /// The remove callback runs before the entry leaves the list, so the listener still finds
        /// it in m_listApplyItem.
        /// </summary>
        void RemoveApplyItem(ApplyItemData itemData) {
            ingameBarData.actionRemoveItem(itemData);
            ingameBarData.m_listApplyItem.Remove(itemData);
        }

        void RemoveSizeUpdownApplyItem(ApplyItemData itemData) {
            ingameBarData.actionRemoveItem(itemData);
            ingameBarData.m_listSizeUpDownItem.Remove(itemData);
        }

        void SetBarSize() {

        }

        #endregion
    }

    #endregion

    #region IngamBlock

    /// <summary>
    /// Loads a map's blocks and coins into the grid and lists, and handles block breaks and coin
    /// pickups.
    /// </summary>
    public class IngamBlock {
        DataManager.Ingame ingameData;

        public IngamBlock() {
        }

        /// <summary>
        /// The lists are allocated once and cleared by ResetData between rounds.
        /// </summary>
        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
            ingameData.listMissionBlockData = new List<BaseBlockData>();
            ingameData.listBlockData = new List<GameBlockData>();
            ingameData.listBlockMoveData = new List<GameMoveBlockData>();
        }

        /// <summary>
        /// listCoinData is allocated by Ingame.Init but cleared here, because this controller
        /// places the coins.
        /// </summary>
        void ResetData() {
            ingameData.listMissionBlockData.Clear();
            ingameData.listBlockData.Clear();
            ingameData.listBlockMoveData.Clear();
            ingameData.listCoinData.Clear();
        }

        /// <summary>
        /// Mineral blocks are chosen after the mission blocks are listed. CheckCoinMap runs last,
        /// so a coin bonus map is marked cleared in stage progress as soon as it starts.
        /// </summary>
        public void SetPveGame(LevelData levelData) {
            ResetData();
            SetBlockData(levelData.GetMapData);
            SetMineralBlock(levelData);
            SetCoinData(levelData.GetMapData);
            CheckCoinMap();
        }

        /// <summary>
        /// PVP maps get no mineral blocks; the rest of the loading is the same as PVE.
        /// </summary>
        public void SetPvpGame(TableMapData mapData) {
            ResetData();
            SetBlockData(mapData);
            SetCoinData(mapData);
            CheckCoinMap();
        }

        void SetCoinData(TableMapData mapData) {
            for (int i = 0; i < mapData.coins.Length; i++) {
                var coinData = new GameCoinData(mapData.coins[i]);
                ingameData.arrayTileData[mapData.coins[i].x, mapData.coins[i].y] = coinData;
                ingameData.listCoinData.Add(coinData);
            }
        }

        /// <summary>
        /// Blocks without movement go into the grid and listBlockData. Moving blocks go only into
        /// listBlockMoveData and occupy no grid cell.
        /// </summary>
        void SetBlockData(TableMapData mapData) {
            for (int i = 0; i < mapData.blocks.Length; i++) {
                if (mapData.blocks[i].moveType == TABLE_MOVE_TYPE.NONE) {
                    SetBlockDontMoveData(mapData.blocks[i]);
                }
                else {
                    SetBlockMoveData(mapData.blocks[i]);
                }
            }
        }

        void SetBlockDontMoveData(TableMapBlockData tableData) {
            var blockDontMoveData = new GameBlockData(tableData, Singleton<DataManager>.Instance.block.GetBlockDataByType(tableData.type));
            ingameData.arrayTileData[tableData.x, tableData.y] = blockDontMoveData;
            ingameData.listBlockData.Add(blockDontMoveData);
            AddMissionBlock(blockDontMoveData);
        }

        void SetBlockMoveData(TableMapBlockData tableData) {
            var blockMoveData = new GameMoveBlockData(tableData, Singleton<DataManager>.Instance.block.GetBlockDataByType(tableData.type));
            ingameData.listBlockMoveData.Add(blockMoveData);
            AddMissionBlock(blockMoveData);
        }

        /// <summary>
        /// Skipped for a level already cleared, a map without mission blocks, and PVP. A roll of 0
        /// to 98 gives 3 minerals below 10, 2 below 50 and 1 otherwise, capped at the number of
        /// mission blocks. Example: a roll of 30 on a map with one mission block gives 1.
        /// </summary>
        void SetMineralBlock(LevelData levelData) {
            if(levelData.saveData.state == STAGE_STATE.CLEAR || ingameData.listMissionBlockData.Count == 0 || ingameData.isPVP) {
                return;
            }

            int dropCount = 1;
            int random = Random.Range(0, 99);
            if (random < 10) {
                dropCount = 3;
            }
            else if (random < 50) {
                dropCount = 2;
            }
            dropCount = Mathf.Min(dropCount, ingameData.listMissionBlockData.Count);

            // A random pick that hits a block already marked is retried, so dropCount counts
            // distinct blocks.
            while (dropCount > 0) {
                var blockData = ingameData.listMissionBlockData[Random.Range(0, ingameData.listMissionBlockData.Count)];
                if (blockData.isMineralBlock == false) {
                    blockData.isMineralBlock = true;
                    dropCount--;
                }
            }
        }

        /// <summary>
        /// maxBreakBlock, zeroed by Ingame.ResetData, counts mission blocks as they are loaded and
        /// becomes the brick break goal.
        /// </summary>
        void AddMissionBlock(BaseBlockData blockData) {
            if (blockData.isMissionBlock == false) {
                return;
            }
            ingameData.listMissionBlockData.Add(blockData);
            ingameData.maxBreakBlock++;
        }

        /// <summary>
        /// A coin bonus map counts as cleared in stage progress at load, before any play.
        /// </summary>
        void CheckCoinMap() {
            if(ingameData.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS || ingameData.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS) {
                Singleton<ControlManager>.Instance.stage.ClearLevel();
            }
        }

        /// <summary>
        /// The coin value goes through Ingame.AddCoin, so the round, real and displayed counts all
        /// rise. The coin is then dropped from the list and its cell freed.
        /// </summary>
        public void CollisionCoin(GameCoinData coinData) {
            Singleton<ControlManager>.Instance.ingame.AddCoin(coinData.coin);
            ingameData.listCoinData.Remove(coinData);
            RemoveTile(coinData.x, coinData.y);
        }

        /// <summary>
        /// Dispatches on the runtime type; a block of neither type is ignored.
        /// </summary>
        public void RemoveBlock(BaseBlockData blockData) {
            if(blockData is GameBlockData) {
                RemoveBlock((GameBlockData)blockData);
            }
            if (blockData is GameMoveBlockData) {
                RemoveBlock((GameMoveBlockData)blockData);
            }
        }

        /// <summary>
        /// A block that is not tracked is ignored, so a block broken twice scores once. After its
        /// grid cell is freed, move ranges are recomputed, because a moving block may now travel
        /// into that cell.
        /// </summary>
        void RemoveBlock(GameBlockData blockData) {
            if (ingameData.listBlockData.Contains(blockData) == false) {
                return;
            }
            Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.BREAK_BLOCK);
            Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.BREAK_BRICK);
            ingameData.listMissionBlockData.Remove(blockData);
            ingameData.listBlockData.Remove(blockData);
            RemoveTile(blockData.x, blockData.y);
            Singleton<ControlManager>.Instance.ingameMove.CalculateMoveBlockDistance();
            if (blockData.isMissionBlock) {
                Singleton<ControlManager>.Instance.ingame.AddBreakBlock(1);
            }
            Singleton<ControlManager>.Instance.ingame.AddScore(blockData.point);
        }

        /// <summary>
        /// Moving blocks hold no grid cell, so there is no tile to clear and no move range to
        /// recompute.
        /// </summary>
        void RemoveBlock(GameMoveBlockData blockData) {
            if (ingameData.listBlockMoveData.Contains(blockData) == false) {
                return;
            }
            Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.BREAK_BLOCK);
            Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.BREAK_BRICK);
            ingameData.listMissionBlockData.Remove(blockData);
            ingameData.listBlockMoveData.Remove(blockData);
            if (blockData.isMissionBlock) {
                Singleton<ControlManager>.Instance.ingame.AddBreakBlock(1);
            }
            Singleton<ControlManager>.Instance.ingame.AddScore(blockData.point);
        }

        void RemoveTile(int x, int y) {
            ingameData.arrayTileData[x, y] = null;
        }
    }

    #endregion

    #region IngameBoss

    /// <summary>
    /// Boss list for the round, built from the map's boss entries.
    /// </summary>
    public class IngameBoss {
        DataManager.Ingame ingameData;

        public IngameBoss() {
        }

        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
            ingameData.listBossData = new List<GameBossData>();
        }

        void ResetData() {
            ingameData.listBossData.Clear();
        }

        public void SetNewGame(TableMapData mapData) {
            ResetData();

            SetBossData(mapData);
        }

        /// <summary>
        /// Each boss on the map gets its static data by type from DataManager's object data,
        /// together with its map entry.
        /// </summary>
        void SetBossData(TableMapData mapData) {
            for (int i = 0, iMax = mapData.bosses.Length; i < iMax; i++) {
                var bossData = new GameBossData(Singleton<DataManager>.Instance.objecjtData.GetBossByType(mapData.bosses[i].type), mapData.bosses[i]);
                ingameData.listBossData.Add(bossData);
            }
        }


        /// <summary>
        /// Breaking a boss removes it from the list; no score or mission count is added here.
        /// </summary>
        public void BreakeBoss(GameBossData bossData) {

            RemoveBoss(bossData);
        }

        public void RemoveBoss(GameBossData bossData) {
            ingameData.listBossData.Remove(bossData);
        }
    }

    #endregion

    #region IngameItem

    /// <summary>
    /// Active item effects during a round. listItemData holds most timed effects, listBarSIzeData
    /// holds the bar size stack, and listTotalItemData holds both and is what Update ticks. Each
    /// effect sets a flag and fires a change event.
    /// </summary>
    public class IngameItem {
        DataManager.IngameItem ingameItemData;

        public IngameItem() {
        }

        public void Init() {
            ingameItemData = Singleton<DataManager>.Instance.ingameItem;
        }

        public void SetNewGame() {
            ResetData();
        }

        public void DeadGame() {
            ResetData();
        }

        /// <summary>
        /// Removes through RemoveItem with isPlaySound false, so flags are cleared and events fire.
        /// The while loops re-read index 0 because each removal shrinks the list. The laser is then
        /// switched off.
        /// </summary>
        public void ResetData() {
            while (ingameItemData.listBarSIzeData.Count > 0) {
                RemoveItem(ingameItemData.listBarSIzeData[0], false);
            }
            while (ingameItemData.listItemData.Count > 0) {
                RemoveItem(ingameItemData.listItemData[0], false);
            }
            SetActiveLaser(false);
        }

        #region Item
        /// <summary>
        /// The bar size stack holds at most two timed entries of one type. Empty: the item is
        /// added. One entry: a permanent BAR_SIZE_UP_NOTIME blocks any change, the same type stacks
        /// to two, and a different type cancels the existing entry. Two entries: the same type
        /// replaces the oldest, keeping two with a new timer, and a different type removes one.
        /// Example: two BAR_SIZE_UP then a BAR_SIZE_DOWN leaves one BAR_SIZE_UP, so the bar goes
        /// from BIG_DOUBLE to BIG.
        /// </summary>
        void AddBarSizeItem(ApplyItemData itemData) {
            if(ingameItemData.listBarSIzeData.Count == 0) {
                ingameItemData.listBarSIzeData.Add(itemData);
                ingameItemData.listTotalItemData.Add(itemData);
            }
            else if(ingameItemData.listBarSIzeData.Count == 1) {
                if(ingameItemData.listBarSIzeData[0].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                    return;
                }
                if(ingameItemData.listBarSIzeData[0].type == itemData.type) {
                    ingameItemData.listBarSIzeData.Add(itemData);
                    ingameItemData.listTotalItemData.Add(itemData);
                }
                else {
                    RemoveBarSizeItem(ingameItemData.listBarSIzeData[0]);
                }
            }
            else if(ingameItemData.listBarSIzeData.Count == 2) {
                if(ingameItemData.listBarSIzeData[0].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                    return;
                }
                if (ingameItemData.listBarSIzeData[0].type == itemData.type) {
                    RemoveBarSizeItem(ingameItemData.listBarSIzeData[0]);
                    ingameItemData.listBarSIzeData.Add(itemData);
                    ingameItemData.listTotalItemData.Add(itemData);
                }
                else {
                    RemoveBarSizeItem(ingameItemData.listBarSIzeData[0]);
                }
            }
            CheckBarSize(true);
        }

        void RemoveBarSizeItem(ApplyItemData itemData) {
            if(ingameItemData.listBarSIzeData.Contains(itemData)) {
                ingameItemData.listBarSIzeData.Remove(itemData);
            }
            if(ingameItemData.listTotalItemData.Contains(itemData)) {
                ingameItemData.listTotalItemData.Remove(itemData);
            }
        }

        /// <summary>
        /// Derives the size from the stack. None is NORMAL; one enlarge entry, timed or permanent,
        /// is BIG; one shrink is SMALL; two entries are BIG_DOUBLE or SMALL_DOUBLE by the first
        /// entry's type. The down sound plays when the new size compares lower than the old in
        /// BAR_SIZE_TYPE order; otherwise, including no change, the up sound plays.
        /// </summary>
        void CheckBarSize(bool isPlaySound) {
            var oldSize = ingameItemData.barSize;
            if(ingameItemData.listBarSIzeData.Count == 0) {
                ingameItemData.barSize = BAR_SIZE_TYPE.NORMAL;
            }
            else if(ingameItemData.listBarSIzeData.Count == 1) {
                if(ingameItemData.listBarSIzeData[0].type == ITEM_TYPE.BAR_SIZE_UP || ingameItemData.listBarSIzeData[0].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                    ingameItemData.barSize = BAR_SIZE_TYPE.BIG;
                }
                else {
                    ingameItemData.barSize = BAR_SIZE_TYPE.SMALL;
                }
            }
            else if(ingameItemData.listBarSIzeData.Count == 2) {
                if(ingameItemData.listBarSIzeData[0].type == ITEM_TYPE.BAR_SIZE_UP) {
                    ingameItemData.barSize = BAR_SIZE_TYPE.BIG_DOUBLE;
                }
                else {
                    ingameItemData.barSize = BAR_SIZE_TYPE.SMALL_DOUBLE;
                }
            }

            if (isPlaySound) {
                if (oldSize > ingameItemData.barSize) {
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BAR_SIZE_DOWN);
                }
                else {
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BAR_SIZE_UP);
                }
            }

            ingameItemData.eventChangeBarSize.Invoke();
        }

        /// <summary>
        /// The gun flag stays on while the timed entry exists; Update fires the bullets.
        /// </summary>
        void AddShotBulletItem(ApplyItemData itemData) {
            AddItem(itemData);

            ingameItemData.isShotBullet = true;
            ingameItemData.eventChangeShotBullet.Invoke();
        }

        void AddMagnetItem(ApplyItemData itemData) {
            AddItem(itemData);
            ingameItemData.isMagnet = true;
            ingameItemData.eventChangeMagnet.Invoke();
        }

        void AddTransparent(ApplyItemData itemData) {
            AddItem(itemData);
            ingameItemData.isTransparent = true;
            ingameItemData.eventChangeTransparent.Invoke();
        }

        /// <summary>
        /// Speed up and speed down cancel each other. The opposite item is removed without sound
        /// before the new one is added, so one speed item at most is active.
        /// </summary>
        void AddBallSpeedUpItem(ApplyItemData itemData) {
            RemoveItem(ITEM_TYPE.BALL_SPEED_DOWN, false);
            AddItem(itemData);
            SetBallSpeed(BALL_SPEED_TYPE.FAST, true);
        }

        void AddBallSpeedDownItem(ApplyItemData itemData) {
            RemoveItem(ITEM_TYPE.BALL_SPEED_UP, false);
            AddItem(itemData);
            SetBallSpeed(BALL_SPEED_TYPE.SLOW, true);
        }

        /// <summary>
        /// No change means no sound and no event. Returning to NORMAL plays the down sound when
        /// coming from FAST and the up sound otherwise.
        /// </summary>
        void SetBallSpeed(BALL_SPEED_TYPE type, bool isPlaySound) {
            if (ingameItemData.ballSpeed == type) {
                return;
            }

            if (isPlaySound) {
                switch (type) {
                    case BALL_SPEED_TYPE.SLOW:
                        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SPEED_DOWN);
                        break;
                    case BALL_SPEED_TYPE.NORMAL:
                        if (ingameItemData.ballSpeed == BALL_SPEED_TYPE.FAST) {
                            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SPEED_DOWN);
                        }
                        else {
                            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SPEED_UP);
                        }
                        break;
                    case BALL_SPEED_TYPE.FAST:
                        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SPEED_UP);
                        break;
                }
            }

            ingameItemData.ballSpeed = type;

            ingameItemData.eventChangeBallSpeed.Invoke();
        }

        /// <summary>
        /// Sound and event happen only on the first activation; a repeat pickup only refreshes the
        /// timer through AddItem.
        /// </summary>
        void AddBigBall(ApplyItemData itemData) {
            AddItem(itemData);
            if (ingameItemData.isBigBall == false) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SIZE_UP);

                ingameItemData.isBigBall = true;
                ingameItemData.eventChangeBigBall.Invoke();
            }
        }

        void AddPowerBall(ApplyItemData itemData) {
            AddItem(itemData);
            if (ingameItemData.isPowerBall == false) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_POWER_UP);

                ingameItemData.isPowerBall = true;
                ingameItemData.eventChangePowerBall.Invoke();
            }
        }

        void AddLightningBall(ApplyItemData itemData) {
            AddItem(itemData);
            ingameItemData.isLightining = true;
            ingameItemData.eventChangeLigtning.Invoke();
        }

        void AddGuadiannet(ApplyItemData itemData) {
            AddItem(itemData);
            ingameItemData.isGuadiannet = true;
            ingameItemData.eventChangeGuadiannet.Invoke();
        }

        void AddReverseItem(ApplyItemData itemData) {
            AddItem(itemData);
            if (ingameItemData.isReverse == false) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BAR_REVERSE);

                ingameItemData.isReverse = true;
                ingameItemData.eventChangeReverse.Invoke();
            }
        }

        /// <summary>
        /// The laser is not added to the item lists, so it has no timer here. A second laser while
        /// one is active is ignored.
        /// </summary>
        void AddLaserItem(ApplyItemData itemData) {
            if(ingameItemData.isLaser == true) {
                return;
            }
            SetActiveLaser(true);
        }

        void AddAutoItem(ApplyItemData itemData) {
            AddItem(itemData);
            if (ingameItemData.isAuto == false) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.AUTO_ON);

                ingameItemData.isAuto = true;
                ingameItemData.eventChangeAuto.Invoke();
            }
        }

        public void SetActiveLaser(bool isActive) {
            ingameItemData.isLaser = isActive;
            ingameItemData.eventShotLaser.Invoke();
        }

        void AddBall(int ballCount) {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_ADD);
            ingameItemData.eventAddBall.Invoke(ballCount);
        }

        /// <summary>
        /// A life is added only while fewer than 2 logic lives remain; otherwise the pickup has no
        /// effect.
        /// </summary>
        void AddLife(Vector3 lifePosition) {
            if (Singleton<DataManager>.Instance.ingame.life < 2) {
                Singleton<ControlManager>.Instance.ingame.AddLife(1);
                ingameItemData.eventAddLife.Invoke(lifePosition);
            }
        }

        /// <summary>
        /// One entry per type: a repeat copies the new item's time onto the existing entry rather
        /// than adding a duplicate.
        /// </summary>
        void AddItem(ApplyItemData itemData) {
            var existData = GetApplyItemDataByType(itemData.type);
            if(existData == null) {
                ingameItemData.listItemData.Add(itemData);
                ingameItemData.listTotalItemData.Add(itemData);
            }
            else {
                existData.time = itemData.time;
            }
        }
        #endregion

        #region Player Bar
        /// <summary>
        /// A fresh ApplyItemData is built from the drop's type and life time and then dispatched.
        /// eventChangeApplyItem fires after the switch, even for types that have no case.
        /// </summary>
        public void ApplyItem(GameDropItemData itemData) {
            ApplyItemData applyItemData = new ApplyItemData(itemData.type, itemData.life_time);

            switch (itemData.type) {
                #region Bar
                case ITEM_TYPE.BAR_SIZE_UP:
                case ITEM_TYPE.BAR_SIZE_DOWN:
                case ITEM_TYPE.BAR_SIZE_UP_NOTIME:
                    AddBarSizeItem(applyItemData);
                    break;
                case ITEM_TYPE.BAR_GUN:
                    AddShotBulletItem(applyItemData);
                    break;
                case ITEM_TYPE.BAR_MAGNET:
                    AddMagnetItem(applyItemData);
                    break;
                case ITEM_TYPE.BAR_TRANSPARENT:
                    AddTransparent(applyItemData);
                    break;
                #endregion

                #region Ball
                case ITEM_TYPE.BALL_SPEED_DOWN:
                    AddBallSpeedDownItem(applyItemData);
                    break;
                case ITEM_TYPE.BALL_SPEED_UP:
                    AddBallSpeedUpItem(applyItemData);
                    break;
                case ITEM_TYPE.BALL_SIZE_UP:
                    AddBigBall(applyItemData);
                    break;
                case ITEM_TYPE.BALL_POWER_UP:
                    AddPowerBall(applyItemData);
                    break;
                case ITEM_TYPE.BALL_LIGHTNING:
                    AddLightningBall(applyItemData);
                    break;
                case ITEM_TYPE.BALL_ADD_2:
                    AddBall(2);
                    break;
                case ITEM_TYPE.BALL_ADD_3:
                    AddBall(3);
                    break;
                case ITEM_TYPE.BALL_ADD_5:
                    AddBall(5);
                    break;
                case ITEM_TYPE.LIFE_ADD:
                    // Life and random items use the world position of the picked-up object, which
                    // the life event receives.
                    AddLife(itemData.item.transform.position);
                    break;
                #endregion

                #region Other
                case ITEM_TYPE.GUARDIAN_NET:
                    AddGuadiannet(applyItemData);
                    break;
                case ITEM_TYPE.RANDOM:
                    AddRandomItem(applyItemData, itemData.item.transform.position);
                    break;
                case ITEM_TYPE.REVERSE:
                    AddReverseItem(applyItemData);
                    break;
                case ITEM_TYPE.LASER:
                    AddLaserItem(applyItemData);
                    break;
                case ITEM_TYPE.AUTO:
                    AddAutoItem(applyItemData);
                    break;
                #endregion
                default:
                    break;
            }

            ingameItemData.eventChangeApplyItem.Invoke();
        }

        /// <summary>
        /// Searches listItemData only. Bar size entries live in listBarSIzeData and are not found
        /// here.
        /// </summary>
        ApplyItemData GetApplyItemDataByType(ITEM_TYPE type) {
            for (int i = 0, iMax = ingameItemData.listItemData.Count; i < iMax; i++) {
                if (ingameItemData.listItemData[i].type == type) {
                    return ingameItemData.listItemData[i];
                }
            }

            return null;
        }

        /// <summary>
        /// A roll of 0 to 99 picks the effect: 0-29 gives a life, 30-59 the bar gun and 60-99
        /// transparency. The gun and transparency use the durations from the item table rather than
        /// the random item's own.
        /// </summary>
        void AddRandomItem(ApplyItemData itemData, Vector3 itemPosition) {
            int random = Random.Range(0, 100);
            if (random < 30) {
                AddLife(itemPosition);
            }
            else if (random < 60) {
                var gun = Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.BAR_GUN);
                AddShotBulletItem(new ApplyItemData(gun.type, gun.life_time));
            }
            else {
                var transparent = Singleton<DataManager>.Instance.item.GetDropItemByType(ITEM_TYPE.BAR_TRANSPARENT);
                AddTransparent(new ApplyItemData(transparent.type, transparent.life_time));
            }
        }
        #endregion

        /// <summary>
        /// Looks the effect up by type and does nothing when no such effect is active.
        /// </summary>
        void RemoveItem(ITEM_TYPE type, bool isPlaySound = true) {
            var itemData = GetApplyItemDataByType(type);
            if(itemData != null) {
                RemoveItem(itemData, isPlaySound);
            }
        }

        /// <summary>
        /// Removes the entry from its lists, then clears the effect's flag and fires its event.
        /// isPlaySound controls the bar size, ball speed and auto sounds.
        /// </summary>
        void RemoveItem(ApplyItemData itemData, bool isPlaySound = true) {
            if (itemData.type == ITEM_TYPE.BAR_SIZE_UP || itemData.type == ITEM_TYPE.BAR_SIZE_DOWN || itemData.type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                RemoveBarSizeItem(itemData);
            }
            else {
                if (ingameItemData.listItemData.Contains(itemData)) {
                    ingameItemData.listItemData.Remove(itemData);
                }

                if (ingameItemData.listTotalItemData.Contains(itemData)) {
                    ingameItemData.listTotalItemData.Remove(itemData);
                }
            }
            switch (itemData.type) {
                #region Bar
                case ITEM_TYPE.BAR_SIZE_UP:
                case ITEM_TYPE.BAR_SIZE_DOWN:
                case ITEM_TYPE.BAR_SIZE_UP_NOTIME:
                    CheckBarSize(isPlaySound);
                    break;
                case ITEM_TYPE.BAR_GUN:
                    ingameItemData.isShotBullet = false;
                    ingameItemData.eventChangeShotBullet.Invoke();
                    break;
                case ITEM_TYPE.BAR_MAGNET:
                    ingameItemData.isMagnet = false;
                    ingameItemData.eventChangeMagnet.Invoke();
                    break;
                #endregion

                #region Ball
                case ITEM_TYPE.BALL_SPEED_DOWN:
                case ITEM_TYPE.BALL_SPEED_UP:
                    SetBallSpeed(BALL_SPEED_TYPE.NORMAL, isPlaySound);
                    break;
                case ITEM_TYPE.BALL_SIZE_UP:
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.BALL_SIZE_DOWN);
                    ingameItemData.isBigBall = false;
                    ingameItemData.eventChangeBigBall.Invoke();
                    break;
                case ITEM_TYPE.BALL_POWER_UP:
                    ingameItemData.isPowerBall = false;
                    ingameItemData.eventChangePowerBall.Invoke();
                    break;

                case ITEM_TYPE.GUARDIAN_NET:
                    ingameItemData.isGuadiannet = false;
                    ingameItemData.eventChangeGuadiannet.Invoke();
                    break;
                case ITEM_TYPE.BALL_LIGHTNING:
                    ingameItemData.isLightining = false;
                    ingameItemData.eventChangeLigtning.Invoke();
                    break;
                case ITEM_TYPE.BAR_TRANSPARENT:
                    ingameItemData.isTransparent = false;
                    ingameItemData.eventChangeTransparent.Invoke();
                    break;
                case ITEM_TYPE.REVERSE:
                    ingameItemData.isReverse = false;
                    ingameItemData.eventChangeReverse.Invoke();
                    break;
                case ITEM_TYPE.AUTO:
                    if (isPlaySound) {
                        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.AUTO_OFF);
                    }
                    ingameItemData.isAuto = false;
                    ingameItemData.eventChangeAuto.Invoke();
                    break;
                    #endregion
            }
            ingameItemData.eventChangeApplyItem.Invoke();
        }

        /// <summary>
        /// Per-frame tick using Time.deltaTime, walking backward so expired entries can be removed
        /// in place. Permanent bar size entries are skipped. The gun and lightning fire whenever
        /// their passTime reaches the shot interval, keeping the remainder, and an entry is removed
        /// once its time reaches 0.
        /// </summary>
        public void Update() {
            for (int i = ingameItemData.listTotalItemData.Count - 1; i >= 0; i--) {
                if (ingameItemData.listTotalItemData[i].type == ITEM_TYPE.BAR_SIZE_UP_NOTIME) {
                    continue;
                }

                ingameItemData.listTotalItemData[i].time -= Time.deltaTime;
                ingameItemData.listTotalItemData[i].passTime += Time.deltaTime;

                if (ingameItemData.listTotalItemData[i].type == ITEM_TYPE.BAR_GUN) {
                    if (ingameItemData.listTotalItemData[i].passTime >= BaseData.bulletShotTime) {
                        ingameItemData.listTotalItemData[i].passTime -= BaseData.bulletShotTime;
                        ingameItemData.eventShotBullet.Invoke();
                    }
                }
                else if (ingameItemData.listTotalItemData[i].type == ITEM_TYPE.BALL_LIGHTNING) {
                    if (ingameItemData.listTotalItemData[i].passTime >= BaseData.lightningShotTime) {
                        ingameItemData.listTotalItemData[i].passTime -= BaseData.lightningShotTime;
                        ingameItemData.eventShotLightning.Invoke();
                    }
                }
                if (ingameItemData.listTotalItemData[i].time <= 0f) {
                    RemoveItem(ingameItemData.listTotalItemData[i]);
                }
            }
        }
    }

    #endregion

    #region IngamMonster

    /// <summary>
    /// Monster gates and live monsters for the round.
    /// </summary>
    public class IngamMonster {
        DataManager.Ingame ingameData;

        public IngamMonster() {
        }

        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
            ingameData.listMonsterData = new List<GameMonsterData>();
        }

        void ResetData() {
            ingameData.listMonsterData.Clear();
        }

        public void SetNewGame(TableMapData mapData) {
            ResetData();
            
            SetMonsterGateData(mapData);
        }

        /// <summary>
        /// A gate of size 2 takes the cell below as well, with a false flag marking it as the
        /// second part. An occupied cell is logged and then overwritten.
        /// </summary>
        void SetMonsterGateData(TableMapData mapData) {
            for (int i = 0, iMax = mapData.monsterGates.Length; i < iMax; i++) {
                MonsterGateData monsterGateData = Singleton<DataManager>.Instance.objecjtData.GetMonsterGateDataByType(mapData.monsterGates[i].type);
                var gateData = new GameMonsterGateData(mapData.monsterGates[i], monsterGateData, true);

                if (ingameData.arrayTileData[mapData.monsterGates[i].x, mapData.monsterGates[i].y] != null) {
                    Debug.Log("Not Null = " + mapData.monsterGates[i].x + " , " + mapData.monsterGates[i].y);
                }
                ingameData.arrayTileData[mapData.monsterGates[i].x, mapData.monsterGates[i].y] = gateData;

                if (mapData.monsterGates[i].size == 2) {
                    if (ingameData.arrayTileData[mapData.monsterGates[i].x, mapData.monsterGates[i].y + 1] != null) {
                        Debug.Log("Not Null = " + mapData.monsterGates[i].x + " , " + mapData.monsterGates[i].y + 1);
                    }
                    ingameData.arrayTileData[mapData.monsterGates[i].x, mapData.monsterGates[i].y + 1] = new GameMonsterGateData(mapData.monsterGates[i], monsterGateData, false);
                }
            }
        }

        /// <summary>
        /// Builds a monster from static data by type and tracks it in listMonsterData until it is
        /// removed.
        /// </summary>
        public GameMonsterData GetNewMonsterData(MONSTER_TYPE type) {
            var monsterData = new GameMonsterData(Singleton<DataManager>.Instance.objecjtData.GetMonsterDataByType(type));
            ingameData.listMonsterData.Add(monsterData);
            return monsterData;
        }

        /// <summary>
        /// Adds the monster's points and the kill mission count, then removes it from the list.
        /// </summary>
        public void BreakMonster(GameMonsterData monsterData) {
            Singleton<ControlManager>.Instance.ingame.AddScore(monsterData.point);
            Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.KILL_MONSTER);
            RemoveMonster(monsterData);
        }

        public void RemoveMonster(GameMonsterData monsterData) {
            ingameData.listMonsterData.Remove(monsterData);
        }
    }

    #endregion

    #region IngameMove

    /// <summary>
    /// Computes how far moving blocks and rescue objects may travel on the grid, as minimum and
    /// maximum world positions.
    /// </summary>
    public class IngameMove {
        DataManager.Ingame ingameData;

        public IngameMove() {
        }

        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
        }

        /// <summary>
        /// Distances come from the move types first; then ranges are measured against the grid that
        /// the block and object loaders filled.
        /// </summary>
        public void SetNewGame() {
            SetMoveItemDistance();
            CalculateMoveBlockDistance();
            CalculateMoveRescueDistance();
        }

        void SetMoveItemDistance() {
            for (int i = 0, iMax = ingameData.listBlockMoveData.Count; i < iMax; i++) {
                SetMoveDistance(ingameData.listBlockMoveData[i]);
            }
            for(int i = 0, iMax = ingameData.listRescueData.Count; i < iMax;i++) {
                SetMoveDistance(ingameData.listRescueData[i]);
            }
        }

        /// <summary>
        /// Rescue objects are measured horizontally whatever their axis.
        /// </summary>
        public void CalculateMoveRescueDistance() {
            for (int i = 0, iMax = ingameData.listRescueData.Count; i < iMax; i++) {
                CalculateHorizontalDistance(ingameData.listRescueData[i].x, ingameData.listRescueData[i].y, ingameData.listRescueData[i]);
            }
        }

        /// <summary>
        /// Rerun after a static block breaks, since freed cells can widen ranges.
        /// </summary>
        public void CalculateMoveBlockDistance() {
            for (int i = 0, iMax = ingameData.listBlockMoveData.Count; i < iMax; i++) {
                if (ingameData.listBlockMoveData[i].axis == AXIS_TYPE.HORIZONTAL) {
                    CalculateHorizontalDistance(ingameData.listBlockMoveData[i].x, ingameData.listBlockMoveData[i].y, ingameData.listBlockMoveData[i]);
                }
                else {
                    CalculateVerticalDistance(ingameData.listBlockMoveData[i].x, ingameData.listBlockMoveData[i].y, ingameData.listBlockMoveData[i]);
                }
            }
        }

        /// <summary>
        /// Extends right and left one cell at a time, up to moveDistance, and stops a side at its
        /// first occupied cell, because a cell counts only when the one before it was accepted.
        /// Example: x 3, distance 2, cell 4 empty, cell 5 full and cell 2 full give minMove 3 and
        /// maxMove 4. Cells become world positions with y negated, so higher row numbers sit lower
        /// in the world.
        /// </summary>
        void CalculateHorizontalDistance(int x, int y, IMoveData moveData) {
            int minMove = x;
            int maxMove = x;

            for (int i = 1, iMax = moveData.moveDistance; i <= iMax; i++) {
                int xPlus = x + i;
                int xMinus = x - i;
                if (xPlus < ingameData.mapWidth && ingameData.arrayTileData[xPlus, y] == null) {
                    if (maxMove == xPlus - 1) {
                        maxMove = xPlus;
                    }
                }
                if (xMinus >= 0 && ingameData.arrayTileData[xMinus, y] == null) {
                    if (minMove == xMinus + 1) {
                        minMove = xMinus;
                    }
                }
            }
            moveData.minMovePosition = new Vector3(minMove * BaseData.blockSizeX, y * BaseData.blockSizeY * -1, 0);
            moveData.maxMovePosition = new Vector3(maxMove * BaseData.blockSizeX, y * BaseData.blockSizeY * -1, 0);
            // A block that can move and has no direction yet starts moving right. A block hemmed
            // in on both sides keeps DIRECTION.NONE.
            if(moveData.currentDirection == DIRECTION.NONE && moveData.minMovePosition != moveData.maxMovePosition) {
                moveData.currentDirection = DIRECTION.RIGHT;
            }
        }

        /// <summary>
        /// Same walk along the y axis. Because rows map to negative world y, the larger row index
        /// maxMove gives minMovePosition, the lower world point, and a free block starts moving UP.
        /// </summary>
        void CalculateVerticalDistance(int x, int y, IMoveData moveData) {
            int minMove = y;
            int maxMove = y;

            for (int i = 1, iMax = moveData.moveDistance; i <= iMax; i++) {
                int yPlus = y + i;
                int yMinus = y - i;
                if (yPlus < BaseData.mapBlockVerticalMaxCount && ingameData.arrayTileData[x, yPlus] == null) {
                    if (maxMove == yPlus - 1) {
                        maxMove = yPlus;
                    }
                }
                if (yMinus >= 0 && ingameData.arrayTileData[x, yMinus] == null) {
                    if (minMove == yMinus + 1) {
                        minMove = yMinus;
                    }
                }
            }
            moveData.minMovePosition = new Vector3(x * BaseData.blockSizeX, maxMove * BaseData.blockSizeY * -1, 0);
            moveData.maxMovePosition = new Vector3(x * BaseData.blockSizeX, minMove * BaseData.blockSizeY * -1, 0);

            if (moveData.currentDirection == DIRECTION.NONE && moveData.minMovePosition != moveData.maxMovePosition) {
                moveData.currentDirection = DIRECTION.UP;
            }
        }

        /// <summary>
        /// Move types up to HORIZONTAL_MAX in enum order are horizontal, and the rest are vertical.
        /// HORIZONTAL_MAX uses the map width truncated to int, which lets the block cross the whole
        /// row. A type with no case keeps its current moveDistance.
        /// </summary>
        void SetMoveDistance(IMoveData moveData) {
            moveData.axis = moveData.moveType <= TABLE_MOVE_TYPE.HORIZONTAL_MAX ? AXIS_TYPE.HORIZONTAL : AXIS_TYPE.VERTICAL;
            switch (moveData.moveType) {
                case TABLE_MOVE_TYPE.HORIZONTAL_1:
                    moveData.moveDistance = 1;
                    break;
                case TABLE_MOVE_TYPE.HORIZONTAL_2:
                    moveData.moveDistance = 2;
                    break;
                case TABLE_MOVE_TYPE.HORIZONTAL_3:
                    moveData.moveDistance = 3;
                    break;
                case TABLE_MOVE_TYPE.HORIZONTAL_MAX:
                    moveData.moveDistance = (int)Singleton<DataManager>.Instance.ingame.mapWidth;
                    break;
                case TABLE_MOVE_TYPE.VERTICAL_1:
                    moveData.moveDistance = 1;
                    break;
                case TABLE_MOVE_TYPE.VERTICAL_2:
                    moveData.moveDistance = 2;
                    break;
                case TABLE_MOVE_TYPE.VERTICAL_3:
                    moveData.moveDistance = 3;
                    break;
                case TABLE_MOVE_TYPE.VERTICAL_4:
                    moveData.moveDistance = 4;
                    break;
                case TABLE_MOVE_TYPE.VERTICAL_5:
                    moveData.moveDistance = 5;
                    break;
            }
        }
    }

    #endregion

    #region IngamObject

    /// <summary>
    /// Map objects for the round: plain objects, black holes, passwords, meteors and rescue
    /// targets.
    /// </summary>
    public class IngamObject {
        DataManager.Ingame ingameData;

        public IngamObject() {
        }

        public void Init() {
            ingameData = Singleton<DataManager>.Instance.ingame;
            ingameData.listPasswordData = new List<GamePasswordData>();
            ingameData.listBlackholeData = new List<GameBlackholeData>();
            ingameData.listRescueData = new List<GameRescueData>();
        }

        void ResetData() {
            ingameData.listPasswordData.Clear();
            ingameData.listBlackholeData.Clear();
            ingameData.listRescueData.Clear();
        }

        public void SetNewGame(TableMapData mapData) {
            ResetData();

            SetObjectData(mapData);
            SetBlakholeOutput();
        }

        /// <summary>
        /// Object types are sorted by enum order. Types up to FIRE are plain objects, BLACKHALL is
        /// a black hole, the remaining types up to PASSWORD9 are passwords, then come meteor and
        /// rescue; any other type is skipped. The rescue goal is the number of rescue objects
        /// loaded.
        /// </summary>
        void SetObjectData(TableMapData mapData) {
            for (int i = 0, iMax = mapData.objects.Length; i < iMax; i++) {
                if (mapData.objects[i].type <= OBJECT_TYPE.FIRE) {
                    SetObjectData(mapData.objects[i]);
                }
                else if (mapData.objects[i].type == OBJECT_TYPE.BLACKHALL) {
                    SetBlackholeData(mapData.objects[i]);
                }
                else if (mapData.objects[i].type <= OBJECT_TYPE.PASSWORD9) {
                    SetPasswordData(mapData.objects[i]);
                }
                else if(mapData.objects[i].type == OBJECT_TYPE.METEOR) {
                    SetMeteorData(mapData.objects[i]);
                }
                else if(mapData.objects[i].type == OBJECT_TYPE.RESCUE) {
                    SetRescueData(mapData.objects[i]);
                }
            }

            Singleton<ControlManager>.Instance.ingame.SetMaxRescuePerson(ingameData.listRescueData.Count);
        }


        /// <summary>
        /// Plain objects get their static data by type. A size of 2 takes the cell below, with a
        /// false flag marking the second part.
        /// </summary>
        void SetObjectData(TableMapObjectData tableData) {
            ObjectData objectData = Singleton<DataManager>.Instance.objecjtData.GetObjectDataByType(tableData.type);
            if (ingameData.arrayTileData[tableData.x, tableData.y] != null) {
                Debug.Log("Not Null = " + tableData.x + " , " + tableData.y);
            }
            ingameData.arrayTileData[tableData.x, tableData.y] = new GameObjectData(tableData, objectData, true);
            if (tableData.size == 2) {
                ingameData.arrayTileData[tableData.x, tableData.y + 1] = new GameObjectData(tableData, objectData, false);
            }
        }

        void SetMeteorData(TableMapObjectData tableData) {
            if (ingameData.arrayTileData[tableData.x, tableData.y] != null) {
                Debug.LogError("Not Null = " + tableData.x + " , " + tableData.y);
            }
            ingameData.arrayTileData[tableData.x, tableData.y] = new GameMeteorData(tableData, true);
            if (tableData.size == 2) {
                ingameData.arrayTileData[tableData.x, tableData.y + 1] = new GameMeteorData(tableData, false);
            }
        }

        void SetPasswordData(TableMapObjectData tableData) {
            var passwordData = new GamePasswordData(tableData, true);

            if (ingameData.arrayTileData[tableData.x, tableData.y] != null) {
                Debug.LogError("Not Null = " + tableData.x + " , " + tableData.y);
            }
            ingameData.arrayTileData[tableData.x, tableData.y] = passwordData;
            if (tableData.size == 2) {
                ingameData.arrayTileData[tableData.x, tableData.y + 1] = new GamePasswordData(tableData, false);
            }
            ingameData.listPasswordData.Add(passwordData);
        }

        void SetRescueData(TableMapObjectData tableData) {
            var rescueData = new GameRescueData(tableData, true);
            if (ingameData.arrayTileData[tableData.x, tableData.y] != null || ingameData.arrayTileData[tableData.x, tableData.y + 1] != null) {
                Debug.LogError("Not Null = " + tableData.x + " , " + tableData.y);
            }
            ingameData.arrayTileData[tableData.x, tableData.y] = rescueData;
            if (tableData.size == 2) {
                ingameData.arrayTileData[tableData.x, tableData.y + 1] = new GameRescueData(tableData, false);
            }
            ingameData.listRescueData.Add(rescueData);
        }

        void SetBlackholeData(TableMapObjectData tableData) {
            var blackholeData = new GameBlackholeData(tableData, true);
            ingameData.arrayTileData[tableData.x, tableData.y] = blackholeData;
            if (tableData.size == 2) {
                ingameData.arrayTileData[tableData.x, tableData.y + 1] = new GameBlackholeData(tableData, false);
            }
            ingameData.listBlackholeData.Add(blackholeData);
        }

        /// <summary>
        /// Each black hole gets every other black hole as an output. Example: with three, each
        /// lists two.
        /// </summary>
        void SetBlakholeOutput() {
            for(int i = 0, iMax = ingameData.listBlackholeData.Count;i<iMax;i++) {
                GameBlackholeData blackholeData = ingameData.listBlackholeData[i];
                for (int i2 = 0, i2Max = ingameData.listBlackholeData.Count; i2 < i2Max; i2++) {
                    if(blackholeData == ingameData.listBlackholeData[i2]) {
                        continue;
                    }
                    blackholeData.listOutput.Add(ingameData.listBlackholeData[i2]);
                }
            }
        }

        public void CollisionMeteor() {
            Singleton<ControlManager>.Instance.ingame.AddMeteor(1);
        }

        /// <summary>
        /// Enables the password and runs its change action when one is set.
        /// </summary>
        public void CollisionPassword(GamePasswordData passwordData) {
            passwordData.isEnable = true;
            if (passwordData.actionChangeEnable != null) {
                passwordData.actionChangeEnable();
            }
        }

        public void RemoveObject(GamePasswordData passwordData) {
            ingameData.listPasswordData.Remove(passwordData);
            ingameData.arrayTileData[passwordData.x, passwordData.y] = null;
        }

        /// <summary>
        /// True when all passwords are enabled, and true at once when there are none. The mission
        /// and the statistic are counted on each true result, so repeated checks count again.
        /// </summary>
        public bool IsPasswordCorrect() {
            for(int i = 0, iMax = ingameData.listPasswordData.Count;i < iMax;i++) {
                if(ingameData.listPasswordData[i].isEnable == false) {
                    return false;
                }
            }
            
            Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.GET_PASSWORD);
            Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_PASSWORD);

            return true;
        }

        /// <summary>
        /// HP is clamped at 0, and the object is removed once it reaches 0. Example: HP 3 hit for 5
        /// ends at 0, the rescue is counted and the object leaves the grid.
        /// </summary>
        public void CollisionRescue(GameRescueData rescueData, int decrease) {
            rescueData.currentHP -= decrease;
            rescueData.currentHP = Mathf.Max(0, rescueData.currentHP);
            if (rescueData.currentHP <= 0) {
                RemoveObject(rescueData);
            }
        }

        /// <summary>
        /// Clears the object's own cell and counts one rescued person.
        /// </summary>
        public void RemoveObject(GameRescueData rescueData) {
            ingameData.listRescueData.Remove(rescueData);
            ingameData.arrayTileData[rescueData.x, rescueData.y] = null;
            Singleton<ControlManager>.Instance.ingame.AddRescuePerson(1);
        }
    }

    #endregion

    #region IngamePVP

    /// <summary>
    /// Real-time two-player mode over GPGSManager. ChangeState drives matching and start-up, and
    /// messages of the form TYPE/arg/arg carry start info, block hits, lives, finishes and the
    /// result. The host decides the winner and tells the other side.
    /// </summary>
    public class IngamePVP {
        DataManager.IngamePVP ingamePVPData;

        public IngamePVP() {
        }

        /// <summary>
        /// For three of the events, the handler is removed before it is added, so repeated Init
        /// calls leave one registration of each of those.
        /// </summary>
        public void Init() {
            ingamePVPData = Singleton<DataManager>.Instance.ingamePVP;
            ingamePVPData.m_saveData = Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData;
            GPGSManager.Instance.eventOtherLeave -= CallBackLeaveOther;
            GPGSManager.Instance.eventGetMessage -= CallballGetMessage;
            GPGSManager.Instance.eventConnectResult -= CallBackConnectResult;
            GPGSManager.Instance.eventOtherLeave += CallBackLeaveOther;
            GPGSManager.Instance.eventGetMessage += CallballGetMessage;
            GPGSManager.Instance.eventLeaveRoom += CallbackLeaveRoom;
            GPGSManager.Instance.eventConnectResult += CallBackConnectResult;
            GPGSManager.Instance.eventGetParticipant += CallBackGetParticipant;
            InitMap();
        }

        /// <summary>
        /// The minimap grid is allocated once at the PVP size; SetMinimap reuses its cells.
        /// </summary>
        void InitMap() {
            ingamePVPData.arrayMinimapData = new MinimapBlockData[BaseData.mapPVPBlockCountX, BaseData.mapPVPBlockCountY];

            for (int x = 0; x < BaseData.mapPVPBlockCountX; x++) {
                for (int y = 0; y < BaseData.mapPVPBlockCountY; y++) {
                    ingamePVPData.arrayMinimapData[x, y] = new MinimapBlockData(x, y);
                }
            }
        }

        /// <summary>
        /// Resets every cell to empty, then copies type, HP and images for each block of the map
        /// and lists the cell in listOtherBlock, which tracks the opponent's remaining blocks as
        /// hit messages arrive.
        /// </summary>
        public void SetMinimap(TableMapData mapData) {
            ingamePVPData.listOtherBlock.Clear();

            for (int x = 0; x < BaseData.mapPVPBlockCountX; x++) {
                for (int y = 0; y < BaseData.mapPVPBlockCountY; y++) {
                    ingamePVPData.arrayMinimapData[x, y].type = BLOCK_TYPE.NONE;
                }
            }

            for (int i = 0, iMax = mapData.blocks.Length; i < iMax; i++) {
                BlockData data = Singleton<DataManager>.Instance.block.GetBlockDataByType(mapData.blocks[i].type);

                ingamePVPData.arrayMinimapData[mapData.blocks[i].x, mapData.blocks[i].y].type = mapData.blocks[i].type;
                ingamePVPData.arrayMinimapData[mapData.blocks[i].x, mapData.blocks[i].y].hp = data.hp;
                ingamePVPData.arrayMinimapData[mapData.blocks[i].x, mapData.blocks[i].y].maxHP = data.hp;
                ingamePVPData.arrayMinimapData[mapData.blocks[i].x, mapData.blocks[i].y].listImage = data.listImage;
                ingamePVPData.listOtherBlock.Add(ingamePVPData.arrayMinimapData[mapData.blocks[i].x, mapData.blocks[i].y]);
            }

            ingamePVPData.eventChangeMinimap.Invoke();

        }

        /// <summary>
        /// Runs once per round, while no result step has started. The host marks that its score is
        /// sent. Both sides send CLEAR with their elapsed time, formatted with the invariant
        /// culture so the other device's float.Parse reads the decimal point: CLEAR/42.5.
        /// </summary>
        public void ClearMission() {
            if (ingamePVPData.resultHostState != HOST_RESULT_STATE.NONE) {
                return;
            }
            if (ingamePVPData.isHost) {
                ingamePVPData.resultHostState = HOST_RESULT_STATE.SEND_SCORE;
            }
            ingamePVPData.endTime = Time.realtimeSinceStartup;
            SendMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}", GPGS_RTM_MESSAGE_TYPE.CLEAR, ingamePVPData.endTime - ingamePVPData.startTime));
        }

        /// <summary>
        /// The host loses at once and announces it. A non-host reports FAIL with its time and waits
        /// for the host's verdict.
        /// </summary>
        public void FailMission() {
            if (ingamePVPData.resultHostState != HOST_RESULT_STATE.NONE) {
                return;
            }
            if (ingamePVPData.isHost) {
                ResultLose();
            }
            else {
                ingamePVPData.endTime = Time.realtimeSinceStartup;
                SendMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}", GPGS_RTM_MESSAGE_TYPE.FAIL, (ingamePVPData.endTime - ingamePVPData.startTime)));
            }
        }

        /// <summary>
        /// With the opponent still in the room, both sides have to ask: whichever RETRY comes
        /// second, sent or received, starts host selection again. Without a connected opponent, a
        /// new match search begins.
        /// </summary>
        public void RetryGame() {
            if (ingamePVPData.isOtherConnect && GPGSManager.Instance.IsRoomConnected()) {
                ingamePVPData.isMyRetry = true;
                SendMessage(string.Format("{0}", GPGS_RTM_MESSAGE_TYPE.RETRY));
                if (ingamePVPData.isOtherRetry) {
                    ChangeState(GPGS_RTM_STATE.CHECK_HOST);
                }
            }
            else {
                ChangeState(GPGS_RTM_STATE.MATCH_FIND);
            }
        }

        /// <summary>
        /// The state is stored before its action runs, and the action can chain further states.
        /// Example: CHECK_HOST leads to START_INFO_SEND, then START_INFO_WAIT, then PLAY if start
        /// info already arrived. eventChangeState then fires innermost first, and each firing sees
        /// the final state.
        /// </summary>
        public void ChangeState(GPGS_RTM_STATE state) {
            Debug.Log("ChangeState = " + state);
            ingamePVPData.state = state;
            switch (state) {
                case GPGS_RTM_STATE.LEAVE_ROOM:
                    LeaveRoom();
                    break;
                case GPGS_RTM_STATE.MATCH_FIND:
                    FindMatch();
                    break;
                case GPGS_RTM_STATE.CHECK_HOST:
                    CheckHost();
                    break;
                case GPGS_RTM_STATE.START_INFO_SEND:
                    SendInfo();
                    break;
                case GPGS_RTM_STATE.START_INFO_WAIT:
                    WaitInfo();
                    break;
                case GPGS_RTM_STATE.PLAY:
                    // Start time for the elapsed times sent in CLEAR and FAIL messages.
                    ingamePVPData.startTime = Time.realtimeSinceStartup;
                    break;
                case GPGS_RTM_STATE.LEFT_OTHER:
                    break;
            }
            ingamePVPData.eventChangeState.Invoke();
        }

        #region Message

        /// <summary>
        /// Messages travel as UTF-8 bytes, matching the decoding in CallballGetMessage.
        /// </summary>
        public void SendMessage(string message) {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(message);
            GPGSManager.Instance.SendMessage(buffer);
        }

        #endregion

        #region RTM

        /// <summary>
        /// Clears the connected flag before creating a room; CallBackConnectResult sets it again
        /// when an opponent connects.
        /// </summary>
        void FindMatch() {
            ingamePVPData.isOtherConnect = false;
            GPGSManager.Instance.CreateRoom();
        }

        /// <summary>
        /// Nothing happens until participants are known. Round flags reset, the opponent's lives
        /// reset to 2, and the host is the player listed first.
        /// </summary>
        void CheckHost() {
            if (ingamePVPData.participants.Count > 0) {
                ingamePVPData.isMyRetry = false;
                ingamePVPData.isOtherRetry = false;
                ingamePVPData.isGetStartInfo = false;
                ingamePVPData.otherLife = 2;
                ingamePVPData.result = GAME_RESULT.NONE;
                ingamePVPData.resultHostState = HOST_RESULT_STATE.NONE;
                ingamePVPData.isHost = ingamePVPData.participants[0].Equals(ingamePVPData.myParticipant);
                ChangeState(GPGS_RTM_STATE.START_INFO_SEND);
            }
        }

        /// <summary>
        /// The host picks a map and sends it with its country code, while the other side sends -1
        /// in place of a map. The state then moves to waiting.
        /// </summary>
        void SendInfo() {
            if (ingamePVPData.isHost) {
                ingamePVPData.mapIndex = GetRandomMap();
            }
            SendMessage(string.Format("{0}/{1}/{2}", GPGS_RTM_MESSAGE_TYPE.STARTINFO, GPGSManager.Instance.GetCountryCode(), (ingamePVPData.isHost) ? ingamePVPData.mapIndex : -1));
            ChangeState(GPGS_RTM_STATE.START_INFO_WAIT);
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so maps are numbered 1 to pvpMapCount.
        /// </summary>
        int GetRandomMap() {
            return Random.Range(0, BaseData.pvpMapCount) + 1;
        }

        /// <summary>
        /// Moves to PLAY only while waiting and once the opponent's start info has arrived. It is
        /// called both on entering the wait and on receiving STARTINFO, so whichever comes second
        /// starts play.
        /// </summary>
        void WaitInfo() {
            if (ingamePVPData.state == GPGS_RTM_STATE.START_INFO_WAIT) {
                if (ingamePVPData.isGetStartInfo) {
                    ChangeState(GPGS_RTM_STATE.PLAY);
                }
            }
        }

        void LeaveRoom() {
            GPGSManager.Instance.LeaveRoom();
        }

        #endregion

        #region OtherProtocol

        /// <summary>
        /// STARTINFO/flag/map: the opponent's country code is stored, and a map of -1 keeps the
        /// local mapIndex. This way the host keeps its pick and the other side takes the host's.
        /// </summary>
        void GetStartInfo(string[] message) {
            if(message.Length == 3) {
                ingamePVPData.otherFlag = message[1];
                int index = int.Parse(message[2]);
                ingamePVPData.mapIndex = (index == -1) ? ingamePVPData.mapIndex : index;
                ingamePVPData.isGetStartInfo = true;
                WaitInfo();
            }
        }

        /// <summary>
        /// BLOCK/x/y/hp from the opponent; a message with any part that does not parse is dropped.
        /// </summary>
        void CollisionBlock(string[] message) {
            if(message.Length == 4) {
                int x;
                int y;
                int hp;
                if (int.TryParse(message[1], out x) == false || int.TryParse(message[2], out y) == false || int.TryParse(message[3], out hp) == false) {
                    return;
                }

                CollisionMinimapBlock(x, y, hp);
            }
        }

        /// <summary>
        /// Out-of-range cells and cells already empty are ignored. HP at or below 0 empties the
        /// cell and removes it from the opponent's remaining blocks.
        /// </summary>
        void CollisionMinimapBlock(int x, int y, int hp) {
            if (x < 0 || x >= ingamePVPData.arrayMinimapData.GetLength(0) || y < 0 || y >= ingamePVPData.arrayMinimapData.GetLength(1)) {
                return;
            }
            var data = ingamePVPData.arrayMinimapData[x, y];
            if (data.type == BLOCK_TYPE.NONE) {
                return;
            }
            data.hp = hp;
            if (data.hp <= 0) {
                data.type = BLOCK_TYPE.NONE;
                ingamePVPData.listOtherBlock.Remove(data);
            }

            ingamePVPData.eventChangeMinimap.Invoke();
        }

        /// <summary>
        /// LIFE/n updates the opponent's displayed life count.
        /// </summary>
        void ChangeLife(string[] message) {
            if(message.Length == 2) {
                int life = int.Parse(message[1]);
                ingamePVPData.otherLife = life;
                ingamePVPData.eventChangeOtherLife.Invoke();
            }
        }

        /// <summary>
        /// CLEAR/time from the opponent. The host compares times. A non-host answers with FAIL when
        /// its end time is earlier than the round's start time, which holds when it has not
        /// finished since PLAY set startTime, and with its own CLEAR otherwise.
        /// </summary>
        void OtherClear(string[] message) {
            if(message.Length == 2) {
                float time = float.Parse(message[1], System.Globalization.CultureInfo.InvariantCulture);
                if (ingamePVPData.isHost) {
                    CalculateResult(time);
                }
                else {
                    float myPlayTime = ingamePVPData.endTime - ingamePVPData.startTime;
                    if (myPlayTime < 0) {
                        FailMission();
                    }
                    else {
                        ClearMission();
                    }
                }
            }
        }

        /// <summary>
        /// The host wins when the opponent reports a failure, at most once per round.
        /// </summary>
        void OtherFail(string[] message) {
            if (message.Length == 2) {
                float time = float.Parse(message[1], System.Globalization.CultureInfo.InvariantCulture);
                if (ingamePVPData.isHost) {
                    if (ingamePVPData.resultHostState == HOST_RESULT_STATE.SEND_RESULT) {
                        return;
                    }
                    ingamePVPData.resultHostState = HOST_RESULT_STATE.SEND_RESULT;
                    ResultWin();
                }
            }
        }

        /// <summary>
        /// Runs once per round. The host loses when it has not finished since the start, wins with
        /// a strictly shorter time, and loses on a tie or a longer time. Example: 40.2 against 41.0
        /// wins; 41.0 against 41.0 loses.
        /// </summary>
        void CalculateResult(float otherPlayTime) {
            if (ingamePVPData.resultHostState == HOST_RESULT_STATE.SEND_RESULT) {
                return;
            }
            ingamePVPData.resultHostState = HOST_RESULT_STATE.SEND_RESULT;

            float myPlayTime = ingamePVPData.endTime - ingamePVPData.startTime;

            if (myPlayTime < 0) {
                ResultLose();
            }
            else if (myPlayTime < otherPlayTime) {
                ResultWin();
            }
            else {
                ResultLose();
            }
        }

        /// <summary>
        /// The message carries the opponent's outcome, so a host win sends LOSE and a host loss
        /// sends WIN.
        /// </summary>
        void ResultWin() {
            SetResult(GAME_RESULT.CLEAR);
            SendMessage(string.Format("{0}/{1}", GPGS_RTM_MESSAGE_TYPE.RESULT, "LOSE"));
        }

        void ResultLose() {
            SetResult(GAME_RESULT.FAIL);
            SendMessage(string.Format("{0}/{1}", GPGS_RTM_MESSAGE_TYPE.RESULT, "WIN"));
        }

        /// <summary>
        /// Any value other than WIN counts as a loss.
        /// </summary>
        void RecieveResult(string[] message) {
            if(message.Length == 2) {
                string result = message[1];
                if(result == "WIN") {
                    SetResult(GAME_RESULT.CLEAR);
                }
                else {
                    SetResult(GAME_RESULT.FAIL);
                }
            }
        }

        void OtherRetry(string[] message) {
            ingamePVPData.isOtherRetry = true;
            if (ingamePVPData.isMyRetry) {
                ChangeState(GPGS_RTM_STATE.CHECK_HOST);
            }
        }
        #endregion

        /// <summary>
        /// The first result of a round sticks. Rewards and the win/loss record are applied before
        /// the result is stored and announced.
        /// </summary>
        void SetResult(GAME_RESULT result) {
            if (ingamePVPData.result != GAME_RESULT.NONE) {
                return;
            }

            SetReward(result);
            SetRecord(result);
            
            ingamePVPData.result = result;

            ingamePVPData.eventChangeResult.Invoke();
        }

        /// <summary>
        /// Win reward: remainBlock is this player's mission block total minus the opponent's blocks
        /// still standing. Breaking at least twice that many gives 100 coins, otherwise 50.
        /// Example: 40 in total with 30 standing gives 10, and 20 breaks earn 100. Coins go to both
        /// counters.
        /// </summary>
        void SetReward(GAME_RESULT result) {
            if (result == GAME_RESULT.CLEAR) {
                int remainBlock = Singleton<DataManager>.Instance.ingame.maxBreakBlock - ingamePVPData.listOtherBlock.Count;
                if (Singleton<DataManager>.Instance.ingame.breakBlock >= remainBlock * 2) {
                    ingamePVPData.reward = 100;
                }
                else {
                    ingamePVPData.reward = 50;
                }
                Singleton<ControlManager>.Instance.common.AddUICoin(ingamePVPData.reward);
                Singleton<ControlManager>.Instance.common.AddCoin(ingamePVPData.reward);
            }
        }

        /// <summary>
        /// Adds one to wins or losses and saves the PVP record.
        /// </summary>
        void SetRecord(GAME_RESULT result) {
            ingamePVPData.m_saveData.win += (result == GAME_RESULT.CLEAR) ? 1 : 0;
            ingamePVPData.m_saveData.lose += (result == GAME_RESULT.FAIL) ? 1 : 0;
            Singleton<SaveDataManager>.Instance.pvp.SaveData();
        }

        /// <summary>
        /// Counts as a loss only while the room is still connected.
        /// </summary>
        void Disconnected() {
            if (GPGSManager.Instance.IsRoomConnected()) {
                SetResult(GAME_RESULT.FAIL);
            }
        }

        #region CallBack
        /// <summary>
        /// A successful connection marks the opponent as present and starts host selection.
        /// </summary>
        void CallBackConnectResult(bool isConnect) {
            if (isConnect) {
                ingamePVPData.isOtherConnect = true;
                ChangeState(GPGS_RTM_STATE.CHECK_HOST);
            }
        }

        /// <summary>
        /// Keeps the full list, this player, and the first participant that is not this player as
        /// the opponent.
        /// </summary>
        void CallBackGetParticipant(List<GooglePlayGames.BasicApi.Multiplayer.Participant> participants, GooglePlayGames.BasicApi.Multiplayer.Participant myParticipant) {
            ingamePVPData.participants = participants;
            ingamePVPData.myParticipant = myParticipant;
            for(int i = 0, iMax = participants.Count; i < iMax; i++) {
                if(participants[i].Equals(myParticipant) == false) {
                    ingamePVPData.otherParticipant = participants[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Decodes UTF-8, splits on '/', and dispatches on the first part compared with the enum
        /// name; unknown types are skipped. eventRecieveMessage receives the raw text in every
        /// case.
        /// </summary>
        void CallballGetMessage(byte[] recieveMessage) {
            string message = System.Text.Encoding.UTF8.GetString(recieveMessage);

            Debug.Log("message = " + message);
            string[] arrayMessage = message.Split('/');
            if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.STARTINFO.ToString()) {
                GetStartInfo(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.BLOCK.ToString()) {
                CollisionBlock(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.LIFE.ToString()) {
                ChangeLife(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.CLEAR.ToString()) {
                OtherClear(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.FAIL.ToString()) {
                OtherFail(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.RESULT.ToString()) {
                RecieveResult(arrayMessage);
            }
            else if (arrayMessage[0] == GPGS_RTM_MESSAGE_TYPE.RETRY.ToString()) {
                OtherRetry(arrayMessage);
            }
            ingamePVPData.eventRecieveMessage.Invoke(message);
        }

        /// <summary>
        /// Ignored when this player chose to leave. Otherwise, leaving before the PVP state reaches
        /// CLEAR counts as a loss.
        /// </summary>
        void CallbackLeaveRoom() {
            if (ingamePVPData.state == GPGS_RTM_STATE.LEAVE_ROOM) {
                return;
            }
            if (CommonData.m_pvpState < PVP_GAME_STATE.CLEAR) {
                SetResult(GAME_RESULT.FAIL);
            }
        }

        /// <summary>
        /// The opponent left: the room is left, a pending retry turns into a new match search, and
        /// an unfinished round counts as a win for this player.
        /// </summary>
        void CallBackLeaveOther() {
            ingamePVPData.isOtherConnect = false;
            ChangeState(GPGS_RTM_STATE.LEAVE_ROOM);
            if (ingamePVPData.isMyRetry) {
                ingamePVPData.isMyRetry = false;
                ChangeState(GPGS_RTM_STATE.MATCH_FIND);
            }
            if (CommonData.m_pvpState < PVP_GAME_STATE.CLEAR) {
                SetResult(GAME_RESULT.CLEAR);
            }
            ingamePVPData.eventChangeDisConnect.Invoke();
        }
        #endregion
    }

    #endregion

    #region Item

    /// <summary>
    /// Drop item catalogue built from the item tables.
    /// </summary>
    public class Item {
        DataManager.Item itemData;

        public Item() {
        }

        public void Init() {
            itemData = Singleton<DataManager>.Instance.item;
            LoadData();
        }

        /// <summary>
        /// Table and image rows pair by position, and the mineral drop is cached for direct access.
        /// </summary>
        void LoadData() {
            itemData.arrayDropItemData = new GameDropItemData[Singleton<TableDataManager>.Instance.item.m_arrayItemData.Length];

            int index = 0;
            for(int i = 0, iMax = Singleton<TableDataManager>.Instance.item.m_arrayItemData.Length;i<iMax;i++) {
                itemData.arrayDropItemData[index] = new GameDropItemData(Singleton<TableDataManager>.Instance.item.m_arrayItemData[i], Singleton<TableDataManager>.Instance.item.m_arrayItemImageData[i]);
                index++;
            }

            itemData.dropMineralData = itemData.GetDropItemByType(ITEM_TYPE.MINERAL);
        }
    }

    #endregion

    #region Mission

    /// <summary>
    /// Missions with counters and reward states, backed by save data.
    /// </summary>
    public class Mission {
        DataManager.Mission missionData;

        public Mission() {
        }

        public void Init() {
            missionData = Singleton<DataManager>.Instance.mission;
            LoadData();
        }

        void LoadData() {
            missionData.m_arrayMission = new MissionData[Singleton<TableDataManager>.Instance.mission.m_arrayMission.Length];
            for (int i = 0, iMax = missionData.m_arrayMission.Length; i < iMax; i++) {
                missionData.m_arrayMission[i] = new MissionData(Singleton<TableDataManager>.Instance.mission.m_arrayMission[i], Singleton<SaveDataManager>.Instance.mission.GetMissionDataByIndex(Singleton<TableDataManager>.Instance.mission.m_arrayMission[i].index));
            }

            CheckEnableReward();
        }

        /// <summary>
        /// Daily reset for visit missions only; other missions keep their progress.
        /// </summary>
        public void DayRefresh() {
            for(int i = 0, iMax = missionData.m_arrayMission.Length; i < iMax; i++) {
                if(missionData.m_arrayMission[i].type == MISSION_TYPE.VISIT) {
                    missionData.m_arrayMission[i].saveData.count = 0;
                    missionData.m_arrayMission[i].saveData.state = MISSION_REWARD_STATE.READY;
                }
            }

            CheckEnableReward();
        }

        /// <summary>
        /// Claims only from REWARD_ENABLE. A gathering mission subtracts maxCount and can be
        /// claimed again: with a max of 10 and 23 counted, 13 are left, and CheckRewardState makes
        /// it claimable again at once. Other types become REWARD_ALREADY. Coins go to the real
        /// balance only.
        /// </summary>
        public bool GetReward(MissionData rewardMissionData) {
            if(rewardMissionData.saveData.state == MISSION_REWARD_STATE.REWARD_ENABLE) {
                if (rewardMissionData.type == MISSION_TYPE.GATHERING) {
                    
                    rewardMissionData.saveData.count -= rewardMissionData.maxCount;
                }
                
                rewardMissionData.saveData.rewardCount++;
                rewardMissionData.saveData.state = (rewardMissionData.type == MISSION_TYPE.GATHERING) ? MISSION_REWARD_STATE.READY : MISSION_REWARD_STATE.REWARD_ALREADY;
                Singleton<ControlManager>.Instance.common.AddCoin(rewardMissionData.reward);
                CheckRewardState(rewardMissionData);
                CheckEnableReward();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds to the mission for the detail type, then updates its state and the global reward
        /// flag.
        /// </summary>
        public void AddCount(MISSION_DETAIL_TYPE type, int count = 1) {
            var mission = missionData.GetMissioinDataFromDetailType(type);
            mission.saveData.count += count;
            CheckRewardState(mission);
            CheckEnableReward();
        }

        /// <summary>
        /// Sets the count to 1, not +1, and only while the mission is NONE or READY, so later
        /// purchases change nothing.
        /// </summary>
        public void FirstPurchase() {
            var mission = missionData.GetMissioinDataFromDetailType(MISSION_DETAIL_TYPE.FIRST_PURCHASE);
            if(mission.saveData.state == MISSION_REWARD_STATE.NONE || mission.saveData.state == MISSION_REWARD_STATE.READY) {
                mission.saveData.count = 1;
                CheckRewardState(mission);
                CheckEnableReward();
            }
        }

        /// <summary>
        /// Counts a page visit only while READY, so visits after the goal is met do not add up
        /// before the claim.
        /// </summary>
        public void VisitPage(MISSION_DETAIL_TYPE type) {
            var mission = missionData.GetMissioinDataFromDetailType(type);

            if(mission.saveData.state != MISSION_REWARD_STATE.READY) {
                return;
            }

            mission.saveData.count++;
            CheckRewardState(mission);
            CheckEnableReward();
        }

        /// <summary>
        /// The clear-chapter mission is found by chapter index, so each chapter has its own
        /// counter.
        /// </summary>
        public void ClearChapter(int chapterIndex) {
            var mission = missionData.GetClearChapterMissioinDataFromChapterIndex(chapterIndex);
            mission.saveData.count++;
            CheckRewardState(mission);
            CheckEnableReward();
        }

        /// <summary>
        /// The flag is true when any mission is claimable. The event fires even when the flag did
        /// not change.
        /// </summary>
        void CheckEnableReward() {
            missionData.m_isEnableReward = false;
            for(int i = 0, iMax = missionData.m_arrayMission.Length; i < iMax; i++) {
                if(missionData.m_arrayMission[i].saveData.state == MISSION_REWARD_STATE.REWARD_ENABLE) {
                    missionData.m_isEnableReward = true;
                    break;
                }
            }
            missionData.m_eventChangeRewardEnable.Invoke();
        }

        /// <summary>
        /// Gathering missions are recomputed from the count each time. Other missions keep
        /// REWARD_ALREADY once claimed.
        /// </summary>
        void CheckRewardState(MissionData missionData) {
            if (missionData.type == MISSION_TYPE.GATHERING) {
                missionData.saveData.state = (missionData.saveData.count >= missionData.maxCount) ? MISSION_REWARD_STATE.REWARD_ENABLE : MISSION_REWARD_STATE.READY;
            }
            else if (missionData.saveData.state != MISSION_REWARD_STATE.REWARD_ALREADY) {
                missionData.saveData.state = (missionData.saveData.count >= missionData.maxCount) ? MISSION_REWARD_STATE.REWARD_ENABLE : MISSION_REWARD_STATE.READY;
            }
        }
    }

    #endregion

    #region MyInfo

    /// <summary>
    /// Player statistics counters backed by save data.
    /// </summary>
    public class MyInfo {
        DataManager.MyInfo myInfoData;

        public MyInfo() {
        }

        public void Init() {
            myInfoData = Singleton<DataManager>.Instance.myInfo;

            LoadData();
        }

        void LoadData() {
            myInfoData.m_arrayMyInfo = new MyInfoData[Singleton<TableDataManager>.Instance.myInfo.m_arrayMyInfo.Length];

            for (int i = 0, iMax = myInfoData.m_arrayMyInfo.Length; i < iMax; i++) {
                myInfoData.m_arrayMyInfo[i] = new MyInfoData(Singleton<TableDataManager>.Instance.myInfo.m_arrayMyInfo[i], Singleton<SaveDataManager>.Instance.myInfo.GetMyInfoByIndex(Singleton<TableDataManager>.Instance.myInfo.m_arrayMyInfo[i].index));
            }
        }

        /// <summary>
        /// Adds to the statistic of the given type; no save call is made here.
        /// </summary>
        public void AddMyInfo(MYINFO_TYPE type, int count = 1) {
            var infoData = myInfoData.GetMyInfoDataByType(type);
            infoData.saveData.count += count;
        }

        /// <summary>
        /// Chapter statistics are set to 1 rather than increased, so clearing a chapter again keeps
        /// the value at 1.
        /// </summary>
        public void AddMyInfoChapter(int chapter) {
            var infoData = myInfoData.GetMyInfoDataByTypeChapter(chapter);
            infoData.saveData.count = 1;
        }
    }

    #endregion

    #region Object

    /// <summary>
    /// Static catalogues of objects, monster gates, monsters and bosses.
    /// </summary>
    public class Object {
        DataManager.Object objectData;

        public Object() {
        }

        public void Init() {
            objectData = Singleton<DataManager>.Instance.objecjtData;
            LoadData();
        }

        /// <summary>
        /// Four catalogues are built from the tables, with images looked up by each row's index;
        /// bosses have no image lookup.
        /// </summary>
        void LoadData() {
            objectData.m_arrayObjectData = new ObjectData[Singleton<TableDataManager>.Instance.objectData.m_arrayObjectData.Length];

            for(int i = 0, iMax = objectData.m_arrayObjectData.Length;i<iMax;i++) {
                objectData.m_arrayObjectData[i] = new ObjectData(Singleton<TableDataManager>.Instance.objectData.m_arrayObjectData[i], Singleton<TableDataManager>.Instance.objectData.GetObjectImageDataToIndex(Singleton<TableDataManager>.Instance.objectData.m_arrayObjectData[i].index));
            }

            objectData.m_arrayMonsterGateData = new MonsterGateData[Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterGateData.Length];

            for (int i = 0, iMax = objectData.m_arrayMonsterGateData.Length; i < iMax; i++) {
                objectData.m_arrayMonsterGateData[i] = new MonsterGateData(Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterGateData[i], Singleton<TableDataManager>.Instance.objectData.GetMonsterGateImageDataToIndex(Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterGateData[i].index));
            }

            objectData.m_arrayMonsterData = new MonsterData[Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterData.Length];

            for (int i = 0, iMax = objectData.m_arrayMonsterData.Length; i < iMax; i++) {
                objectData.m_arrayMonsterData[i] = new MonsterData(Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterData[i], Singleton<TableDataManager>.Instance.objectData.GetMonsterImageDataToIndex(Singleton<TableDataManager>.Instance.objectData.m_arrayMonsterData[i].index));
            }


            objectData.m_arrayBossData = new BossData[Singleton<TableDataManager>.Instance.objectData.m_arrayBossData.Length];

            for (int i = 0, iMax = objectData.m_arrayBossData.Length; i < iMax; i++) {
                objectData.m_arrayBossData[i] = new BossData(Singleton<TableDataManager>.Instance.objectData.m_arrayBossData[i]);
            }
        }
    }

    #endregion

    #region Shop

    /// <summary>
    /// Shop items, with purchase handling.
    /// </summary>
    public class Shop {
        DataManager.Shop shopData;

        public Shop() {

        }

        public void Init() {
            shopData = Singleton<DataManager>.Instance.shop;
            LoadData();
        }

        /// <summary>
        /// Normal shop items come from the table alone, while special items also get save data for
        /// their buy count.
        /// </summary>
        void LoadData() {
            shopData.m_arrayShopData = new ShopItemData[Singleton<TableDataManager>.Instance.shop.m_arrayShopData.Length];
            shopData.m_arraySpecialShopData = new ShopItemData[Singleton<TableDataManager>.Instance.shop.m_arraySpecialShopData.Length];

            for(int i = 0, iMax = shopData.m_arrayShopData.Length; i < iMax;i++) {
                shopData.m_arrayShopData[i] = new ShopItemData(Singleton<TableDataManager>.Instance.shop.m_arrayShopData[i]);
            }

            for (int i = 0, iMax = shopData.m_arraySpecialShopData.Length; i < iMax; i++) {
                shopData.m_arraySpecialShopData[i] = new ShopItemData(Singleton<TableDataManager>.Instance.shop.m_arraySpecialShopData[i], Singleton<SaveDataManager>.Instance.shop.GetSpecialShopByIndex(Singleton<TableDataManager>.Instance.shop.m_arraySpecialShopData[i].index));
            }
        }

        /// <summary>
        /// Unknown IDs are ignored. Coin packs add their bonus percentage with integer math: 1000
        /// at 15 percent gives 1150, and 333 at 10 percent gives 366. Any recognised purchase
        /// counts for the first-purchase mission.
        /// </summary>
        public void PurchaseItem(string inappID) {
            var shopItemData = shopData.GetShopItemDataByID(inappID);
            
            if (shopItemData == null) {
                return;
            }
            if (shopItemData.itemType == SHOP_ITEM_TYPE.COINGET) {
                int coins = shopItemData.coins + (shopItemData.coins * shopItemData.bonusPercent / 100);
                if (shopItemData.shopType == SHOP_TYPE.SPECIAL) {
                    shopItemData.saveData.buyCount++;
                    shopData.m_eventChangeSpecialShop.Invoke();
                }

                Singleton<ControlManager>.Instance.common.AddUICoin(coins);
                Singleton<ControlManager>.Instance.common.AddCoin(coins);
            }
            else if (shopItemData.itemType == SHOP_ITEM_TYPE.REMOVEADS) {
                Singleton<ControlManager>.Instance.common.SetRemoveAds(true);
            }
            Singleton<ControlManager>.Instance.mission.FirstPurchase();
        }
    }

    #endregion

    #region Stage

    /// <summary>
    /// Chapter and level progress, level selection, and clear handling.
    /// </summary>
    public class Stage {
        DataManager.Stage stageData;

        public Stage() {
        }

        public void Init() {
            stageData = Singleton<DataManager>.Instance.stage;
            LoadData();
        }

        /// <summary>
        /// Each chapter receives the running number of its first level. Example: with 10 levels in
        /// chapter 1, chapter 2 starts at 11.
        /// </summary>
        void LoadData() {
            int startLevelIndex = 1;
            stageData.arrayChapter = new ChapterData[Singleton<TableDataManager>.Instance.stage.m_arrayChapter.Length];
            for (int i = 0, iMax = stageData.arrayChapter.Length; i < iMax; i++) {
                stageData.arrayChapter[i] = new ChapterData(startLevelIndex, Singleton<TableDataManager>.Instance.stage.m_arrayChapter[i], Singleton<SaveDataManager>.Instance.stage.GetChapterDataByIndex(Singleton<TableDataManager>.Instance.stage.m_arrayChapter[i].index));
                startLevelIndex += Singleton<TableDataManager>.Instance.stage.m_arrayChapter[i].levels;
            }
        }

        /// <summary>
        /// Counts mission blocks on the level's map and uses that count as the brick break target
        /// for whichever mission slots are brick break. With no brick break mission, the targets
        /// are left as they are.
        /// </summary>
        public void CalculateBrickBreakTargetCount(LevelData levelData) {
            int count = 0;
            if (levelData.mission1 == LEVEL_MISSION_TYPE.BRICK_BREAK || levelData.mission2 == LEVEL_MISSION_TYPE.BRICK_BREAK) {
                for (int i = 0, iMax = levelData.GetMapData.blocks.Length; i < iMax; i++) {
                    if (Singleton<DataManager>.Instance.block.GetBlockDataByType(levelData.GetMapData.blocks[i].type).isMissionBlock) {
                        count++;
                    }
                }
            }
            if (levelData.mission1 == LEVEL_MISSION_TYPE.BRICK_BREAK) {
                levelData.missionTarget1 = count;
            }
            if (levelData.mission2 == LEVEL_MISSION_TYPE.BRICK_BREAK) {
                levelData.missionTarget2 = count;
            }
        }

        /// <summary>
        /// Order matters: the star record and the clear-level mission run before the level becomes
        /// CLEAR, because the mission counts only a first clear. Then the next level opens; after
        /// the last level of a chapter, the chapter is cleared and the next chapter and its level 1
        /// open. Equipment unlocks are rechecked at the end.
        /// </summary>
        public void ClearLevel() {
            SetClearStar();
            AddMissionClearLevel(CommonData.m_selectChapter, CommonData.m_selectLevel);
            SetLevelState(CommonData.m_selectChapter, CommonData.m_selectLevel, STAGE_STATE.CLEAR);

            LevelData nextLevelData = stageData.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel + 1);
            ChapterData nextChapterData = stageData.GetChapterDataByIndex(CommonData.m_selectChapter + 1);

            if (nextLevelData != null) {
                if (nextLevelData.saveData.state == STAGE_STATE.CLOSE) {
                    SetLevelState(CommonData.m_selectChapter, CommonData.m_selectLevel + 1, STAGE_STATE.OPEN);
                }
            }
            else {
                ClearChapter();
                if (nextChapterData != null && nextChapterData.saveData.state == STAGE_STATE.CLOSE) {
                    SetChapterState(CommonData.m_selectChapter + 1, STAGE_STATE.OPEN);
                    SetLevelState(CommonData.m_selectChapter + 1, 1, STAGE_STATE.OPEN);
                }
            }

            Singleton<ControlManager>.Instance.equipment.CheckOpenEquipItem();
        }

        /// <summary>
        /// Runs its effects on the first clear only: chapter reward coins, mission, statistic,
        /// achievement, and the flag that the round cleared a chapter.
        /// </summary>
        void ClearChapter() {
            ChapterData chapterData = stageData.GetChapterDataByIndex(CommonData.m_selectChapter);
            if (chapterData.saveData.state != STAGE_STATE.CLEAR) {
                Singleton<ControlManager>.Instance.common.AddCoin(chapterData.clearReward);
                chapterData.saveData.state = STAGE_STATE.CLEAR;
                Singleton<ControlManager>.Instance.mission.ClearChapter(CommonData.m_selectChapter);
                Singleton<ControlManager>.Instance.myInfo.AddMyInfoChapter(CommonData.m_selectChapter);
                GPGSManager.Instance.AchivementClearChapter(CommonData.m_selectChapter);
                Singleton<DataManager>.Instance.ingame.isClearChapter = true;
            }
        }

        /// <summary>
        /// Keeps the best star count for the level.
        /// </summary>
        void SetClearStar() {
            LevelData clearLevelData = stageData.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
            if (clearLevelData.saveData.star < Singleton<DataManager>.Instance.ingame.clearStar) {
                clearLevelData.saveData.star = Singleton<DataManager>.Instance.ingame.clearStar;
            }
        }

        /// <summary>
        /// The last open chapter is the one before the first closed chapter; within it, the last
        /// open level is the one before the first closed level. Example: chapters 1 and 2 open with
        /// 3 closed, and levels 1 to 4 of chapter 2 open with 5 closed, give level 2-4.
        /// </summary>
        public LevelData GetLastOpenLevelData() {
            ChapterData chapterData = null;
            LevelData levelData = null;

            for (int i = 0, iMax = stageData.arrayChapter.Length; i < iMax; i++) {
                if (stageData.arrayChapter[i].saveData.state == STAGE_STATE.CLOSE) {
                    break;
                }
                chapterData = stageData.arrayChapter[i];
            }

            for (int i = 0, iMax = chapterData.arrayLevel.Length; i < iMax; i++) {
                if (chapterData.arrayLevel[i].saveData.state == STAGE_STATE.CLOSE) {
                    break;
                }
                levelData = chapterData.arrayLevel[i];
            }

            return levelData;
        }

        /// <summary>
        /// Selects the furthest open level found by GetLastOpenLevelData.
        /// </summary>
        public void SetLastLevel() {
            LevelData levelData = GetLastOpenLevelData();
            CommonData.SetSelectChapter(levelData.chapter);
            CommonData.SetSelectLevel(levelData.level);
        }

        /// <summary>
        /// Checks existence only, not whether the chapter is open.
        /// </summary>
        public bool IsEnableChapter(int chapter) {
            return stageData.GetChapterDataByIndex(chapter) != null;
        }

        bool IsEnableLevel(int chapter, int level) {
            return stageData.GetLevelData(chapter, level) != null;
        }

        /// <summary>
        /// Moves the selection only when the previous chapter exists, and reports whether it moved.
        /// </summary>
        public bool SetPrevChapter() {
            bool isEnable = IsEnableChapter(CommonData.m_selectChapter - 1);
            if (isEnable) {
                CommonData.SetSelectChapter(CommonData.m_selectChapter - 1);
            }
            return isEnable;
        }

        public bool SetNextChapter() {
            bool isEnable = IsEnableChapter(CommonData.m_selectChapter + 1);
            if (isEnable) {
                CommonData.SetSelectChapter(CommonData.m_selectChapter + 1);
            }
            return isEnable;
        }

        /// <summary>
        /// Steps to the next level, or to level 1 of the next chapter after the last level, and
        /// returns false at the end. Open state is not checked.
        /// </summary>
        public bool SetNextLevel() {
            LevelData levelData = stageData.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel + 1);
            if (levelData == null) {
                ChapterData chapterData = stageData.GetChapterDataByIndex(CommonData.m_selectChapter + 1);
                if (chapterData != null) {
                    CommonData.SetSelectChapter(CommonData.m_selectChapter + 1);
                    CommonData.SetSelectLevel(1);
                    return true;
                }
                return false;
            }
            CommonData.SetSelectLevel(CommonData.m_selectLevel + 1);
            return true;
        }

        void SetChapterState(int chapter, STAGE_STATE state) {
            ChapterData data = stageData.GetChapterDataByIndex(chapter);
            data.saveData.state = state;
        }

        /// <summary>
        /// Analytics record a clear only on the first change to CLEAR.
        /// </summary>
        void SetLevelState(int chapter, int level, STAGE_STATE state) {
            LevelData data = stageData.GetLevelData(chapter, level);
            if (state == STAGE_STATE.CLEAR && data.saveData.state != STAGE_STATE.CLEAR) {
                Singleton<AnalyticsManager>.Instance.ClearLevel(CommonData.m_selectChapter, CommonData.m_selectLevel);
            }
            data.saveData.state = state;
        }

        /// <summary>
        /// Must run before SetLevelState marks the level CLEAR, as ClearLevel does.
        /// </summary>
        void AddMissionClearLevel(int chapter, int level) {
            LevelData data = stageData.GetLevelData(chapter, level);
            if (data.saveData.state != STAGE_STATE.CLEAR) {
                Singleton<ControlManager>.Instance.mission.AddCount(MISSION_DETAIL_TYPE.STAGE_CLEAR, 1);
            }
        }
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Tutorial selection and completion flags.
    /// </summary>
    public class Tutorial {
        DataManager.Tutorial tutorialData;

        public Tutorial() {
        }

        public void Init() {
            tutorialData = Singleton<DataManager>.Instance.tutorial;
        }

        /// <summary>
        /// Holds one callback; a new call replaces the previous one.
        /// </summary>
        public void SetOnComplete(UnityEngine.Events.UnityAction onComplete) {
            tutorialData.actionCompleteTutorial = onComplete;
        }

        public void SetTutorial(TUTORIAL_TYPE type) {
            tutorialData.tutorialType = type;
        }

        /// <summary>
        /// A tutorial's completion is stored in PlayerPrefs under the name of its enum value.
        /// </summary>
        public bool IsTutorialClear(TUTORIAL_TYPE type) {
            return PlayerPrefs.GetInt(type.ToString(), 0) == 1;
        }

        /// <summary>
        /// Showing a tutorial marks it complete at once.
        /// </summary>
        public void ShowTutorial(TUTORIAL_TYPE type) {
            PlayerPrefs.SetInt(type.ToString(), 1);
        }
    }

    #endregion
}

/*
 * Plays the game's background music and sound effects, gated by the music and effect settings held
 * in the DataManager common data. Init must run first: it hooks the music setting's change event,
 * applies the current mute state, and loads every effect clip through AudioCenter, keeping the
 * returned int handles in fields. PlayEffectSound then maps each enum value to one of those
 * handles, with several values sharing a handle, and PlayUISound plays the button handle. Music
 * goes through a single AudioSource whose mute flag, not stopping and starting, carries the
 * setting, so the track keeps running while silenced.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Effect keys passed to PlayEffectSound, where each declared member has its own case, though
    /// several cases play the same loaded clip. Members take implicit values in declaration order,
    /// so inserting one renumbers every member after it, and anything holding these as ints would
    /// then name a different sound.
    /// </summary>
    public enum SOUND_EFFECT_TYPE
    {
        LOGO,
        DAILY_BONUS,
        GET_COIN_ONE,
        GET_COIN_MANY,
        STAGE_CLEAR,
        STAGE_FAIL,
        CHAPTER_CLEAR,
        COLLISION_BRICK_HP_1,
        COLLISION_BRICK_HP_2,
        COLLISION_BRICK_HP_3,
        COLLISION_BRICK_HP_4,
        COLLISION_BRICK_HP_5,
        OPEN_PASSWORD,
        COLLISION_PASSWORD,
        COLLISION_METEOR,
        COLLISION_BLACKHALL,
        COLLISION_OBJECT,
        SPWAN_MONSTER,
        EXPLOSION_MONSTER,
        SPWAN_BOSS,
        GET_ITEM,
        COLLISION_BIG_BALL,
        SHOT_BULLET,
        CREATE_GUADIANNET,
        SHOT_LIGHTNING,

        BAR_SIZE_UP,        // Bar Size Up™ Sound FX
        BAR_SIZE_DOWN,      // Bar Size Down™ Sound FX
        BAR_EXPLOSION,      // Bar Explosion™ Sound FX
        COLLISION_COIN_BLOCK,  // 브릭 파괴 : 코인
        COLLISION_BOSS,     // 보스에게 공이 부딪히는 경우
        OPEN_POPUP_DIE,     // 게임 오버때 사망한 Open Popup
        SHOT_LASER,         //( Bombmon) 폭탄몬스터 공격
        COLLISION_MONSTER_GATE, // 몬스터게이트
        COLLISION_MONSTER,      // 몬스터이동시
        COMPLETE_TARGET,        // 스테이지 클리어 - 타겟 달성 SFX
        BALL_SPEED_UP,          // 공 속도 업!! SFX
        BALL_SPEED_DOWN,        // 공 속도 다운!! SFX
        BALL_ADD,               // 공 증가!! SFX
        BALL_SIZE_UP,
        BALL_SIZE_DOWN,
        BALL_POWER_UP,          // 공 Power 파워!! SFX
        BAR_REVERSE,            // 바 리버스!! SFX

        LASER_READY,    // 레이저 레디!! SFX
        AUTO_ON,        // 오토 온!! SFX
        AUTO_OFF,       // 오토 오프!!SFX
        TIME_HURRY,     // 시간 하락!!SFX
        TIME_OUT,       // 시간 다옴!!SFX
        COIN_BLOCK,     // 숫자 카운팅!!SFX
        CONSTELLATION_MINERAL,  // 별자리 광물!!SFX
        CONSTELLATION_COMPLETE, // 별자리 완성!!SFX
        COUNTDOWN,      // 321 카운트 다운!!SFX

        PVP_WIN,        // pvp승리!!SFX
        PVP_LOSE,

        TUTORIAL,
        POPUP_TARGET,   // 타겟 달성팝업
    }

    /// <summary>
    /// Music keys for PlayBGM, which tests only for MAIN; any other value, CONSTELLATION included,
    /// selects m_clipBGMConstellation.
    /// </summary>
    public enum SOUND_BGM_TYPE
    {
        MAIN,
        CONSTELLATION,
    }

    /// <summary>
    /// UI keys for PlayUISound; that method does not branch on the value, so NONE, OK and CANCEL
    /// all play the same button clip.
    /// </summary>
    public enum SOUND_UI_TYPE
    {
        NONE,
        OK,
        CANCEL,
    }



    /// <summary>
    /// Cached target of Instance; once the component is destroyed, Unity's overloaded null
    /// comparison reports it as null and the getter searches again.
    /// </summary>
    private static SoundManager instance;
    /// <summary>
    /// Returns the scene's SoundManager, searching with FindObjectOfType only while the cache is
    /// empty and, when none exists, creating a GameObject named SoundManager. Unlike MonoSingleton
    /// this getter does not call DontDestroyOnLoad itself; the new component's Awake runs during
    /// AddComponent and does it there.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
                if(instance == null)
                {
                    GameObject obj = new GameObject("SoundManager");
                    instance = obj.AddComponent<SoundManager>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Music source; it must be assigned before Init, MuteBGM or PlayBGM run, since each reads or
    /// writes its mute flag or clip, and a component created by the Instance getter starts with it
    /// unset.
    /// </summary>
    public AudioSource m_sourceBGM;
    
    /// <summary>
    /// PlayBGM plays this clip for MAIN and m_clipBGMConstellation for every other music type.
    /// </summary>
    public AudioClip m_clipBGM;
    public AudioClip m_clipBGMConstellation;

    /// <summary>
    /// Handles returned by AudioCenter.LoadSound, one per effect file; every one stays at the int
    /// default 0 until LoadSFXSound fills it, so an effect requested before Init passes 0 to
    /// AudioCenter.
    /// </summary>
    private int m_audioLogo;
    /// <summary>
    /// Also played for the TUTORIAL effect.
    /// </summary>
    private int m_audioDailyBonus;
    /// <summary>
    /// Played by PlayUISound for every UI type and by the COMPLETE_TARGET effect.
    /// </summary>
    private int m_audioButton;
    private int m_audioGetCoin;
    private int m_audioGetCoins;

    private int m_audioTargetPopup;         // TargetPopup Sound FX
    private int m_audioHP1;                 // HP 1 이미지 사운드
    private int m_audioHP2;                 // HP 2 이미지 사운드
    private int m_audioHP3;                 // HP 3 이미지 사운드
    private int m_audioHP4;                 // HP 4 이미지 사운드
    private int m_audioHP5;                 // HP 5 이미지 사운드
    
    private int m_audioOpenPassword;
    private int m_audioCollsionPassword;
    private int m_audioCollisionMeteor;
    private int m_audioCollisionBlackhall;
    private int m_audioCollisionObject;

    private int m_audioSpwanMonster;
    private int m_audioExplosionMonster;
    private int m_audioSpwanBoss;
    private int m_audioGetItem;

    private int m_audioBicBallCollision;
    private int m_audioBullet;
    private int m_audioGurdiannet;
    private int m_audioLightning;
    private int m_audioStageFail;

    /// <summary>
    /// Besides the bar size effects, these two handles also serve the ball speed, ball size and
    /// ball power keys and AUTO_ON and AUTO_OFF in PlayEffectSound.
    /// </summary>
    private int m_audioBarSizeUp;           // Bar Size Up™ Sound FX
    private int m_audioBarSizeDown;         // Bar Size Down™ Sound FX
    private int m_audioBarExplosion;        // Bar Explosion™ Sound FX

    /// <summary>
    /// Shared by the COLLISION_COIN_BLOCK and COIN_BLOCK effects.
    /// </summary>
    private int m_audioCoinBlock;
    private int m_audioCollisionBoss;
    private int m_audioDiePopup;            //( Gameover ) 게임오버 시 나타나는 Die Popup 사운드
    private int m_audioShotLaser;           //( Bombmon) 폭탄몬스터 공격
    private int m_audioCollisionMonsterGate;// ( Monctergate) 몬스터게이트애 충돌하는 사운드
    private int m_audioCollisionMonster;    //. (Monstermove ) 몬스터이 움직일 때마다 발생하는 사운드
    /// <summary>
    /// Played for the PVP_WIN effect.
    /// </summary>
    private int m_audioCompliment;          //( Levelclear ) 레벨 클리어

    /// <summary>
    /// Played for the STAGE_CLEAR effect.
    /// </summary>
    private int m_audioLevelClear;          // 반짝거리는 사운드
    private int m_audioChapterClear;        // 별 8개 반짝할 때 사운드

    private int m_audioBallScatter;         // 공 증가!! SFX
    private int m_audioReverse;             // Bar Reverse!! SFX

    private int m_audioLaserReady;          // 레이저 레디!! SFX
    private int m_audioTimeHurry;           // 시간 하락!!SFX
    private int m_audioTimeOut;             // 시간 다옴!!SFX
    private int m_audioConstellationMineral; // 별자리 광물!!SFX
    private int m_audioConstellationComplete;// 별자리 완성!!SFX
    private int m_audioCountDown;           // 321 카운트 다운!!SFX

    /// <summary>
    /// Played for the POPUP_TARGET effect.
    /// </summary>
    private int m_audioTargetPopupNew;      // 타겟 달성 팝업 새 버전

    /// <summary>
    /// Keeps this object across scene loads, both for a SoundManager placed in a scene and for one
    /// created by Instance, since AddComponent runs Awake immediately.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Prepares the manager and should run once before any playback. It subscribes BGMOnOff to the
    /// music setting's change event so later toggles update the mute flag, applies the current
    /// setting at once instead of waiting for the next event, then loads the effect clips. A
    /// repeated call adds a second listener, which only reapplies the same mute value, and reruns
    /// every LoadSound call.
    /// </summary>
    public void Init()
    {
        Singleton<DataManager>.Instance.common.eventChangeBGM.AddListener(BGMOnOff);
        BGMOnOff();

        LoadSFXSound();
    }

    /// <summary>
    /// Lets a caller mute music for its own reason on top of the setting: the source is muted when
    /// isMute is true or the setting is off, so MuteBGM(false) with the setting off still leaves it
    /// muted. BGMOnOff writes the flag from the setting alone, so a later change of the setting
    /// undoes an earlier MuteBGM(true).
    /// </summary>
    public void MuteBGM(bool isMute)
    {
        m_sourceBGM.mute = isMute || !Singleton<DataManager>.Instance.common.BGMOn;
    }

    // SFX Sound FILE 을 로딩
    private void LoadSFXSound()
    {
        // Each file name goes to AudioCenter.LoadSound once here and the handle is kept, so
        // PlayEffectSound only passes stored handles and does no lookup by name when playing.
        m_audioLogo = AudioCenter.Instance.LoadSound("02_Logo");                    // 로고 사운드
        m_audioDailyBonus = AudioCenter.Instance.LoadSound("03_Dailybonus");        // Daily Bonus 보상을 받으면 나타나는 사운드
        m_audioButton = AudioCenter.Instance.LoadSound("04_Normalbutton");          // 버튼 클릭시 나타나는 사운드
        m_audioGetCoin = AudioCenter.Instance.LoadSound("05_Coin");                 // 코인 획득 사운드(경로, 골드바, 캔디)
        m_audioGetCoins = AudioCenter.Instance.LoadSound("06_Coins");               // 코인 획득 사운드(나타날 때 사운드)

        m_audioTargetPopup = AudioCenter.Instance.LoadSound("07_Target_popup");     // TargetPopup Sound FX
        m_audioHP1 = AudioCenter.Instance.LoadSound("08_Ball_impact1");             // HP 1 이미지 사운드
        m_audioHP2 = AudioCenter.Instance.LoadSound("09_Ball_impact2");             // HP 2 이미지 사운드
        m_audioHP3 = AudioCenter.Instance.LoadSound("10_Ball_impact3");             // HP 3 이미지 사운드
        m_audioHP4 = AudioCenter.Instance.LoadSound("11_Ball_impact4");             // HP 4 이미지 사운드
        m_audioHP5 = AudioCenter.Instance.LoadSound("12_Ball_impact5");             // HP 5 이미지 사운드

        m_audioOpenPassword = AudioCenter.Instance.LoadSound("13_Password_open");       // 비밀번호로 들어가는 사운드
        m_audioCollsionPassword = AudioCenter.Instance.LoadSound("14_Target_object");   // 아이템 획득 (비밀번호)
        m_audioCollisionMeteor = AudioCenter.Instance.LoadSound("15_Target_object");    // 아이템 획득(메테오)
        m_audioCollisionBlackhall = AudioCenter.Instance.LoadSound("16_BlockHole");     // 아이템 획득(블랙홀)
        m_audioCollisionObject = AudioCenter.Instance.LoadSound("17_Object");           // 아이템 획득(장애물)

        m_audioSpwanMonster = AudioCenter.Instance.LoadSound("18_Monster_spawn");       // 몬스터 소환시 나타나는 사운드
        m_audioExplosionMonster = AudioCenter.Instance.LoadSound("19_Monster_explosion");// 몬스터 사망
        m_audioSpwanBoss = AudioCenter.Instance.LoadSound("20_Boss");                   // 보스 스폰 경고
        m_audioGetItem = AudioCenter.Instance.LoadSound("21_ItemGet");                  // 아이템 획득

        m_audioBicBallCollision = AudioCenter.Instance.LoadSound("22_Ball_extension"); // 자이언트 공이 지나기는 사운드
        m_audioBullet = AudioCenter.Instance.LoadSound("23_Bullet");                     // TNT몬스터 총알 발사 사운드
        m_audioGurdiannet = AudioCenter.Instance.LoadSound("24_GurdianNet");            // 가디언몬스터 그물 발사 사운드
        m_audioLightning = AudioCenter.Instance.LoadSound("25_Lightning");              // 썬더몬스터 번개 쏘는 사운드
        m_audioStageFail = AudioCenter.Instance.LoadSound("26_LevelFailed");            // 게임을 실패했을때 나타나는 사운드

        m_audioBarSizeUp = AudioCenter.Instance.LoadSound("31_Bar_enlarger");           // Bar Size Up™ Sound FX
        m_audioBarSizeDown = AudioCenter.Instance.LoadSound("32_Bar_shrinker");         // Bar Size Down™ Sound FX
        m_audioBarExplosion = AudioCenter.Instance.LoadSound("27_Bar_explosion");       // Bar Explosion™ Sound FX

        m_audioCoinBlock = AudioCenter.Instance.LoadSound("30_Coin2");                  // 브릭 파괴 : 코인
        m_audioCollisionBoss = AudioCenter.Instance.LoadSound("28_Boss_impact");        // 보스에게 공이 부딪히는 경우
        m_audioDiePopup = AudioCenter.Instance.LoadSound("29_Die_popup");               //( Gameover ) 게임오버 시 나타나는 Die Popup 사운드
        m_audioShotLaser = AudioCenter.Instance.LoadSound("34_Laser");                  //( Bombmon) 폭탄몬스터 공격
        m_audioCollisionMonsterGate = AudioCenter.Instance.LoadSound("35_Monstergate"); // ( Monctergate) 몬스터게이트애 충돌하는 사운드
        m_audioCollisionMonster = AudioCenter.Instance.LoadSound("36_Mon_hp1_hit");     //. (Monstermove ) 몬스터이 움직일 때마다 발생하는 사운드
        m_audioCompliment = AudioCenter.Instance.LoadSound("37_Compliment");            //( Levelclear ) 레벨 클리어

        m_audioLevelClear = AudioCenter.Instance.LoadSound("38_LevelClear");            // 반짝거리는 사운드
        m_audioChapterClear = AudioCenter.Instance.LoadSound("39_ThemeClear");          // 별 8개 반짝할 때 사운드

        m_audioBallScatter = AudioCenter.Instance.LoadSound("47_BallScatter");          // 공 증가!! SFX
        m_audioReverse = AudioCenter.Instance.LoadSound("53_Reverse");                  // Bar Reverse!! SFX

        m_audioLaserReady = AudioCenter.Instance.LoadSound("54_Laser_ready");           // 레이저 레디!! SFX
        m_audioTimeHurry = AudioCenter.Instance.LoadSound("57_TimeHurry");              // 시간 하락!!SFX
        m_audioTimeOut = AudioCenter.Instance.LoadSound("58_TimeOut");                  // 시간 다옴!!SFX
        m_audioConstellationMineral = AudioCenter.Instance.LoadSound("61_Constellation_mineral"); // 별자리 광물!!SFX
        m_audioConstellationComplete = AudioCenter.Instance.LoadSound("62_Constellation_complete");  // 별자리 완성!!SFX
        m_audioCountDown = AudioCenter.Instance.LoadSound("63_Countdown_321");          // 321 카운트 다운!!SFX

        m_audioTargetPopupNew = AudioCenter.Instance.LoadSound("64_Target_popup(new)"); // 타겟 달성 팝업 새 버전
    }

    /// <summary>
    /// Runs from Init and from the music setting's change event; it sets mute from the setting
    /// alone, dropping any extra mute applied through MuteBGM.
    /// </summary>
    private void BGMOnOff()
    {
        m_sourceBGM.mute = !Singleton<DataManager>.Instance.common.BGMOn;
    }

    // BGM 플레이
    public void PlayBGM(SOUND_BGM_TYPE type)
    {
        // Play starts the clip from the beginning and runs whatever the setting is; the mute flag
        // set elsewhere decides whether it is heard, so turning music back on lets the running
        // track be heard without restarting it.
        m_sourceBGM.clip = type == SOUND_BGM_TYPE.MAIN ? m_clipBGM : m_clipBGMConstellation;
        m_sourceBGM.Play();
    }

    // UI 사운드 타입에 따라서 재생
    public void PlayUISound(SOUND_UI_TYPE type)
    {
        // The effect setting is read on every call, so toggling it applies from the next sound
        // without reloading anything.
        if(Singleton<DataManager>.Instance.common.SFXOn == false)
        {
            return;
        }

        // The type argument is not read; every call plays the button handle.
        AudioCenter.Instance.PlaySound(m_audioButton);
    }

    // Effect 사운드 타입에 따라서 재생
    public void PlayEffectSound(SOUND_EFFECT_TYPE type)
    {
        // Same per-call gate as PlayUISound; with effects off the switch below is skipped entirely
        // and no handle is passed to AudioCenter.
        if (Singleton<DataManager>.Instance.common.SFXOn == false)
        {
            return;
        }

        // Maps each key to a loaded handle, and several keys share one. For example BAR_SIZE_UP,
        // BALL_SPEED_UP, BALL_SIZE_UP, BALL_POWER_UP and AUTO_ON all play m_audioBarSizeUp, so
        // replacing that one file changes all five sounds.
        switch (type)
        {
            case SOUND_EFFECT_TYPE.LOGO:
                AudioCenter.Instance.PlaySound(m_audioLogo);
                break;
            case SOUND_EFFECT_TYPE.DAILY_BONUS:
                AudioCenter.Instance.PlaySound(m_audioDailyBonus);
                break;
            case SOUND_EFFECT_TYPE.GET_COIN_ONE:
                AudioCenter.Instance.PlaySound(m_audioGetCoin);
                break;
            case SOUND_EFFECT_TYPE.GET_COIN_MANY:
                AudioCenter.Instance.PlaySound(m_audioGetCoins);
                break;
            case SOUND_EFFECT_TYPE.STAGE_CLEAR:
                AudioCenter.Instance.PlaySound(m_audioLevelClear);
                break;
            case SOUND_EFFECT_TYPE.STAGE_FAIL:
                AudioCenter.Instance.PlaySound(m_audioStageFail);
                break;
            case SOUND_EFFECT_TYPE.CHAPTER_CLEAR:
                AudioCenter.Instance.PlaySound(m_audioChapterClear);
                break;

            // Brick hits pick one of five handles by enum member, so the caller turns a brick's
            // hit points into COLLISION_BRICK_HP_1 through COLLISION_BRICK_HP_5 itself; nothing
            // here maps or clamps a count.
            case SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_1:
                AudioCenter.Instance.PlaySound(m_audioHP1);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_2:
                AudioCenter.Instance.PlaySound(m_audioHP2);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_3:
                AudioCenter.Instance.PlaySound(m_audioHP3);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_4:
                AudioCenter.Instance.PlaySound(m_audioHP4);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_5:
                AudioCenter.Instance.PlaySound(m_audioHP5);
                break;

            case SOUND_EFFECT_TYPE.OPEN_PASSWORD:
                AudioCenter.Instance.PlaySound(m_audioOpenPassword);
                break;

            case SOUND_EFFECT_TYPE.COLLISION_PASSWORD:
                AudioCenter.Instance.PlaySound(m_audioCollsionPassword);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_METEOR:
                AudioCenter.Instance.PlaySound(m_audioCollisionMeteor);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BLACKHALL:
                AudioCenter.Instance.PlaySound(m_audioCollisionBlackhall);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_OBJECT:
                AudioCenter.Instance.PlaySound(m_audioCollisionObject);
                break;

            case SOUND_EFFECT_TYPE.SPWAN_MONSTER:
                AudioCenter.Instance.PlaySound(m_audioSpwanMonster);
                break;
            case SOUND_EFFECT_TYPE.EXPLOSION_MONSTER:
                AudioCenter.Instance.PlaySound(m_audioExplosionMonster);
                break;
            case SOUND_EFFECT_TYPE.SPWAN_BOSS:
                AudioCenter.Instance.PlaySound(m_audioSpwanBoss);
                break;
            case SOUND_EFFECT_TYPE.GET_ITEM:
                AudioCenter.Instance.PlaySound(m_audioGetItem);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_BIG_BALL:
                AudioCenter.Instance.PlaySound(m_audioBicBallCollision);
                break;
            case SOUND_EFFECT_TYPE.SHOT_BULLET:
                AudioCenter.Instance.PlaySound(m_audioBullet);
                break;
            case SOUND_EFFECT_TYPE.CREATE_GUADIANNET:
                AudioCenter.Instance.PlaySound(m_audioGurdiannet);
                break;
            case SOUND_EFFECT_TYPE.SHOT_LIGHTNING:
                AudioCenter.Instance.PlaySound(m_audioLightning);
                break;

            case SOUND_EFFECT_TYPE.BAR_SIZE_UP:
                AudioCenter.Instance.PlaySound(m_audioBarSizeUp);
                break;
            case SOUND_EFFECT_TYPE.BAR_SIZE_DOWN:
                AudioCenter.Instance.PlaySound(m_audioBarSizeDown);
                break;
            case SOUND_EFFECT_TYPE.BAR_EXPLOSION:
                AudioCenter.Instance.PlaySound(m_audioBarExplosion);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_COIN_BLOCK:
                AudioCenter.Instance.PlaySound(m_audioCoinBlock);
                break;

            case SOUND_EFFECT_TYPE.COLLISION_BOSS:
                AudioCenter.Instance.PlaySound(m_audioCollisionBoss);
                break;
            case SOUND_EFFECT_TYPE.OPEN_POPUP_DIE:
                AudioCenter.Instance.PlaySound(m_audioDiePopup);
                break;
            case SOUND_EFFECT_TYPE.SHOT_LASER:
                AudioCenter.Instance.PlaySound(m_audioShotLaser);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_MONSTER_GATE:
                AudioCenter.Instance.PlaySound(m_audioCollisionMonsterGate);
                break;
            case SOUND_EFFECT_TYPE.COLLISION_MONSTER:
                AudioCenter.Instance.PlaySound(m_audioCollisionMonster);
                break;

            // COMPLETE_TARGET plays the button handle, the same one PlayUISound uses.
            case SOUND_EFFECT_TYPE.COMPLETE_TARGET:
                AudioCenter.Instance.PlaySound(m_audioButton);
                break;
            // The ball and auto keys below borrow the bar size handles: keys that increase
            // something play m_audioBarSizeUp, keys that decrease something play
            // m_audioBarSizeDown.
            case SOUND_EFFECT_TYPE.BALL_SPEED_UP:
                AudioCenter.Instance.PlaySound(m_audioBarSizeUp);
                break;
            case SOUND_EFFECT_TYPE.BALL_SPEED_DOWN:
                AudioCenter.Instance.PlaySound(m_audioBarSizeDown);
                break;
            case SOUND_EFFECT_TYPE.BALL_ADD:
                AudioCenter.Instance.PlaySound(m_audioBallScatter);
                break;
            case SOUND_EFFECT_TYPE.BALL_POWER_UP:
                AudioCenter.Instance.PlaySound(m_audioBarSizeUp);
                break;
            case SOUND_EFFECT_TYPE.BALL_SIZE_UP:
                AudioCenter.Instance.PlaySound(m_audioBarSizeUp);
                break;
            case SOUND_EFFECT_TYPE.BALL_SIZE_DOWN:
                AudioCenter.Instance.PlaySound(m_audioBarSizeDown);
                break;
            case SOUND_EFFECT_TYPE.BAR_REVERSE:
                AudioCenter.Instance.PlaySound(m_audioReverse);
                break;

            case SOUND_EFFECT_TYPE.LASER_READY:
                AudioCenter.Instance.PlaySound(m_audioLaserReady);
                break;
            case SOUND_EFFECT_TYPE.AUTO_ON:
                AudioCenter.Instance.PlaySound(m_audioBarSizeUp);
                break;
            case SOUND_EFFECT_TYPE.AUTO_OFF:
                AudioCenter.Instance.PlaySound(m_audioBarSizeDown);
                break;
            case SOUND_EFFECT_TYPE.TIME_HURRY:
                AudioCenter.Instance.PlaySound(m_audioTimeHurry);
                break;
            case SOUND_EFFECT_TYPE.TIME_OUT:
                AudioCenter.Instance.PlaySound(m_audioTimeOut);
                break;
            // COIN_BLOCK plays the same handle as COLLISION_COIN_BLOCK above.
            case SOUND_EFFECT_TYPE.COIN_BLOCK:
                AudioCenter.Instance.PlaySound(m_audioCoinBlock);
                break;
            case SOUND_EFFECT_TYPE.CONSTELLATION_MINERAL:
                AudioCenter.Instance.PlaySound(m_audioConstellationMineral);
                break;
            case SOUND_EFFECT_TYPE.CONSTELLATION_COMPLETE:
                AudioCenter.Instance.PlaySound(m_audioConstellationComplete);
                break;
            case SOUND_EFFECT_TYPE.COUNTDOWN:
                AudioCenter.Instance.PlaySound(m_audioCountDown);
                break;

            // PVP_WIN uses the compliment handle, which no other key plays.
            case SOUND_EFFECT_TYPE.PVP_WIN:
                AudioCenter.Instance.PlaySound(m_audioCompliment);
                break;
            case SOUND_EFFECT_TYPE.PVP_LOSE:
                break;
            // TUTORIAL reuses the daily bonus handle.
            case SOUND_EFFECT_TYPE.TUTORIAL:
                AudioCenter.Instance.PlaySound(m_audioDailyBonus);
                break;
            case SOUND_EFFECT_TYPE.POPUP_TARGET:
                AudioCenter.Instance.PlaySound(m_audioTargetPopupNew);
                break;
            // Every declared key has a case above, so this is reached only by a value cast from an
            // int outside the enum, and it plays nothing.
            default:
                break;
        }
    }
}

/// <summary>
/// Members take implicit values from 0 in declaration order. Inserting one renumbers every later
/// member, so any value stored or exchanged as an integer would then mean a different message.
/// </summary>
public enum GPGS_RTM_MESSAGE_TYPE {
    STARTINFO,      //게임 시작시 정보를 받음
    BLOCK,          //블럭을 깸
    LIFE,           //생명력을 바꿈(상대방이 바, 공 상태를 흔들어 이 메세지를 보냄)
    CLEAR,          //스테이지 클리어
    FAIL,           //스테이지 실패
    RESULT,         //결과 메세지 승패 or 무승부
    RETRY, //재도전 여부
}
/// <summary>
/// LEAVE_ROOM is 0, so an unassigned field of this type reads as LEAVE_ROOM until a state is set.
/// </summary>
public enum GPGS_RTM_STATE { 
    LEAVE_ROOM,
    MATCH_FIND,     //매칭시도
    CHECK_HOST,     //방장 확인
    START_INFO_SEND,//방장이 휙득한 정보 보내기
    START_INFO_WAIT,//정보 기다리기
    PLAY,           //플레이 시작
    LEFT_OTHER,     //상대방이 나감
}
public enum HOST_RESULT_STATE {
    NONE,
    SEND_SCORE,      //점수계산 후 상대방에게 점수보냄
    RECIEVE_SCORE,   //상대방 점수를 받음
    SEND_RESULT,     //상대방이 받은 결과 보냄
}
public enum HORIZON_POSITION {
    LEFT,
    CENTER,
    RIGHT,
}
/// <summary>
/// NONE is 0 and is the default. New items belong at the end so existing values stay fixed, e.g.
/// AUTO stays 21.
/// </summary>
public enum ITEM_TYPE {
    NONE,
    BAR_SIZE_UP,
    BAR_SIZE_DOWN,
    BALL_SPEED_DOWN,
    BALL_SPEED_UP,
    BALL_ADD_2,
    BALL_ADD_3,
    BALL_ADD_5,
    BALL_SIZE_UP,
    BALL_POWER_UP,
    BAR_MAGNET,
    BAR_GUN,
    LIFE_ADD,
    GUARDIAN_NET,
    BALL_LIGHTNING,
    BAR_TRANSPARENT,
    RANDOM,             //랜덤 아이템
    MINERAL,            //미네랄 아이템
    BAR_SIZE_UP_NOTIME,
    REVERSE,            //역방향아이템
    LASER,              //레이져
    AUTO,               //자동
}
public enum LEVEL_MISSION_TYPE {
    NONE,
    BRICK_BREAK,    //벽돌깨기
    PASSWORD,       //힌트모으기
    METEOR,         //유성처리
    COIN_BONUS,     //코인 보너스
    MONSTER,        //괴물퇴치
    BOSS,           //보스토벌
    RESCUE,         //구조임무
}
public enum MISSION_DETAIL_TYPE {
    NONE,
    STAGE_CLEAR,        //스테이지 클리어
    BREAK_BRICK,        //블럭 부수기
    KILL_MONSTER,       //몬스터 죽이기
    CREATE_METEOR,      //운석 만들기
    GET_PASSWORD,       //비밀번호 획득
    GET_ITEM_LIFE,      //아이템 생명력 획득
    GET_ITEM_BAR_ENLARGE,//아이템 바 확장 획득
    GET_ITEM_3BALL,     //아이템 3ball 획득
    GET_ITEM_POWERBALL, //아이템 파워볼 획득
    GET_ITEM_LIGHTNING, //아이템 라이트닝 획득
    VISIT_MYPAGE,     //마이페이지 방문
    VISIT_MOREGAME,     //더보기 방문
    VISIT_SHOP,  //상점 방문
    VISIT_LINK,  //링크 방문
    SHOW_AD,     //광고 보기
    FIRST_PURCHASE, //능력 구입하기
    CLEAR_CHAPTER,//챕터 다깨기
}
public enum MISSION_REWARD_STATE {
    NONE,
    READY,
    REWARD_ENABLE,
    REWARD_ALREADY,
}

public enum MISSION_TYPE {
    NONE,
    GATHERING,      //모으기
    VISIT,          //방문
    CHAPTER_CLEAR,  //클리어
}
public enum MODE_TYPE {
    NORMAL,
    INFINITY,
    NETWORK,
}
public enum MONSTER_GATE_TYPE {
    NONE,
    MONSTER_GATE_1,
    MONSTER_GATE_2,
    MONSTER_GATE_3,
    MONSTER_GATE_4,
    MONSTER_GATE_5,
    MONSTER_GATE_6,
}

/// <summary>
/// MONSTER_001 is 1 through MONSTER_007 at 7, so the suffix equals the integer value.
/// MONSTER_GATE_TYPE follows the same rule.
/// </summary>
public enum MONSTER_TYPE {
    NONE,
    MONSTER_001,
    MONSTER_002,
    MONSTER_003,
    MONSTER_004,
    MONSTER_005,
    MONSTER_006,
    MONSTER_007,
}
public enum MYINFO_TYPE {
    NONE,
    VISIT_GAME,     //게임접속
    GET_COIN,       //반짝이 획득
    USE_COIN,       //반짝이 사용
    USE_ITEM,       //아이템 사용
    SHOW_REWARDAD,  //보상광고 시청
    BREAK_BLOCK,
    GET_METEOR,    //운석 획득
    BREAK_MONSTER,
    GET_PASSWORD,
    GET_MINERAL,
    PLAYTIME,
    CLEAR_CHAPTER,
}
public enum NOTICE_BUTTON_TYPE {
    YES_NO,
    OK,
}
/// <summary>
/// PASSWORD0 to PASSWORD9 are consecutive from 9 to 18, so a digit is the value minus PASSWORD0,
/// e.g. PASSWORD7 - PASSWORD0 = 7.
/// </summary>
public enum OBJECT_TYPE {
    NONE,
    STEELGRAY,  //은색
    HEXAGON,
    TRIANGLE1,
    TRIANGLE2,
    TRIANGLE3,
    TRIANGLE4,
    FIRE,       //불꽃
    BLACKHALL,  //블랙홀
    PASSWORD0,
    PASSWORD1,
    PASSWORD2,
    PASSWORD3,
    PASSWORD4,
    PASSWORD5,
    PASSWORD6,
    PASSWORD7,
    PASSWORD8,
    PASSWORD9,
    METEOR,     //유성
    RESCUE,     // 구출
}
/// <summary>
/// Shared names have different values here and in PVP_GAME_STATE. For example, SETGAME is 1 here
/// and 2 there, so never cast between the two.
/// </summary>
public enum PVE_GAME_STATE {
    SET_GAME_DATA,  //게임 데이터 설정
    SETGAME,        //게임 화면 설정
    START_EFFECT,   //게임 시작 시 이펙트
    PLAY_FIRST,
    PLAY_RE,        //재도전
    CHECK_TUTORIAL, //튜토리얼 체크
    READY_SHOT,
    PLAY,           //플레이 중
    PAUSE,          //멈추기
    DEAD,           //죽음
    DEAD_EFFECT,    //죽음 후 이펙트
    DEAD_END,       //죽음 후 처리
    CLEAR,          //클리어
    CLEAR_EFFECT,   //클리어 이펙트
    GAME_END_OPEN_POPUP,      //게임 끝(글루기)
    END_COMPLETE,   //클리어 완료
    OUT_GAME,       //끄고 나가기
    NONE,
}
public enum PVP_GAME_STATE {
    SET_GAME_DATA,  //게임 데이터 설정
    START_EFFECT,   //게임 시작 시 이펙트
    SETGAME,        //게임 화면 설정
    START_COUNT,    //시작 카운트
    PLAY_FIRST,     //최초 재도전
    PLAY_RE,        //재도전
    PLAY,           //플레이 중
    PAUSE,          //멈추기
    DEAD,           //죽음
    DEAD_EFFECT,    //죽음 후 이펙트
    DEAD_END,       //죽음 후 처리
    CLEAR,          //클리어
    CLEAR_EFFECT,   //클리어 이펙트
    END_COMPLETE,   //클리어 완료
    OUT_GAME,       //끄고 나가기
    NONE,
}

public enum SHOP_ITEM_TYPE {
    NONE,
    COINGET,
    REMOVEADS,
}
public enum SHOP_TYPE {
    NONE,
    NORMAL,
    SPECIAL,
}
public enum STAGE_STATE {
    CLOSE,
    OPEN,
    CLEAR,
}
public enum STAR_SIZE_TYPE {
    SMALL,
    LARGE
}
/// <summary>
/// Horizontal moves are 1 to 4 with HORIZONTAL_MAX at 4, and vertical moves are 5 to 9.
/// </summary>
public enum TABLE_MOVE_TYPE {
    NONE,
    HORIZONTAL_1,
    HORIZONTAL_2,
    HORIZONTAL_3,
    HORIZONTAL_MAX,
    VERTICAL_1,
    VERTICAL_2,
    VERTICAL_3,
    VERTICAL_4,
    VERTICAL_5,
}
public enum TILE_TYPE {
    NONE,
    BLOCK_STOP,     //멈춰있는 벽돌
    BLOCK_MOVE,     //움직이는 벽돌
    OBJECT,         //고정되어 있는 장애물
    PASSWORD,       //힌튼느 비밀번호
    BLACKHOLE,      //블랙홀
    METEOR,         //운성
    MONSTER_GATE,   //몬스터 출구
    COIN,           //코인
    RESCUE,         //구출
}
public enum TUTORIAL_TYPE {
    TUTORIAL_ITEM_EQIUP,       //튜토리얼 아이템 장착(E)
    TUTORIAL_ITEM_EXP,         //튜토리얼 아이템 초보자(E)
    TUTORIAL_ITEM_OPEN_FORTH,  //튜토리얼 아이템 오픈 4번째(E)
    TUTORIAL_ITEM_OPEN_FIFTH,  //튜토리얼 아이템 오픈 5번째(E)
    TUTORIAL_PVP_CLOSE,        //튜토리얼 PVP열기(E)
    TUTORIAL_REVIEW,
    TUTORIAL_CONSTELLATION,    //튜토리얼 별자리(E)
    TUTORIAL_MISSION,          //튜토리얼 미션(E)
    TUTORIAL_FIRST_STAGE,      //첫 판일경우 튜토리얼
    TUTORIAL_GAME_COIN,        //플레이영역에서 코인 안내
    TUTORIAL_GAME_METEOR,        //플레이영역에서 유성 안내
    TUTORIAL_GAME_MONSTER,        //플레이영역에서 몬스터 안내
    TUTORIAL_GAME_RESCUE,
    TUTORIAL_GAME_PASSWORD,      //플레이영역에서 힌트 안내
    TUTORIAL_BAR_GUIDE_1,       //바 조작 튜토리얼
    TUTORIAL_BAR_GUIDE_2,       //바 조작 튜토리얼
    TUTORIAL_BAR_GUIDE_3,       //바 조작 튜토리얼
}
/// <summary>
/// Holds one string per language column plus the row key in item. In a default struct every field
/// is null.
/// </summary>
public struct TableLanguageData {
    public string item, KR, US, JP, FR, RU, PT, DE, ES, TH, IT, ID, VN, SC, TC;
}

#region CommonData
//==============================================
//01. 게임에 전역으로 쓰이는 열거형
//==============================================

public enum MOVE_DIRECTION { HORIZONTAL, VERTICAL }

/// <summary>
/// Members have no explicit values, so SET_GAME_DATA is 0 and each later member is one higher;
/// reordering them changes any stored or compared integer value.
/// </summary>
public enum GAME_STATE
{
    SET_GAME_DATA,
    SHOW_TARGET,
    SETGAME,
    PLAY_FIRST,
    PLAY_RE,
    PLAY,
    PAUSE,
    DEAD,
    DEAD_EFFECT,
    DEAD_END,
    CLEAR,
    CLEAR_EFFECT,
    END_WAIT,
    END_COMPLETE,
    OUT_GAME
}

/// <summary>
/// FAST is 0, NORMAL 1 and SLOW 2, following declaration order.
/// </summary>
public enum BALL_ADD_SPEED { FAST, NORMAL, SLOW }

#endregion

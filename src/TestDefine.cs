/*
 * Shared enumerations for the brick game: directions, block, particle and explosion kinds, ball
 * speed and bar size steps, collision sources, game results, drop items, bosses, coins and
 * equipment states.
 */
using UnityEngine;

/// <summary>
/// Each value is a single bit, so directions combine with bitwise OR: RIGHT | UP is 5.
/// </summary>
public enum DIRECTION :int
{
    NONE = 0,
    RIGHT = 0x0001,
    LEFT = 0x0002,
    UP = 0x0004,
    DOWN = 0x0008,
}

/// <summary>
/// Values 1 to 24 come as numbered pairs per colour; special blocks start at 25.
/// </summary>
public enum BLOCK_TYPE
{
    NONE = 0,
    YELLOW1 = 1,
    YELLOW2 = 2,
    OLIVE1 = 3,
    OLIVE2 = 4,
    GREEN1 = 5,
    GREEN2 = 6,
    SKY_BLUE1 = 7,
    SKY_BLUE2 = 8,
    BLUE1 = 9,
    BLUE2 = 10,
    VIOLET1 = 11,
    VIOLET2 = 12,
    WHITE1 = 13,
    WHITE2 = 14,
    LIGHT_BROWN1 = 15,
    LIGHT_BROWN2 = 16,
    BROWN1 = 17,
    BROWN2 = 18,
    ORANGE1 = 19,
    ORANGE2 = 20,
    RED1 = 21,
    RED2 = 22,
    PINK1 = 23,
    PINK2 = 24,
    BOOM = 25,
    GRAY = 26,
    DARK_GRAY = 27,
    STRONG_GRAY = 28,
    HARD_GRAY = 29,
    COIN_BLOCK = 30
}

public enum BACKGROUND_ITEM_TYPE
{
    PLANETA = 0,
    PLANETB = 1,
    A = 2,
    B = 3,
    MA = 4,
    MB = 5,
    S = 6
}

public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next
}

public enum BLOCK_PARTICLE_TYPE
{
    BLOCK = 0,
    BLOCK_MISS = 1
}

public enum BLOCK_PARTICLE_COLOR_TYPE
{
    BLUE = 0,
    GREEN = 1,
    RED = 2,
    YELLOW = 3
}

public enum BLOCK_PARTICLE_VALUE_TYPE
{
    COLOR = 0,
    TRANSPARENT = 1
}

public enum BLOCK_EXPLOSION_TYPE
{
    NONE = 0,
    BLUE1 = 1,
    BLUE2 = 2,
    GREEN1 = 3,
    GREEN2 = 4,
    RED1 = 5,
    RED2 = 6,
    YELLOW1 = 7,
    YELLOW2 = 8,
}

public enum AXIS_TYPE
{
    HORIZONTAL = 0,
    VERTICAL = 1
}

/// <summary>
/// Signed steps around NORMAL = 0, so slower and faster are one apart on either side.
/// </summary>
public enum BALL_SPEED_TYPE
{
    SLOW = -1,
    NORMAL = 0,
    FAST = 1,
}

/// <summary>
/// Signed steps around NORMAL = 0, running from -2 to 2.
/// </summary>
public enum BAR_SIZE_TYPE
{
    BIG_DOUBLE = 2,
    BIG = 1,
    NORMAL = 0,
    SMALL = -1,
    SMALL_DOUBLE = -2
}

public enum COLLISION_TYPE
{
    BALL = 0,
    LIGHTNING = 1,
    LASER = 2,
    BULLET = 3
}

/// <summary>
/// Entries after NONE take 1 to 4 in declaration order.
/// </summary>
public enum GAME_RESULT
{
    NONE = 0,
    FAIL,
    FAIL_TIME_OUT,
    CLEAR,
    CLEAR_COIN,
}

public enum DROP_ITEM_TYPE
{
    NONE = 0,
    COIN_01 = 1,
    COIN_05 = 2,
    COIN_10 = 3,
    MINERAL = 4,
    ITEM = 5,
}

public enum BOSS_TYPE
{
    NONE,
    BOSS_001,
    BOSS_002,
    BOSS_003,
    BOSS_004
}

public enum COIN_TYPE
{
    ONE,
    FIVE,
    TEN,
}

/// <summary>
/// Values are 3, 4 and 5 rather than starting at 0.
/// </summary>
public enum EQUIPMENT_STATE
{
    THREE_OPEN = 3,
    FORE_OPEN = 4,
    ALL_OPEN = 5
}

/*
 * Declares block direction values and a contract for block data: image names, coin, item and
 * mineral drop amounts, HP, points, block type and mission and mineral flags.
 */
using System.Collections.Generic;

/// <summary>
/// NONE is 0, so it is the default for any unassigned BLOCK_DIRECTION field.
/// </summary>
public enum BLOCK_DIRECTION
{
    NONE,
    RIGHT,
    LEFT,
    UP,
    DOWN
}

public interface IBlockData
{
    List<string> listImage { get; set; }
    int coinDrop_1 { get; set; }
    int coinDrop_5 { get; set; }
    int coinDrop_10 { get; set; }
    int itemDrop { get; set; }
    int mineralDrop { get; set; }
    int maxHP { get; set; }
    int currentHP { get; set; }
    int point { get; set; }
    BLOCK_TYPE blockType { get; set; }
    bool isMissionBlock { get; set; }
    bool isMineralBlock { get; set; }
}

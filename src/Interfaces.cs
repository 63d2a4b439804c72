/// <summary>
/// Contracts for the game's services: sound playback, analytics reporting, scroll list data, level
/// missions, moving tile data and sharing. LoadSound returns an int id, the same type that
/// PlaySound and UnloadSound take.
/// </summary>
public interface IAudioCenter {
    void Init();
    void PlaySound(int soundID);
    void PlaySound(int soundID, float volume);
    void PlaySound(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate);
    int LoadSound(string soundName);
    void UnloadSound(int soundId);
}

public interface IBaseAnalytics {
    void Init();
    void ClearLevel(int chapter, int level);
    void RevivalType(AnalyticsManager.REVIVAL_TYPE type);
    void RevivalStage(int chapter, int level);
    void BuyItem(ITEM_TYPE type);
    void UseItem(ITEM_TYPE type);
    void ShowADItem(ITEM_TYPE type);
    void SelectInappItem(bool isCoin, int coin);
    void PurchaseInappItem(bool isCoin, int coin);
    void SetActiveSession(bool isActive);
    void GetCoin(int coin);
    void UseCoin(int coin);
}

/// <summary>
/// Data source for a Custom_Scrollrect: it reports how many items exist and, for each dataIndex,
/// the item's size and view, with GetItem also given a cellIndex.
/// </summary>
public interface ICustom_Scrollrect {
    int Custom_Scrollrect_GetItemCount(Custom_Scrollrect scroller);
    float Custom_Scrollrect_GetItemSize(Custom_Scrollrect scroller, int dataIndex);
    Custom_Scrollrect_Item GetItem(Custom_Scrollrect scroller, int dataIndex, int cellIndex);
}

/// <summary>
/// A level mission carries its type and is filled by SetData from in-game data; IsClear reports
/// whether its goal is met.
/// </summary>
public interface ILevelMissionData {
    LEVEL_MISSION_TYPE type { get; set; }
    void SetData(LEVEL_MISSION_TYPE type, DataManager.Ingame ingameData);
    bool IsClear();
}

public interface IMoveData {
    TABLE_MOVE_TYPE moveType { get; set; }
    float moveSpeed { get; set; }
    AXIS_TYPE axis { get; set; }
    int moveDistance { get; set; }
    UnityEngine.Vector3 minMovePosition { get; set; }
    UnityEngine.Vector3 maxMovePosition { get; set; }
    DIRECTION currentDirection { get; set; }
}

public interface IShare {
    void ShareText(string title, string contents);
    void ShareImageWithText(string title, string contents, string imagePath);
}

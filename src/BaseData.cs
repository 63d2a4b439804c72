/// <summary>
/// Tuning constants shared by the game. Sizes are in world units and angles are in degrees.
/// </summary>
public class BaseData {

    // 맵 개수
    public const int pvpMapCount = 3;

    // 맵 블록 개수
    public const int mapPVPBlockCountX = 11;
    /// <summary>
    /// The map is 11 blocks wide and 14 blocks tall.
    /// </summary>
    public const int mapPVPBlockCountY = 14;

    // 맵 사이즈
    public const int mapBlockHorizontallMaxCount = 15;
    public const int mapBlockVerticalMaxCount = 25;

    // 최대 코인 드롭 시간
    public const float coinMapMaxTime = 30f;

    // 블록 사이즈
    public const float blockSizeX = 0.8f;
    /// <summary>
    /// A block is twice as wide as it is tall.
    /// </summary>
    public const float blockSizeY = 0.4f;

    // 최소 최대 각도
    public const float minBallShotAngle = 20f;
    /// <summary>
    /// Shot angles are kept between 20 and 160 degrees, so a ball can never leave flat along the
    /// bar.
    /// </summary>
    public const float maxBallShotAngle = 160f;

    // 볼 스피드
    public const float ballSpeedDefault = 5f;
    public const float ballSpeedMax = 15f;
    /// <summary>
    /// At 0.03 per step, going from 5 to the 15 cap takes about 334 steps.
    /// </summary>
    public const float ballSpeedAdd = 0.03f;

    // 아이템으로 적용되는 볼 스피드
    public const float ballItemSpeedUp = 1.3f;
    /// <summary>
    /// These are multipliers, not absolute speeds: 5 becomes 6.5 when sped up or 3.5 when slowed
    /// down.
    /// </summary>
    public const float ballItemSpeedDown = 0.7f;

    // 번개 시간
    public const float lightningShotTime = 0.5f;

    // 총알 시간
    public const float bulletShotTime = 0.25f;

    // 총알 스피드
    public const float bulletSpeed = 8f;

    // 최대 몬스터 수
    public const int maxMonster = 7;

    // 드롭쉽 출동 시간 (60초)
    public const float dropshipAppearTime = 60f;
}

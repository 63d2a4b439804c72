/*
 * Keeps the guardian wall's visibility in line with the item data's guardian flag, refreshing on
 * each flag-change event and at SetGame, EndGame and Release. The create sound plays on every
 * refresh that finds the flag set.
 */
using UnityEngine;

public class GameWallManager : MonoBehaviour
{
    public GameObject m_objGuardianWall;

    #region << Event System >>
    private void OnEnable()
    {
        // The wall listens only while enabled, so a flag change made while it is disabled shows up
        // only at the next SetGame, EndGame or Release.
        Singleton<DataManager>.Instance.ingameItem.eventChangeGuadiannet.AddListener(SetGuardianWall);
    }

    private void OnDisable()
    {
        Singleton<DataManager>.Instance.ingameItem.eventChangeGuadiannet.RemoveListener(SetGuardianWall);
    }
    #endregion

    #region << Game State >>
    public void Init()
    {

    }

    public void SetGame()
    {
        SetGuardianWall();
    }

    public void EndGame()
    {
        SetGuardianWall();
    }

    public void Release()
    {
        SetGuardianWall();
    }

    #endregion

    #region << Item System >>

    // 가드 월
    private void SetGuardianWall()
    {
        if (Singleton<DataManager>.Instance.ingameItem.isGuadiannet)
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.CREATE_GUADIANNET);
        }
        m_objGuardianWall.SetActive(Singleton<DataManager>.Instance.ingameItem.isGuadiannet);
    }

    #endregion
}

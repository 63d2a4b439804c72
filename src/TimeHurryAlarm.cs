/*
 * Plays the hurry sound while the game is in PLAY, the coin bonus mission is active and 5 or fewer
 * seconds of coin map time remain, and stops it otherwise. While enabled it rechecks on each
 * play-time change and each PVE state change.
 */
using UnityEngine;

public class TimeHurryAlarm : MonoBehaviour
{
    public AudioSource m_audioTimeHurry;

    private int coinTime;

    private void OnEnable()
    {
        DataManager.Instance.ingame.eventChangePlayTime.AddListener(CheckTimeAlarm);
        CommonData.m_eventChangePveState.AddListener(CheckTimeAlarm);
    }

    private void OnDisable()
    {
        DataManager.Instance.ingame.eventChangePlayTime.RemoveListener(CheckTimeAlarm);
        CommonData.m_eventChangePveState.RemoveListener(CheckTimeAlarm);
    }

    private void CheckTimeAlarm()
    {
        // Rounded and floored at 0, e.g. a max of 60 and a play time of 55.4 give 4.6, which
        // rounds to 5 and already starts the sound.
        int remainTime = Mathf.RoundToInt(BaseData.coinMapMaxTime - DataManager.Instance.ingame.playTime);
        remainTime = Mathf.Max(0, remainTime);

        if (remainTime != coinTime)
            coinTime = remainTime;

        if (CommonData.m_pveState == PVE_GAME_STATE.PLAY && ControlManager.Instance.ingame.IsMissionEnable(LEVEL_MISSION_TYPE.COIN_BONUS) && coinTime <= 5)
        {
            // The isPlaying check keeps repeated events from restarting the sound.
            if (m_audioTimeHurry.isPlaying == false)
                m_audioTimeHurry.Play();
        }
        else if (m_audioTimeHurry.isPlaying)
            m_audioTimeHurry.Stop();
    }
}

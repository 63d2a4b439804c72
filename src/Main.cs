/*
 * Runs the Main scene: plays main music, selects chapter 1 level 1, shows the lobby, sends Escape
 * (the Android back key) to UIManager, and saves on pause or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    void Start()
    {
        SoundManager.Instance.PlayBGM(SoundManager.SOUND_BGM_TYPE.MAIN);

        CommonData.SetSelectChapter(1);
        CommonData.SetSelectLevel(1);

        MonoSingleton<UIManager>.Instance.SetScene<UISceneLobby>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MonoSingleton<UIManager>.Instance.AndroidBackKey();
        }
    }

    private void OnApplicationQuit()
    {
        AddPlayTime();
        Singleton<SaveDataManager>.Instance.SaveData();
    }

    private void OnApplicationPause(bool isPause)
    {
        // Pausing marks the analytics session inactive and resuming marks it active, and only
        // pausing saves.
        Singleton<AnalyticsManager>.Instance.SetActiveSession(!isPause);

        if (isPause)
        {
            Singleton<SaveDataManager>.Instance.SaveData();
        }
    }

    void AddPlayTime()
    {
        //  이번 세션 시작 이후부터 경과된 시간을 [초] 단위로 반환
        int runtimeSeconds = (int)Time.realtimeSinceStartup;
        // The cast truncates, so 125.9 s adds 125.
        Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.PLAYTIME, runtimeSeconds);
    }
}

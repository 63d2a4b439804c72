/*
 * Sets 60 fps, background running and no screen sleep, stores how far the screen's height ratio
 * exceeds 16:9, initializes sound, and loads the Intro scene after three frames.
 */
using System.Collections;
using UnityEngine;

public class Init : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep ;

        if((float)Screen.height /Screen.width > 16.0f/9)
        {
            // Example: a 1080x2340 screen gives 2.167 × 0.5625 ≈ 1.22, while ratios at or under
            // 16:9 give 1.
            CommonData.m_screenRate = (float)Screen.height / Screen.width * 9.0f / 16.0f;          
        }
        else
        {
            CommonData.m_screenRate = 1.0f;
        }
      
    }

    IEnumerator Start()
    {
        SoundManager.Instance.Init();

        yield return null;
        yield return null;
        yield return null;

        UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
    }

}

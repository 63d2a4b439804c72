/*
 * Writes one statistics line from a MyInfoData, choosing the format by its type. Play time becomes
 * hours:minutes:seconds, a chapter clear becomes O or X, and every other type passes its count
 * into the translated format string.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoMyInfoItems : MonoBehaviour
{


    public Text m_textInfo;

    public void SetData(MyInfoData infoData)
    {
        if (infoData.type == MYINFO_TYPE.PLAYTIME)
        {
            // Total hours are floored rather than read from the Hours field, so play time past a
            // day keeps counting up. For example, 90061 seconds shows as 25:01:01.
            System.TimeSpan time = System.TimeSpan.FromSeconds(infoData.saveData.count);

            string timeText =
                string.Format("{0}:{1:D2}:{2:D2}", Mathf.FloorToInt((float)time.TotalHours),
                 time.Minutes, time.Seconds);

            m_textInfo.text = string.Format(Singleton<TranslateManager>.Instance.GetTranslateText(infoData.translate), timeText);

        }
        else if (infoData.type == MYINFO_TYPE.CLEAR_CHAPTER)
        {
            // Only a count of exactly 1 shows O; any other value shows X.
            m_textInfo.text =
                string.Format("{0} {1}", Singleton<TranslateManager>.Instance.GetTranslateText(infoData.translate)
                , (infoData.saveData.count == 1 ? "O" : "X"));
        }
        else
        {
            m_textInfo.text =
                string.Format(Singleton<TranslateManager>.Instance.GetTranslateText(infoData.translate), 
                infoData.saveData.count);
        }
    }
}

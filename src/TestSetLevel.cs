/*
 * Inspector toggle that stores chapter and level as the current selection in CommonData, then
 * clears itself.
 */
using UnityEngine;

public class TestSetLevel : MonoBehaviour
{
    public int chapter;
    public int level;
    public bool SetLevel;
    // Update is called once per frame
    void Update()
    {
        if (SetLevel)
        {
            SetLevel = false;
            CommonData.SetSelectChapter(chapter);
            CommonData.SetSelectLevel(level);
        }
    }
}

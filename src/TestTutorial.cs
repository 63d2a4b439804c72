/*
 * Inspector toggles for opening four tutorial popups through UIManager. Each flag is cleared on
 * the frame it fires, so every tick opens its popup once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTutorial : MonoBehaviour
{
    public bool showUIPopupTutorial;
    public bool showUIPopupTutorialEquip;
    public bool showUIPopupTutorialEquipExp;
    public bool showUIPopupTutorialEquipNewItem;

    // Update is called once per frame
    void Update()
    {
        // If several flags are ticked together, all their popups are requested in the same frame,
        // in declaration order.
        if(showUIPopupTutorial)
        {
            showUIPopupTutorial = false;
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f, true);
        }
        if (showUIPopupTutorialEquip)
        {
            showUIPopupTutorialEquip = false;
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquip>(0.7f, true);
        }
        if (showUIPopupTutorialEquipExp)
        {
            showUIPopupTutorialEquipExp = false;
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquipExp>(0.7f, true);
        }
        if (showUIPopupTutorialEquipNewItem)
        {
            showUIPopupTutorialEquipNewItem = false;
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquipNewItem>(0.7f, true);
        }
    }
}

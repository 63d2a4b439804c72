/*
 * Animates spending minerals on a constellation: for each effect entry it flies mineral icons from
 * the mineral counter to a target along randomized Bezier curves, counts the shown total down,
 * and, when an entry opens a star, draws a line and reveals the star. Entries run one after
 * another in a coroutine, and the completion action runs after the last one. Line items are pooled
 * and stay on screen until the panel is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIConstellationEffectAddMineral : MonoBehaviour {
    public Text m_textMineral;
    public Text m_textMineralCount;
    public Text m_textExplain;
    public Text m_textOK;
    public Text m_textLater;
    public Transform m_transMineral;
    public Transform m_transLine;
    public Transform m_transRootItem;
    private UnityEngine.Events.UnityAction m_actionComplete;
    /// <summary>
    /// Mineral icons currently in flight; each is removed when its Bezier move finishes.
    /// </summary>
    private System.Collections.Generic.List<UIConstellationMineralEffectItem> m_listMinearlItem = new System.Collections.Generic.List<UIConstellationMineralEffectItem>();
    /// <summary>
    /// Line items drawn so far; they remain visible until OnDisable returns them to the pool.
    /// </summary>
    private System.Collections.Generic.List<UIConstellationLineItem> m_listLineItem = new System.Collections.Generic.List<UIConstellationLineItem>();
    //--------------------------------------------------------------------------------------------//
    private void OnEnable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(this.SetTranslate);
        this.SetMineral();
        this.SetTranslate();
    }
    private void OnDisable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(this.SetTranslate);
        // Returns the line items to the pool one by one from the front until the list is empty.
        while (this.m_listLineItem.Count > 0) {
            MonoSingleton<PoolingManager>.Instance.PushItem<UIConstellationLineItem>(this.m_listLineItem[0]);
            this.m_listLineItem.RemoveAt(0);
        }
    }
    private void SetMineral() {
        // Shows the stored mineral total; the animation later counts down from this same value.
        this.m_textMineralCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.common.mineral);
    }
    private void SetTranslate() {
        this.m_textMineral.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameItem(17)");
        this.m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(3)");
        this.m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
        this.m_textLater.text = Singleton<TranslateManager>.Instance.GetTranslateText("Later");
    }
    public void ShowMineralEffect(List<UISceneConstellation.EffectData> listEffectData, UnityEngine.Events.UnityAction actionComplete) {
        this.m_actionComplete = actionComplete;
        // The coroutine receives the action as an argument and invokes that copy; the field only
        // stores it.
        this.StartCoroutine(this.ShowEffect(listEffectData, actionComplete));
    }
    private IEnumerator ShowEffect(List<UISceneConstellation.EffectData> listEffectData, UnityEngine.Events.UnityAction actionComplete) {
        // A local copy counted down purely for the display; the stored mineral value is not
        // changed here.
        int mineral = Singleton<DataManager>.Instance.common.mineral;
        for (int index = 0, count = listEffectData.Count; index < count; index++) {
            // One curve per entry, shared by all minerals launched for that entry, so they follow
            // the same path.
            Vector3[][] bezierPosition = this.GetBezierPosition(this.m_transMineral.localPosition, listEffectData[index].lineTo);
            for (int jndex = 0; jndex < listEffectData[index].count; jndex++) {
                UIConstellationMineralEffectItem mineralItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIConstellationMineralEffectItem>();
                mineralItem.transform.SetParent(this.m_transRootItem);
                mineralItem.transform.localPosition = this.m_transMineral.localPosition;
                mineralItem.transform.localEulerAngles = Vector3.zero;
                mineralItem.transform.localScale = Vector3.one;
                this.m_listMinearlItem.Add(mineralItem);
                // Each icon takes 2 seconds to travel; on arrival it plays the mineral sound and
                // goes back to the pool.
                MonoSingleton<BezierManager>.Instance.MoveObjectLocalPosition(mineralItem.transform, bezierPosition, 2f, () => {
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.CONSTELLATION_MINERAL);
                    this.RemoveMineralItem(mineralItem);
                });
                mineral--;
                this.m_textMineralCount.text = string.Format("x{0}", mineral);
                // Icons leave 0.2 seconds apart, e.g. an entry with count 5 spends about 1 second
                // launching, then waits 0.4 seconds more below.
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.4f);
            // Only entries that open a star draw a line; the others just spend minerals.
            if (listEffectData[index].isOpenStar) {
                UIConstellationLineItem lineItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIConstellationLineItem>();
                lineItem.transform.SetParent(this.m_transLine);
                lineItem.transform.localScale = Vector3.one;
                this.m_listLineItem.Add(lineItem);
                // Waits for the line animation to finish before revealing the star at its end.
                yield return this.StartCoroutine(lineItem.ShowLineEffect(listEffectData[index].lineFrom, listEffectData[index].lineTo));
                listEffectData[index].starItem.ShowStar();
            }
        }
        if (actionComplete != null) {
            actionComplete.Invoke();
        }
    }
    private Vector3[][] GetBezierPosition(Vector3 from, Vector3 to) {
        // Rows are sized 3, 2 and 1; row 0 is then replaced with the three curve points, and rows
        // 1 and 2 stay zero-filled.
        Vector3[][] pos = new Vector3[3][];
        for (int index = 0, count = pos.Length; index < count; index++) {
            pos[index] = new Vector3[count - index];
        }
        // from.x + (to.x - from.x) is just to.x, so the control point sits 100 units to the left
        // or right of the target, chosen by Random.Range(0, 2) returning 0 or 1.
        float controlX = from.x + (to.x - from.x) + (Random.Range(0, 2) == 0 ? 100 : -100);
        // Control height falls between one and two thirds of the vertical distance, e.g. from
        // (0,0) to (200,300) gives a control point at x 100 or 300 and y between 100 and 200.
        float controlY = from.y + Random.Range((to.y - from.y) / 3f, (to.y - from.y) / 3f * 2f);
        pos[0] = new Vector3[] { from, new Vector3(controlX, controlY), to };
        return pos;
    }
    private void RemoveMineralItem(UIConstellationMineralEffectItem mineralItem) {
        MonoSingleton<PoolingManager>.Instance.PushItem<UIConstellationMineralEffectItem>(mineralItem);
        this.m_listMinearlItem.Remove(mineralItem);
    }
	//--------------------------------------------------------------------------------------//
}

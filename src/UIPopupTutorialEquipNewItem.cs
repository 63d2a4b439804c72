/*
 * Tutorial popup that points at the most recently listed open equipment item. It builds the
 * equipment list from pooled items, moves the last item into an icon layer at the same place, and
 * destroys the rest so only that copy remains. The arrow, box and item appear in a timed sequence,
 * and the close button only works after the sequence ends. Closing, by button or back key, goes
 * through UIManager.ClosePopup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTutorialEquipNewItem : PopupBase {
    public Button m_btnClose;
    public Transform m_transTitle;
    public Transform m_transTotal;
    public RectTransform m_rectTransTitleIcon;
    public RectTransform m_rectTransContentsPad;
    public Text m_textTitle;
    public Text m_textExplain;
    public Text m_textExplainTap;
    public GameObject m_objArrow;
    public GameObject m_objBox;
    public Transform m_transRootEquipment;
    public Transform m_transRootIcon;
    private GameObject m_objItem;
    private System.Collections.Generic.List<UIReadyEquipItem> m_listEquipmentItem = new System.Collections.Generic.List<UIReadyEquipItem>();
    //--------------------------------------------------------------------------------------//
    public override void AndroidBackKey() {
        // Closes the popup before the base back-key handling runs.
        this.Close();
        base.AndroidBackKey();
    }
    private void OnEnable() {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.TUTORIAL);
        this.StartCoroutine(this.SetTutorial());
    }
    private void OnDisable() {
        // Destroys the highlighted copy, the only equipment object left after RemoveEquip.
        this.RemoveIconItem();
        this.RemoveButtonEvent();
    }
    private void Close() {
        MonoSingleton<UIManager>.Instance.ClosePopup(this);
    }
    protected override void AddButtonEvent() {
        this.m_btnClose.onClick.AddListener(this.OnClickClose);
        base.AddButtonEvent();
    }
    protected override void RemoveButtonEvent() {
        this.m_btnClose.onClick.RemoveListener(this.OnClickClose);
        base.RemoveButtonEvent();
    }
    private void OnClickClose() {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        this.Close();
    }
    private IEnumerator SetTutorial() {
        // The order matters: SetHighlightItem needs the list built by SetEquip, SetBoxSize reads
        // m_objItem's position, and RemoveEquip then destroys every other item and clears the
        // list.
        this.SetEquip();
        this.SetHighlightItem();
        this.SetBoxSize();
        this.RemoveEquip();
        this.m_objArrow.SetActive(false);
        this.m_objBox.SetActive(false);
        this.m_objItem.SetActive(false);
        this.SetText();
        // SetPosition reads m_objItem's world position, which SetHighlightItem has already set.
        this.SetPosition();
        yield return new WaitForSeconds(0.5f);
        this.m_objArrow.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        this.m_objBox.SetActive(true);
        this.m_objItem.SetActive(true);
        // Close is wired only after the one-second reveal, so the popup cannot be dismissed before
        // the item shows.
        this.AddButtonEvent();
    }
    private void SetText() {
        this.m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
        this.m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(3)");
        this.m_textExplainTap.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tap to continue");
    }
    private void SetPosition() {
        // The layout grows with the explanation text, e.g. 120 units of text makes the pad 650 by
        // 300 and puts the title at y 90.
        float height = this.m_textExplain.preferredHeight;
        this.m_textExplainTap.transform.localPosition = new Vector3(0f, -height, 0f);
        this.m_rectTransContentsPad.sizeDelta = new Vector2(650f, height + 180f);
        this.m_transTitle.localPosition = new Vector3(0f, height - 30f, 0f);
        Vector3 itemPosition = this.transform.InverseTransformPoint(this.m_objItem.transform.position);
        // The whole text group is placed 100 units above the highlighted item, in this popup's
        // local space.
        itemPosition.y += 100f;
        this.m_transTotal.localPosition = itemPosition;
        // Title width is capped at 200, and the icon shifts left by half of it to sit before the
        // title.
        float titleWidth = Mathf.Min(200f, this.m_textTitle.preferredWidth);
        this.m_textTitle.transform.localPosition = new Vector3(this.m_rectTransTitleIcon.sizeDelta.x / 2f, 0f, 0f);
        this.m_rectTransTitleIcon.localPosition = new Vector3(-titleWidth / 2f, 40f, 0f);
    }
    private void SetEquip() {
        // Creates one pooled item for each equipment entry marked open, with no selection
        // callback.
        for (int index = 0, count = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; index < count; index++) {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[index].isOpen) {
                UIReadyEquipItem equipmentItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIReadyEquipItem>();
                equipmentItem.transform.SetParent(this.m_transRootEquipment);
                equipmentItem.transform.localPosition = Vector3.zero;
                equipmentItem.transform.localEulerAngles = Vector3.zero;
                equipmentItem.transform.localScale = Vector3.one;
                equipmentItem.SetData(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[index], null);
                this.m_listEquipmentItem.Add(equipmentItem);
            }
        }
    }
    private void SetHighlightItem() {
        // Requires at least one open equipment entry; the last one created is lifted into the icon
        // layer.
        Transform tf = this.m_listEquipmentItem[this.m_listEquipmentItem.Count - 1].transform;
        tf.SetParent(this.m_transRootIcon);
        tf.localPosition = new Vector3(
            0f,
            this.m_listEquipmentItem.Count % 2 == 0 ? 125f * this.m_listEquipmentItem.Count / 2f - 62.5f - 125f * (this.m_listEquipmentItem.Count - 1) : 125f * (this.m_listEquipmentItem.Count / 2) - 125f * (this.m_listEquipmentItem.Count - 1),
            0f
        );
        this.m_objItem = tf.gameObject;
    }
    private void RemoveEquip() {
        for (int index = 0, count = this.m_listEquipmentItem.Count; index < count; index++) {
            // Every item except the highlighted one is destroyed; after Clear only m_objItem
            // refers to it.
            if (!this.m_listEquipmentItem[index].gameObject.Equals(this.m_objItem)) {
                Destroy(this.m_listEquipmentItem[index].gameObject);
            }
        }
        this.m_listEquipmentItem.Clear();
    }
    private void SetBoxSize() {
        // Aligns the box with the item in this popup's local space.
        this.m_objBox.transform.localPosition = this.transform.InverseTransformPoint(this.m_objItem.transform.position);
    }
    private void RemoveIconItem() {
        Destroy(this.m_objItem);
    }
}

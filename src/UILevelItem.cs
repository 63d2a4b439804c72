/*
 * One button in a level grid: shows the level number, its lock/open/clear pad, its earned stars
 * and whether it is the selected level, and reports taps to the callback passed to SetData. It
 * listens to the shared level-change event so its selection highlight follows CommonData without
 * being rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour {
    public UIStarItem[] m_arrayStar;
    public GameObject m_objSelect;
    public GameObject m_objDeselect;
    public Button m_btnLevel;
    public Text m_textLevel;
    public Image m_imgPad;
    public Sprite m_spriteLock;
    public Sprite m_spriteComplete;
    public Sprite m_spriteOpen;
    public Sprite m_spriteSelect;
    private UnityEngine.Events.UnityAction<LevelData> m_actionSelectLevel;
    private LevelData m_levelData;
    //------------------------------------------------------------------------------------------//
    private void OnEnable() {
        // SetPad reads m_levelData, so SetData must have run before this event fires.
        CommonData.m_eventChangeLevel.AddListener(this.SetPad);
        this.m_btnLevel.onClick.AddListener(this.OnClickLevel);
    }
    private void OnDisable() {
        CommonData.m_eventChangeLevel.RemoveListener(this.SetPad);
        this.m_btnLevel.onClick.RemoveListener(this.OnClickLevel);
    }
    private void OnClickLevel() {
        if (this.m_actionSelectLevel != null) {
            this.m_actionSelectLevel.Invoke(this.m_levelData);
        }
    }
    public void SetData(LevelData levelData, UnityEngine.Events.UnityAction<LevelData> actionSelectLevel) {
        this.m_levelData = levelData;
        this.m_actionSelectLevel = actionSelectLevel;
        this.SetPad();
        this.SetLevel();
        this.SetStar();
    }
    private void SetPad() {
        // Selected only when both chapter and level match CommonData; the deselect object is the
        // exact opposite.
        this.m_objSelect.SetActive(CommonData.m_selectChapter == this.m_levelData.chapter && CommonData.m_selectLevel == this.m_levelData.level);
        this.m_objDeselect.SetActive(CommonData.m_selectChapter != this.m_levelData.chapter || CommonData.m_selectLevel != m_levelData.level);
        // The text is white when not selected and a dark color, (12, 64, 65) out of 255, when
        // selected.
        this.m_textLevel.color = CommonData.m_selectChapter != this.m_levelData.chapter || CommonData.m_selectLevel != m_levelData.level ? Color.white : new Color(12f / 255f, 64f / 255f, 65f / 255f);
        // Any other state leaves the previous sprite in place.
        switch (this.m_levelData.saveData.state) {
            case STAGE_STATE.CLOSE:
                this.m_imgPad.sprite = this.m_spriteLock;
                break;
            case STAGE_STATE.OPEN:
                this.m_imgPad.sprite = this.m_spriteOpen;
                break;
            case STAGE_STATE.CLEAR:
                this.m_imgPad.sprite = this.m_spriteComplete;
                break;
        }
        // Resizes the image to the sprite's own size, since the lock, open and complete sprites
        // may differ in size.
        this.m_imgPad.SetNativeSize();
    }
    private void SetLevel() {
        this.m_textLevel.text = this.m_levelData.index.ToString();
        // Three-digit levels use a smaller font, e.g. 105 / 100 = 1 gives 24 while 99 / 100 = 0
        // gives 36.
        this.m_textLevel.fontSize = this.m_levelData.index  / 100 > 0 ? 24 : 36;
    }
    private void SetStar() {
        for (int index = 0, count = this.m_arrayStar.Length; index < count; index++) {
            // Stars are filled up to the saved count, e.g. a saved count of 2 fills the first two
            // of three; a count of 0 hides every star.
            this.m_arrayStar[index].SetData(index < this.m_levelData.saveData.star);
            this.m_arrayStar[index].gameObject.SetActive(this.m_levelData.saveData.star > 0);
        }
    }
}

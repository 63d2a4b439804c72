/*
 * Runs a four-step PvP start countdown. Each second it plays a tick and shows the next sprite.
 * After the fourth step it closes itself and sets the PvP state to PLAY_FIRST.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPopupPvpStartCount : PopupBase {

	public Image m_imgCount;
	public Sprite[] m_arraySpriteCount;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine(StartCount());
	}

	void OnDisable() {
		
	}

	void Close() {
		UIManager.Instance.ClosePopup(this);
	}

	IEnumerator StartCount() {
		for(int i = 0; i < 4; ++i)
		{
			SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COUNTDOWN);
			// Needs at least four entries in m_arraySpriteCount. SetNativeSize resizes the image
			// to fit each sprite.
			m_imgCount.sprite = m_arraySpriteCount[i];
			m_imgCount.SetNativeSize();
			yield return new WaitForSeconds(1.0f);
		}

		Close();
		CommonData.SetChangePvpState(PVP_GAME_STATE.PLAY_FIRST);
	}
}

/*
 * Fills one constellation cell from a ConstellationData. It sets the sprite, the translated name,
 * the percentage of opened stars and the reward count, plus a coin icon that switches to a
 * completed state once the constellation's save data is open. SetData stores the data and then
 * runs the setters in a fixed order. SetText must run before SetCoinPosition, because the coin
 * layout reads the reward text's preferred width, which depends on the text just written.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoConstellationItem : MonoBehaviour
{
	public Image m_imgConstellation;

	public Text m_textName;
	public Text m_textProgress;
	public Text m_textRewardCount;
	public Text m_textRewardComplte;

	public RectTransform m_rectTransCoin;

	public GameObject m_objCoin;
	public GameObject m_objCoinComplete;

	ConstellationData m_constellationData;
	public void SetData(ConstellationData constellationData)
	{
		this.m_constellationData = constellationData;

		// Exactly one of the two coin objects is active: the plain coin while the constellation is
		// closed, and the completed coin once it is open.
		this.m_objCoin.SetActive(!m_constellationData.saveData.isOpen);
		this.m_objCoinComplete.SetActive(m_constellationData.saveData.isOpen);

		SetConstellationImage();
		SetText();

		SetCoinPosition();
	}


	void SetConstellationImage()
	{
		this.m_imgConstellation.sprite =
			SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Constellation, m_constellationData.img);
		// SetNativeSize resizes the image to the sprite's own pixel size, so the image size
		// follows each constellation's sprite.
		this.m_imgConstellation.SetNativeSize();
	}

	void SetText()
	{
		this.m_textName.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_constellationData.translate);
		this.m_textProgress.text = string.Format("{0}%", GetProgressPercent());

		this.m_textRewardCount.text = m_constellationData.reward.ToString();
		this.m_textRewardComplte.text = string.Format("{0}", Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)"));
	
		// The progress text uses the completion color once the constellation is open and yellow
		// otherwise. The completed-reward label always uses that same completion color.
		this.m_textProgress.color = m_constellationData.saveData.isOpen ? new Color(1f,0.2f,1f) : Color.yellow;
		this.m_textRewardComplte.color = new Color(1f, 0.2f, 1f);
		this.m_textRewardCount.color = Color.yellow;
    }

	void SetCoinPosition()
    {
		// Places the coin and the count on either side of the center. With a 40-wide coin and
		// 30-wide text, the coin sits at x = -16 and the text at x = 21, leaving a small gap
		// around zero.
		float coinWidth = this.m_rectTransCoin.sizeDelta.x;
		float textWidth = this.m_textRewardCount.preferredWidth;


		this.m_rectTransCoin.localPosition =
			new Vector3(((textWidth/2f)*-1f) - 1f, 0f, 0f);

		this.m_textRewardCount.transform.localPosition =
			new Vector3((coinWidth/2f) + 1, 0f, 0f);
    }

	int GetProgressPercent()
    {
		// openCount is a float so the division keeps its fraction instead of truncating to an
		// integer. For example, 3 open of 7 stars gives 3/7*100 ≈ 42.86, which rounds to 43.
		float openCount = 0;

		for (int i = 0, max = m_constellationData.arrayStarData.Length; i < max; ++i)
        {
            if (m_constellationData.arrayStarData[i].saveData.isOpen == true)
            {
				openCount++;
            }
        }

		return Mathf.RoundToInt(openCount / m_constellationData.arrayStarData.Length * 100);
    }

}

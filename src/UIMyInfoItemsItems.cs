/*
 * Shows one owned equipment item as an icon with an xN count, and hides the background frame only
 * for the LIFE_ADD item type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoItemsItems : MonoBehaviour
{
	public Image m_imgIcon;
	public Text m_textCount;
	public GameObject m_objBack;

	public void SetData(EquipmentData equipmentData)
	{
		m_objBack.SetActive(!(equipmentData.itemType == ITEM_TYPE.LIFE_ADD));

		m_imgIcon.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, equipmentData.iconName);
		m_imgIcon.SetNativeSize();

		m_textCount.text = string.Format("x{0}", equipmentData.saveData.itemCount);

	}
}

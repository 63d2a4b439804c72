/*
 * Popup backdrop whose image is tinted plain black at a chosen alpha, and which can turn pointer
 * blocking on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupBack : PopupBase
{
	public Image m_imgBack;

	public void SetTransparent(float alpha)
	{
		m_imgBack.color = new Color(0f, 0f, 0f, alpha);
	}

	public void SetRaycastTarget(bool isActive)
	{
		m_imgBack.raycastTarget = isActive;
	}
}

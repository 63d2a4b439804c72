/*
 * Visual for a two-state switch: SetToggle moves the target to the on or off local position and
 * swaps the button sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI에서 스위치 상태 관리
/// </summary>
public class UIToggle : MonoBehaviour
{
    public Image m_imgButton;

    public Sprite m_spriteOn;
    public Sprite m_spriteOff;

    public Vector3 m_localposiOn;
    public Vector3 m_localposiOff;

    public Transform m_transTarget;

    public void SetToggle(bool isOn)
    {
        m_transTarget.localPosition = isOn ? m_localposiOn : m_localposiOff;
        m_imgButton.sprite = isOn ? m_spriteOn : m_spriteOff;
    }
}

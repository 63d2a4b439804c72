/*
 * Shows one result star: SetData toggles the lit image, PlayEnableAnimation turns the effect on,
 * and disabling turns the effect off again.
 */
using UnityEngine;

public class UIStarItem : MonoBehaviour {

    public GameObject m_objEnable = null;
    public GameObject m_objEnableEffect = null;

    private void OnDisable()
    {
        this.m_objEnableEffect.SetActive(false);
    }

    public void SetData(bool isEnable)
    {
        this.m_objEnable.SetActive(isEnable);
    }

    public void PlayEnableAnimation()
    {
        this.m_objEnableEffect.SetActive(true);
    }
}

using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(TextMesh))]
public class CustomTextMesh : MonoBehaviour {

	// BODY ==========================================
	public MeshRenderer m_meshRenderer;
	public TextMesh m_textMesh;

	public bool m_isAutoSize = false;
	public bool m_isReplaceDot = false;
	public float m_maxWitdh = 1;

	public int m_originFontSize = 0;

	/// <summary>
	/// Fills the renderer and text mesh when they were not set in the inspector, then records the
	/// starting font size that auto-size shrinks from.
	/// </summary>
	void Awake() {
		if(m_meshRenderer == null)
			m_meshRenderer = GetComponent<MeshRenderer> ();
		if(m_textMesh == null)
			m_textMesh = GetComponent<TextMesh> ();

		m_originFontSize = m_textMesh.fontSize;
	}
	/// <summary>
	/// Setting the text reapplies the fit rule. Auto-size takes precedence, so when both flags are
	/// on, dots are never added.
	/// </summary>
	public string text {
		get {
			return m_textMesh.text;
		}
		set {
			m_textMesh.text = value;

			if(m_isAutoSize) {
				SetAutoSize ();
			} else if(m_isReplaceDot) {
				SetReplaceDot ();
			}
		}
	}

	/// <summary>
	/// Starts again from the original size each time, so a shorter text can grow back. The size
	/// drops one step at a time until the width fits or the size reaches zero.
	/// </summary>
	void SetAutoSize() {
		m_textMesh.fontSize = m_originFontSize;

		while (m_meshRenderer.bounds.size.x > m_maxWitdh) {
			m_textMesh.fontSize--;

			if(m_textMesh.fontSize <= 0) {
				break;
			}
		}
	}

	/// <summary>
	/// Removes one character per pass and adds "..", so the result is the longest prefix that fits.
	/// When even ".." alone does not fit, it stops there.
	/// </summary>
	void SetReplaceDot() {
		string text = m_textMesh.text;

		while (m_meshRenderer.bounds.size.x > m_maxWitdh && text.Length > 0) {
			text = text.Remove (text.Length - 1);

			m_textMesh.text = string.Format("{0}..", text);
		}
	}
}

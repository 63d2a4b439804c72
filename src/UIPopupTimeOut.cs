/*
 * Plays the time-out sound on enable, then after one second sets the PVE state to END_COMPLETE and
 * asks UIManager to close this popup.
 */
using UnityEngine;

public class UIPopupTimeOut : PopupBase
{
	#region UnityFunction
	private void OnEnable()
	{
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.TIME_OUT);
		Invoke("InvokeClose", 1f);
	}
	#endregion // UnityFunction

	#region Private
	private void InvokeClose()
	{
		CommonData.SetChangePveState(PVE_GAME_STATE.END_COMPLETE);
		
		
		MonoSingleton<UIManager>.Instance.ClosePopup(this);
	}
	#endregion // Private
}

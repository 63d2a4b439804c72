/*
 * Loading popup: when the app resumes while the PVP state is still MATCH_FIND, it leaves the room
 * and closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupLoading : PopupBase
{
    void OnApplicationPause(bool isPuase)
    {
        if(!isPuase)
        {
            if(Singleton<DataManager>.Instance.ingamePVP.state == GPGS_RTM_STATE.MATCH_FIND)
            {
                Singleton<ControlManager>.Instance.ingamePVP.ChangeState(GPGS_RTM_STATE.LEAVE_ROOM);
                MonoSingleton<UIManager>.Instance.ClosePopup(this);
            }
        }
    }
}

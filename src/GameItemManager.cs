/*
 * Applies the effect of collected or equipped items. Coins raise the in-game coin count and show
 * effects, minerals raise three counters, and any other type goes to the ingame item controller.
 * Listeners on two DataManager events are added on enable and removed on disable, so they run only
 * while this object is active.
 */
using UnityEngine;

public class GameItemManager : MonoBehaviour
{
    void OnEnable()
    {
        Singleton<DataManager>.Instance.ingameItem.eventAddLife.AddListener(ShowAddLifeEffect);
        Singleton<DataManager>.Instance.ingameItem.eventChangeAuto.AddListener(ChagneAutoItem);
    }

    void OnDisable()
    {
        Singleton<DataManager>.Instance.ingameItem.eventAddLife.RemoveListener(ShowAddLifeEffect);
        Singleton<DataManager>.Instance.ingameItem.eventChangeAuto.RemoveListener(ChagneAutoItem);
    }

    public void ApplyEquipLifeItem()
    {
        // Stops at the first equipment entry of the life type and adds a life only if that entry
        // is applied.
        for (int i = 0, iMax = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < iMax; ++i)
        {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].itemType == ITEM_TYPE.LIFE_ADD)
            {
                if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isApply)
                {
                    Singleton<ControlManager>.Instance.ingame.AddLife(1);
                    Singleton<ControlManager>.Instance.ingame.AddUILife(1);
                }
                break;
            }
        }

        // Runs even when no life equipment was found or applied.
        Singleton<ControlManager>.Instance.equipment.UseSelectLifeItem();
    }

    public void ApplyEquipItem()
    {
        for (int i = 0, iMax = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < iMax; ++i)
        {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isApply)
            {
                // Each applied equipment entry goes through the same path as a picked-up drop, so
                // it also grants equipment experience.
                ApplyDropItem(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].dropItemData);
            }
        }

        Singleton<ControlManager>.Instance.equipment.UseSelectItem();
    }

    
    public void ApplyDropItem(GameDropItemData itemData)
    {
        // The coin and mineral branches read the position from itemData.item; the pickup effect
        // further down is shown only when item is set.
        if (itemData.dropType == (DROP_ITEM_TYPE.COIN_01))
        {
            GetCoinItem(itemData.item.transform.position, COIN_TYPE.ONE);
        }
        else if (itemData.dropType == (DROP_ITEM_TYPE.COIN_05))
        {
            GetCoinItem(itemData.item.transform.position, COIN_TYPE.FIVE);
        }
        else if (itemData.dropType == (DROP_ITEM_TYPE.COIN_10))
        {
            GetCoinItem(itemData.item.transform.position, COIN_TYPE.TEN);
        }
        else if (itemData.dropType == (DROP_ITEM_TYPE.MINERAL))
        {
            MonoSingleton<GameEffectManager>.Instance.ShowCoinTextEffect(itemData.item.transform.position, Singleton<TranslateManager>.Instance.GetTranslateText("IngameItem(17)"));

            // A mineral is recorded three times: player statistics, the round's tally and the
            // shared total.
            Singleton<ControlManager>.Instance.myInfo.AddMyInfo(MYINFO_TYPE.GET_MINERAL, 1);
            Singleton<ControlManager>.Instance.ingame.AddMineral(1);
            Singleton<ControlManager>.Instance.common.AddMineral(1);
        }
        else
        {
            Singleton<ControlManager>.Instance.ingameItem.ApplyItem(itemData);
        }

        if (itemData.item != null)
        {
            MonoSingleton<GameEffectManager>.Instance.ShowGetItemEffect(itemData.item.transform.position);
        }

        Singleton<ControlManager>.Instance.equipment.AddExp(itemData);
    }

    public void GetCoinItem(Vector3 position, COIN_TYPE type)
    {
        MonoSingleton<GameEffectManager>.Instance.ShowGetItemEffect(position);
        MonoSingleton<GameEffectManager>.Instance.ShowCoinEffect(position, type);
        // ONE gives 1, FIVE gives 5 and any other type gives 10; the same mapping feeds both the
        // text and the coin count.
        MonoSingleton<GameEffectManager>.Instance.ShowCoinTextEffect(position, string.Format("+{0}", type == COIN_TYPE.ONE ? 1 : (type == COIN_TYPE.FIVE ? 5 : 10)));
        Singleton<ControlManager>.Instance.ingame.AddOriginCoin(type == COIN_TYPE.ONE ? 1 : (type == COIN_TYPE.FIVE ? 5 : 10));
    }

    private void ShowAddLifeEffect(Vector3 position)
    {
        MonoSingleton<GameEffectManager>.Instance.ShowLifeEffect(position);
    }

    private void ChagneAutoItem()
    {
        // The auto notice opens only while a PvE or PvP game is playing.
        if ( CommonData.m_pveState == PVE_GAME_STATE.PLAY || CommonData.m_pvpState == PVP_GAME_STATE.PLAY)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupNoticeAuto>(0f, false);
        }
    }
}

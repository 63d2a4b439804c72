/*
 * A single serializable bundle of every saved category except daily bonus. GoogleSave.Save fills
 * it with references to the live objects, and GoogleSave.Load reads it back.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SaveGoogleCloudData
{
	public SaveCommonData commonData;
	public List<SaveEquipmentData> listEquipment;
	public List<SaveMissioinData> listMission;
	public List<SaveMyInfoData> listMyInfo;
	public List<SaveChapterData> listChapterData;
	public List<SaveLevelData> listLevelData;
	public List<SaveSpecialShopData> listSpecialShop;
	public List<SaveConstellationData> listConstellationData;
	public List<SaveConstellationStarData> listConstellationStarData;
	public SavePvpInfoData pvpInfoData;
}

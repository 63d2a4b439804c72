/*
 * Keeps the game's save state as JSON, in one file or a pair of files per category under
 * persistentDataPath/Data. Each nested class owns one category. Its LoadData reads and
 * deserializes its files, and falls back to an empty object or list when the JSON yields null. Its
 * SaveData serializes the in-memory objects back. The manager's LoadData and SaveData call every
 * category in turn. The Get...ByIndex helpers are get-or-create lookups that append new records,
 * so changes reach disk on the next SaveData. GoogleSave bundles the same objects into one
 * SaveGoogleCloudData, can swap them back in, and then reinitialises other managers.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;


public class SaveDataManager : Singleton<SaveDataManager> 
{
	/// <summary>
	/// There is one handler per category. The list and object fields inside them stay null until
	/// LoadData or GoogleSave.Load fills them, so every Get...ByIndex call must come after one of
	/// those.
	/// </summary>
	public Common common = new Common();
	public Constellation constellation = new Constellation();
	public DailyBonus dailyBonus = new DailyBonus();
	public Equipment equipment = new Equipment();
	public GoogleSave googleSave = new GoogleSave();
	public Mission mission = new Mission();
	public MyInfo myInfo = new MyInfo();
	public Pvp pvp = new Pvp();
	public Shop shop = new Shop();
	public Stage stage = new Stage();

	/// <summary>
	/// Runs each category's loader. Afterwards every list and object field is non-null, because
	/// each loader substitutes an empty instance for a null result. googleSave has no file and is
	/// not loaded here.
	/// </summary>
	public void LoadData()
	{
		this.stage.LoadData();
		this.common.LoadData();
		this.dailyBonus.LoadData();		
		this.equipment.LoadData();		
		this.mission.LoadData();
		this.myInfo.LoadData();
		this.shop.LoadData();
		this.constellation.LoadData();
		this.pvp.LoadData();
	}

	/// <summary>
	/// Writes every category to disk and overwrites its previous files. Common rebuilds its object
	/// from DataManager before writing, while the other categories write exactly what their fields
	/// hold.
	/// </summary>
	public void SaveData()
	{
		this.stage.SaveData();
		this.common.SaveData();
		this.dailyBonus.SaveData();		
		this.equipment.SaveData();		
		this.mission.SaveData();
		this.myInfo.SaveData();
		this.shop.SaveData();
		this.constellation.SaveData();
		this.pvp.SaveData();
	}

	public class Common
	{
		/// <summary>
		/// SaveData replaces this with a new object built from DataManager's common, rather than
		/// writing the object that LoadData produced.
		/// </summary>
		public SaveCommonData m_commonData;

		public void SaveData()
		{
			m_commonData = new SaveCommonData(Singleton<DataManager>.Instance.common);

			// Resolves to persistentDataPath/Data/commonData.data. Every category uses this
			// pattern with its own file name, and LoadData must use the identical name to read it
			// back.
			string path = string.Format("{0}/{1}/commonData.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(m_commonData);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/commonData.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.m_commonData = JsonConvert.DeserializeObject<SaveCommonData>(data);
			// When deserialization gives null, for example from the JSON text null, a default
			// object is used instead, so later code never sees null here.
			if(this.m_commonData == null)
			{
				this.m_commonData = new SaveCommonData();
			}
		}
	}

	public class Constellation
	{
		/// <summary>
		/// Kept in two files, constellation.data and constellationStar.data. Each is loaded and
		/// null-checked on its own, so one can be empty while the other has records.
		/// </summary>
		public List<SaveConstellationData> m_listConstellationData;
		public List<SaveConstellationStarData> m_listConstellationStarData;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/constellation.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(m_listConstellationData);
			FileInOut.WriteFile(path, data, true);

			path = string.Format("{0}/{1}/constellationStar.data", Application.persistentDataPath, "Data");
			data = JsonConvert.SerializeObject(m_listConstellationStarData);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/constellation.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.m_listConstellationData = JsonConvert.DeserializeObject<List<SaveConstellationData>>(data);
			if(this.m_listConstellationData == null)
			{
				this.m_listConstellationData = new List<SaveConstellationData>();
			}

			path = string.Format("{0}/{1}/constellationStar.data", Application.persistentDataPath, "Data");
			data = FileInOut.ReadFile(path, true);
			this.m_listConstellationStarData = JsonConvert.DeserializeObject<List<SaveConstellationStarData>>(data);
			if(this.m_listConstellationStarData == null)
			{
				this.m_listConstellationStarData = new List<SaveConstellationStarData>();
			}
		}

		/// <summary>
		/// Does a linear search by index and returns the first match. On a miss it appends a new
		/// closed record and returns it, so a caller can edit the result in place and the change is
		/// saved with the list. Example: with records for 0 and 2, asking for 5 adds a third record
		/// with index 5 and isOpen false, and asking for 5 again returns that same object.
		/// </summary>
		public SaveConstellationData GetConstellationDataByIndex(int index)
		{
			for(int i=0; i<m_listConstellationData.Count; i++)
			{
				if(m_listConstellationData[i].index == index)
				{
					return m_listConstellationData[i];
				}
			}

			SaveConstellationData temp = new SaveConstellationData(index);
			m_listConstellationData.Add(temp);

			return temp;
		}

		/// <summary>
		/// The same get-or-create lookup, keyed on the pair. Star 3 of constellation 1 and star 3
		/// of constellation 2 are separate records. New records start closed with mineral 0.
		/// </summary>
		public SaveConstellationStarData GetConstellationStarDataByIndex(int constellationIndex, int starIndex)
		{
			for(int i=0; i<m_listConstellationStarData.Count; i++)
			{
				if(m_listConstellationStarData[i].constellationIndex == constellationIndex && m_listConstellationStarData[i].starIndex == starIndex)
				{
					return m_listConstellationStarData[i];
				}
			}

			SaveConstellationStarData temp = new SaveConstellationStarData(constellationIndex, starIndex);
			m_listConstellationStarData.Add(temp);

			return temp;
		}
	}

	public class DailyBonus
	{
		/// <summary>
		/// Neither daily bonus field is part of the GoogleSave bundle, so they live only in the
		/// local files.
		/// </summary>
		public List<SaveDailyBonusData> m_listDailyBonusData;
		public SaveDailyBonusInfo m_dailyBonusInfo;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/dailybonus.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(m_listDailyBonusData);
			FileInOut.WriteFile(path, data, true);

			path = string.Format("{0}/{1}/dailybonusinfo.data", Application.persistentDataPath, "Data");
			data = JsonConvert.SerializeObject(m_dailyBonusInfo);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/dailybonus.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.m_listDailyBonusData = JsonConvert.DeserializeObject<List<SaveDailyBonusData>>(data);
			if(this.m_listDailyBonusData == null)
			{
				this.m_listDailyBonusData = new List<SaveDailyBonusData>();
			}

			path = string.Format("{0}/{1}/dailybonusinfo.data", Application.persistentDataPath, "Data");
			data = FileInOut.ReadFile(path, true);
			this.m_dailyBonusInfo = JsonConvert.DeserializeObject<SaveDailyBonusInfo>(data);
			if(this.m_dailyBonusInfo == null)
			{
				// With no saved info, a fixed date far in the past is stored. It is already at
				// midnight, so the constructor's truncation changes nothing, and it lies before
				// any current date.
				System.DateTime noRewardDate = new System.DateTime(1900, 1, 1);
				this.m_dailyBonusInfo = new SaveDailyBonusInfo(noRewardDate);
			}
		}

		/// <summary>
		/// Get-or-create by index like the other lookups; a new entry starts with isGet false.
		/// </summary>
		public SaveDailyBonusData GetDailyBonusDataByIndex(int index)
		{
			for(int i=0; i<m_listDailyBonusData.Count; i++)
			{
				if(m_listDailyBonusData[i].index == index)
				{
					return m_listDailyBonusData[i];
				}
			}

			SaveDailyBonusData temp = new SaveDailyBonusData(index);
			m_listDailyBonusData.Add(temp);

			return temp;
		}
	}

	public class Equipment
	{
		/// <summary>
		/// Saved to equipment.data. Entries are appended by GetEquipmentDataByIndex and shared by
		/// reference with the GoogleSave bundle.
		/// </summary>
		public List<SaveEquipmentData> listEquipment;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/equipment.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(listEquipment);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/equipment.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.listEquipment = JsonConvert.DeserializeObject<List<SaveEquipmentData>>(data);
			if(this.listEquipment == null)
			{
				this.listEquipment = new List<SaveEquipmentData>();
			}
		}

		/// <summary>
		/// Returns the first entry whose index matches; otherwise appends and returns a new one
		/// with zero item count and exp.
		/// </summary>
		public SaveEquipmentData GetEquipmentDataByIndex(int equipIndex)
		{
			for(int i=0; i<listEquipment.Count; i++)
			{
				if(listEquipment[i].index == equipIndex)
				{
					return listEquipment[i];
				}
			}

			SaveEquipmentData temp = new SaveEquipmentData(equipIndex);
			listEquipment.Add(temp);

			return temp;
		}
	}

	public class GoogleSave
	{
		public SaveGoogleCloudData googleCloudData;

		/// <summary>
		/// First flushes every category to disk, which also rebuilds common.m_commonData from
		/// DataManager. Then it points a new bundle at the manager's current objects and leaves it
		/// in googleCloudData. Daily bonus data is not included.
		/// </summary>
		public void Save()
		{
			Singleton<SaveDataManager>.Instance.SaveData();

			this.googleCloudData = new SaveGoogleCloudData();
			// These assignments share references rather than copying. Edits to the lists' contents
			// show up in the bundle until Save runs again, but a later LoadData that replaces a
			// field does not.
			this.googleCloudData.commonData = Singleton<SaveDataManager>.Instance.common.m_commonData;
			this.googleCloudData.listEquipment = Singleton<SaveDataManager>.Instance.equipment.listEquipment;
			this.googleCloudData.listMission = Singleton<SaveDataManager>.Instance.mission.listMission;
			this.googleCloudData.listMyInfo = Singleton<SaveDataManager>.Instance.myInfo.listMyInfo;
			this.googleCloudData.listChapterData = Singleton<SaveDataManager>.Instance.stage.m_listChapterData;
			this.googleCloudData.listLevelData = Singleton<SaveDataManager>.Instance.stage.m_listLevelData;
			this.googleCloudData.listSpecialShop = Singleton<SaveDataManager>.Instance.shop.listSpecialShop;
			this.googleCloudData.listConstellationData = Singleton<SaveDataManager>.Instance.constellation.m_listConstellationData;
			this.googleCloudData.listConstellationStarData = Singleton<SaveDataManager>.Instance.constellation.m_listConstellationStarData;
			this.googleCloudData.pvpInfoData = Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData;
		}

		/// <summary>
		/// Requires googleCloudData to be set, since every line reads from it. Replaces the
		/// manager's in-memory state with the bundle's objects but writes no files; the data
		/// reaches disk on the next SaveData. Daily bonus state is left as it was.
		/// </summary>
		public void Load()
		{
			Singleton<SaveDataManager>.Instance.common.m_commonData = this.googleCloudData.commonData;
			Singleton<SaveDataManager>.Instance.equipment.listEquipment = this.googleCloudData.listEquipment;
			Singleton<SaveDataManager>.Instance.mission.listMission = this.googleCloudData.listMission;
			Singleton<SaveDataManager>.Instance.myInfo.listMyInfo = this.googleCloudData.listMyInfo;
			Singleton<SaveDataManager>.Instance.stage.m_listChapterData = this.googleCloudData.listChapterData;
			Singleton<SaveDataManager>.Instance.stage.m_listLevelData = this.googleCloudData.listLevelData;
			Singleton<SaveDataManager>.Instance.shop.listSpecialShop = this.googleCloudData.listSpecialShop;
			Singleton<SaveDataManager>.Instance.constellation.m_listConstellationData = this.googleCloudData.listConstellationData;
			Singleton<SaveDataManager>.Instance.constellation.m_listConstellationStarData = this.googleCloudData.listConstellationStarData;
			Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData = this.googleCloudData.pvpInfoData;

			// Any category missing from the bundle becomes an empty object or list, the same
			// fallback the file loaders use, so the getters can still add to it.
			if (Singleton<SaveDataManager>.Instance.common.m_commonData == null) Singleton<SaveDataManager>.Instance.common.m_commonData = new SaveCommonData();
			if (Singleton<SaveDataManager>.Instance.equipment.listEquipment == null) Singleton<SaveDataManager>.Instance.equipment.listEquipment = new List<SaveEquipmentData>();
			if (Singleton<SaveDataManager>.Instance.mission.listMission == null) Singleton<SaveDataManager>.Instance.mission.listMission = new List<SaveMissioinData>();
			if (Singleton<SaveDataManager>.Instance.myInfo.listMyInfo == null) Singleton<SaveDataManager>.Instance.myInfo.listMyInfo = new List<SaveMyInfoData>();
			if (Singleton<SaveDataManager>.Instance.stage.m_listChapterData == null) Singleton<SaveDataManager>.Instance.stage.m_listChapterData = new List<SaveChapterData>();
			if (Singleton<SaveDataManager>.Instance.stage.m_listLevelData == null) Singleton<SaveDataManager>.Instance.stage.m_listLevelData = new List<SaveLevelData>();
			if (Singleton<SaveDataManager>.Instance.shop.listSpecialShop == null) Singleton<SaveDataManager>.Instance.shop.listSpecialShop = new List<SaveSpecialShopData>();
			if (Singleton<SaveDataManager>.Instance.constellation.m_listConstellationData == null) Singleton<SaveDataManager>.Instance.constellation.m_listConstellationData = new List<SaveConstellationData>();
			if (Singleton<SaveDataManager>.Instance.constellation.m_listConstellationStarData == null) Singleton<SaveDataManager>.Instance.constellation.m_listConstellationStarData = new List<SaveConstellationStarData>();
			if(Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData == null) Singleton<SaveDataManager>.Instance.pvp.m_pvpInfoData = new SavePvpInfoData();

			// Other managers are reinitialised only after all fields have been replaced and
			// null-checked, so their Init calls run against the restored data.
			Singleton<DataManager>.Instance.Init();
			Singleton<ControlManager>.Instance.Init();
			InAppManager.Instance.Init();
		}
	}

	public class Mission
	{
		/// <summary>
		/// Saved to mission.data; GetMissionDataByIndex appends new entries with READY state.
		/// </summary>
		public List<SaveMissioinData> listMission;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/mission.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(listMission);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/mission.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.listMission = JsonConvert.DeserializeObject<List<SaveMissioinData>>(data);
			if(this.listMission == null)
			{
				this.listMission = new List<SaveMissioinData>();
			}
		}

		public SaveMissioinData GetMissionDataByIndex(int missionIndex)
		{
			for(int i=0; i<listMission.Count; i++)
			{
				if(listMission[i].index == missionIndex)
				{
					return listMission[i];
				}
			}

			// A miss adds a record with zero counts and READY state, so later lookups for the same
			// index return that record.
			SaveMissioinData temp = new SaveMissioinData(missionIndex);
			listMission.Add(temp);

			return temp;
		}
	}

	public class MyInfo
	{
		/// <summary>
		/// Saved to myinfo.data; GetMyInfoByIndex adds zero-count entries on a miss.
		/// </summary>
		public List<SaveMyInfoData> listMyInfo;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/myinfo.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(listMyInfo);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/myinfo.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.listMyInfo = JsonConvert.DeserializeObject<List<SaveMyInfoData>>(data);
			if(this.listMyInfo == null)
			{
				this.listMyInfo = new List<SaveMyInfoData>();
			}
		}

		public SaveMyInfoData GetMyInfoByIndex(int index)
		{
			for(int i=0; i<listMyInfo.Count; i++)
			{
				if(listMyInfo[i].index == index)
				{
					return listMyInfo[i];
				}
			}

			SaveMyInfoData temp = new SaveMyInfoData(index);
			listMyInfo.Add(temp);

			return temp;
		}
	}

	public class Pvp
	{
		/// <summary>
		/// This is a single object rather than a list, so there is no index lookup. A null load
		/// result gives zero wins and zero losses.
		/// </summary>
		public SavePvpInfoData m_pvpInfoData;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/pvpInfo.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(m_pvpInfoData);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/pvpInfo.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.m_pvpInfoData = JsonConvert.DeserializeObject<SavePvpInfoData>(data);
			if(this.m_pvpInfoData == null)
			{
				this.m_pvpInfoData = new SavePvpInfoData();
			}
		}
	}

	public class Shop
	{
		/// <summary>
		/// Saved to specialShop.data; GetSpecialShopByIndex adds entries with buyCount zero on a
		/// miss.
		/// </summary>
		public List<SaveSpecialShopData> listSpecialShop;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/specialShop.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(listSpecialShop);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/specialShop.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.listSpecialShop = JsonConvert.DeserializeObject<List<SaveSpecialShopData>>(data);
			if(this.listSpecialShop == null)
			{
				this.listSpecialShop = new List<SaveSpecialShopData>();
			}
		}

		public SaveSpecialShopData GetSpecialShopByIndex(int index)
		{
			for(int i=0; i<listSpecialShop.Count; i++)
			{
				if(listSpecialShop[i].index == index)
				{
					return listSpecialShop[i];
				}
			}

			SaveSpecialShopData temp = new SaveSpecialShopData(index);
			listSpecialShop.Add(temp);

			return temp;
		}
	}

	public class Stage
	{
		/// <summary>
		/// Chapters and levels are stored in chapter.data and level.data and loaded independently.
		/// </summary>
		public List<SaveChapterData> m_listChapterData;
		public List<SaveLevelData> m_listLevelData;

		public void SaveData()
		{
			string path = string.Format("{0}/{1}/chapter.data", Application.persistentDataPath, "Data");
			string data = JsonConvert.SerializeObject(m_listChapterData);
			FileInOut.WriteFile(path, data, true);

			path = string.Format("{0}/{1}/level.data", Application.persistentDataPath, "Data");
			data = JsonConvert.SerializeObject(m_listLevelData);
			FileInOut.WriteFile(path, data, true);
		}

		public void LoadData()
		{
			string path = string.Format("{0}/{1}/chapter.data", Application.persistentDataPath, "Data");
			string data = FileInOut.ReadFile(path, true);
			this.m_listChapterData = JsonConvert.DeserializeObject<List<SaveChapterData>>(data);
			if(this.m_listChapterData == null)
			{
				this.m_listChapterData = new List<SaveChapterData>();
			}
			path = string.Format("{0}/{1}/level.data", Application.persistentDataPath, "Data");
			data = FileInOut.ReadFile(path, true);
			this.m_listLevelData = JsonConvert.DeserializeObject<List<SaveLevelData>>(data);
			if(this.m_listLevelData == null)
			{
				this.m_listLevelData = new List<SaveLevelData>();
			}
		}

		/// <summary>
		/// Matches on chapter number only and does not compare mode. Two records with the same
		/// chapter but different modes would resolve to the first one in the list.
		/// </summary>
		public SaveChapterData GetChapterDataByIndex(int chapterIndex)
		{
			for(int i=0; i<m_listChapterData.Count; i++)
			{
				if(m_listChapterData[i].chapter == chapterIndex)
				{
					return m_listChapterData[i];
				}
			}

			// A created chapter is open only when it is chapter 1, so chapter 1 is available on a
			// fresh save without any stored record.
			SaveChapterData temp = new SaveChapterData(chapterIndex);
			m_listChapterData.Add(temp);

			return temp;
		}

		/// <summary>
		/// Keyed on chapter and level together, and the first match wins; mode is not compared.
		/// </summary>
		public SaveLevelData GetLevelDataByIndex(int chapter, int level)
		{
			for(int i=0; i<m_listLevelData.Count; i++)
			{
				if(m_listLevelData[i].chapter == chapter && m_listLevelData[i].level == level)
				{
					return m_listLevelData[i];
				}
			}

			// Only chapter 1 level 1 starts open. For example, asking for chapter 2 level 1 on an
			// empty list adds a closed record.
			SaveLevelData temp = new SaveLevelData(chapter, level);
			m_listLevelData.Add(temp);

			return temp;
		}
	}
}

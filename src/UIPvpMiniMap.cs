/*
 * Mirrors the opponent's board as a small grid of pooled block sprites. On every minimap change it
 * first resizes its block list to match the opponent's block count, borrowing from or returning to
 * the pool, and then positions and skins each block by index. The resize has to come first,
 * because the second pass indexes m_listBlock up to that count.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPvpMiniMap : MonoBehaviour
{
	public Transform m_transRootBlock;

	List<UIPvpMiniMapBlock> m_listBlock = new List<UIPvpMiniMapBlock>();

	void OnEnable()
	{
		Singleton<DataManager>.Instance.ingamePVP.eventChangeMinimap.AddListener(SetMinimap);
		SetMinimap();
	}

	void OnDisable()
	{
		Singleton<DataManager>.Instance.ingamePVP.eventChangeMinimap.RemoveListener(SetMinimap);
	}

	void SetMinimap()
	{
		CreateMinimapBlock();
		SetMinimapBlcokData();
	}

	void CreateMinimapBlock()
	{
		int cnt = Singleton<DataManager>.Instance.ingamePVP.listOtherBlock.Count;

		// Each missing block is taken from the pool, reparented under the root, and has its
		// rotation and scale reset.
		while(cnt > m_listBlock.Count)
		{
			UIPvpMiniMapBlock block = MonoSingleton<PoolingManager>.Instance.PopItem<UIPvpMiniMapBlock>();
			block.transform.SetParent(m_transRootBlock);
			block.transform.localEulerAngles = Vector3.zero;
			block.transform.localScale = Vector3.one;
			m_listBlock.Add(block);
		}

		// Surplus blocks are returned to the pool from the front until the counts match.
		while(cnt < m_listBlock.Count)
		{
			UIPvpMiniMapBlock block = m_listBlock[0];
			MonoSingleton<PoolingManager>.Instance.PushItem(block);
			m_listBlock.Remove(block);
		}
	}

	void SetMinimapBlcokData()
	{
		for(int i = 0, max = Singleton<DataManager>.Instance.ingamePVP.listOtherBlock.Count; i < max; i++)
		{
			// Grid cells map to local units of 0.85 per column and -0.45 per row, so rows run
			// downward. For example, cell (2, 3) lands at (1.7, -1.35).
			m_listBlock[i].transform.localPosition = new Vector3(0.85f * Singleton<DataManager>.Instance.ingamePVP.listOtherBlock[i].x, -0.45f * Singleton<DataManager>.Instance.ingamePVP.listOtherBlock[i].y, 0f);
			m_listBlock[i].SetBlock(Singleton<DataManager>.Instance.ingamePVP.listOtherBlock[i]);
		}
	}
}

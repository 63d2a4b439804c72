/*
 * Spawns pooled in-game effects and returns them to the pool when they finish. Each Show method
 * pops an item from PoolingManager, places it under the text root or the explosion root through
 * SetPosition, and hands it the matching RemoveItem overload as its end callback. It then records
 * the item in a per-type list and starts it. Flying items follow a random three-point curve from
 * BezierManager toward a coin, mission or life anchor, while explosion items play where they are
 * placed. The RemoveItem overloads drop the list entry and push the item back to the pool, and
 * Release drains several lists the same way.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

// 코인, 미션, 라이프, 폭발 이펙트 날리는 클래스

public class GameEffectManager : MonoSingleton<GameEffectManager>
{
	#region public 파라미터
	// 코인 - (+1) 파티클이 날아갈 타겟 위치 Trans
	public Transform m_transCoin;
	// 미션1 - (+1) 파티클이 날아갈 타겟 위치 Trans
	public Transform m_transMission1;
	// 미션2 - (+1) 파티클이 날아갈 타겟 위치 Trans
	public Transform m_transMission2;

	// 라이프
	public Transform m_transpveLife1;
	/// <summary>
	/// Second-life anchors. GetLifeMoveTarget picks the 1 anchors only when the current life value
	/// is exactly 1, and in PVP games it uses the pvp pair instead of the pve pair.
	/// </summary>
	public Transform m_transpveLife2;
	public Transform m_transpvpLife1;
	public Transform m_transpvpLife2;

	// 노말 이펙트(코인, 미션) 이펙트 들어가는 Root Trans
	public Transform m_transRootTextEffect;
	// 폭발 이펙트 들어가는 Root Trans
	public Transform m_transRootExplosionEffect;
	#endregion

	#region private 파라미터
	// 코인 이펙트 배열 (풀링해서 재사용)
	private List<GameCoinEffectItem> m_listCoinItem = new List<GameCoinEffectItem>();
	/// <summary>
	/// Fly items that are still moving. Each one stays here until its own OnComplete calls the
	/// matching RemoveItem.
	/// </summary>
	private List<GameMeteorEffectItem> m_listMeteorItem = new List<GameMeteorEffectItem>();
	private List<GameRescueEffectItem> m_listRescueItem = new List<GameRescueEffectItem>();
	private List<GameLifeEffectItem> m_listLifeEffectItem = new List<GameLifeEffectItem>();

	// 코인 텍스트 배열 (풀링해서 재사용)
	private List<GameGetCoinTextItem>	m_listCoinTextItem = new List<GameGetCoinTextItem>();

	// 폭발 이펙트 배열
	private List<ExplosionBar>		m_listExplosionBar = new List<ExplosionBar>();
	/// <summary>
	/// Explosion items that are still playing. Each one is removed from its list by the RemoveItem
	/// overload it was given as its end action.
	/// </summary>
	private List<ExplosionBlock>	m_listExplosionBlock = new List<ExplosionBlock>();
	private List<ExplosionWall>	m_listExplosionWall = new List<ExplosionWall>();
	private List<ExplosionMonster>	m_listExplosionMonster = new List<ExplosionMonster>();
	private List<ExplosionBoss>	m_listExplosionBoss = new List<ExplosionBoss>();
	private List<EffectGetItem>	m_listGetItemEffect = new List<EffectGetItem>();

	/// <summary>
	/// Filled by ShowExplosionBlockEffect(type, position). Odd type values go to the first list and
	/// even values to the second.
	/// </summary>
	private List<ParticleBlockExplosion>		m_listBlockExplosion = new List<ParticleBlockExplosion>();
	private List<ParticleBlockMissExplosion>	m_listBlockMissExplosion = new List<ParticleBlockMissExplosion>();
	#endregion

	#region LIFE_CYCLE
	/// <summary>
	/// Init, EndGame and DeadGame have empty bodies; only SetGame and Release do work.
	/// </summary>
	public void	Init()
	{
	}

	public void SetGame()
	{
		// Reads the current map width from DataManager, so the map data must be set before this
		// call.
		SetSize();
	}

	public void	EndGame()
	{
	}

	public void	DeadGame()
	{
	}

	/// <summary>
	/// Each loop always removes index 0, because RemoveItem deletes that same entry from the list.
	/// A foreach here would change the list while enumerating it and throw.
	/// </summary>
	public void	Release()
	{
		while(m_listCoinItem.Count > 0) RemoveItem(m_listCoinItem[0]);
		while(m_listMeteorItem.Count > 0) RemoveItem(m_listMeteorItem[0]);
		while(m_listRescueItem.Count > 0) RemoveItem(m_listRescueItem[0]);

		while(m_listExplosionBlock.Count > 0) RemoveItem(m_listExplosionBlock[0]);
		while(m_listExplosionBar.Count > 0) RemoveItem(m_listExplosionBar[0]);
		while(m_listExplosionWall.Count > 0) RemoveItem(m_listExplosionWall[0]);
		while(m_listExplosionMonster.Count > 0) RemoveItem(m_listExplosionMonster[0]);
		while(m_listExplosionBoss.Count > 0) RemoveItem(m_listExplosionBoss[0]);
		while(m_listGetItemEffect.Count > 0) RemoveItem(m_listGetItemEffect[0]);
	}
	#endregion

	#region SET
	private void	SetSize()
	{
		// Scales x and y evenly by 9 divided by the map width. A 9-wide map keeps scale 1 and an
		// 18-wide map gets 0.5; z stays 1.
		transform.localScale = new Vector3(9f / DataManager.Instance.ingame.mapWidth, 9f / DataManager.Instance.ingame.mapWidth, 1);
	}
	#endregion

	// 코인 이펙트 보여주기
	public void	ShowCoinEffect(Vector3 position, COIN_TYPE type)
	{
		// SetData receives the coin type and this class's RemoveItem, so the item can give itself
		// back once its curve ends.
		var target = PoolingManager.Instance.PopItem<GameCoinEffectItem>();
		
		SetPosition(target.transform, m_transRootTextEffect, position);

		target.SetData(type, RemoveItem);

		m_listCoinItem.Add(target);


		// The curve starts at the passed position. The other fly effects instead read the
		// transform position after SetPosition has reset the local z. The third argument is a
		// random value from 1.2 to 1.5.
		BezierManager.Instance.MoveObject(target.transform, GetBezierPosition(position, m_transCoin)
			, UnityEngine.Random.Range(1.2f, 1.5f), target.OnComplete);
	}

	/// <summary>
	/// Reverses ShowCoinEffect by forgetting the item and pushing it back to the pool. Each later
	/// overload does the same for its own type.
	/// </summary>
	private void	RemoveItem(GameCoinEffectItem item)
	{
		m_listCoinItem.Remove(item);
		PoolingManager.Instance.PushItem<GameCoinEffectItem>(item);
	}	

	/// <summary>
	/// 메테오 이펙트 보여주기
	/// </summary>
	public void	ShowMeteorEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<GameMeteorEffectItem>();
		
		SetPosition(target.transform, m_transRootTextEffect, position);

		target.SetData(RemoveItem);

		m_listMeteorItem.Add(target);

		// Flies toward whichever mission anchor currently tracks meteors.
		BezierManager.Instance.MoveObject(target.transform, GetBezierPosition(target.transform.position, GetMissionMoveTarget(LEVEL_MISSION_TYPE.METEOR))
			, UnityEngine.Random.Range(1.2f, 1.5f), target.OnComplete);
	}

	private Transform GetMissionMoveTarget(LEVEL_MISSION_TYPE type)
	{
		// Slot 1 is checked before slot 2, so if both missions have this type, m_transMission1
		// wins. If neither matches, the method returns null.
		if(DataManager.Instance.ingame.missionData1.type == type)
			return m_transMission1;
		else if(DataManager.Instance.ingame.missionData2.type == type)
			return m_transMission2;

		return null;
	}

	private void	RemoveItem(GameMeteorEffectItem item)
	{
		m_listMeteorItem.Remove(item);
		PoolingManager.Instance.PushItem<GameMeteorEffectItem>(item);
	}	
	
	/// <summary>
	/// 구조 이펙트 보여주기
	/// </summary>
	public void	ShowRescueEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<GameRescueEffectItem>();
		
		SetPosition(target.transform, m_transRootTextEffect, position);

		target.SetData(RemoveItem);

		m_listRescueItem.Add(target);

		// Rescue items get a shorter random value, 0.6 to 0.75, which is half of the coin and
		// meteor range.
		BezierManager.Instance.MoveObject(target.transform, GetBezierPosition(target.transform.position, GetMissionMoveTarget(LEVEL_MISSION_TYPE.RESCUE))
			, UnityEngine.Random.Range(0.6f, 0.75f), target.OnComplete);
	}

	private void	RemoveItem(GameRescueEffectItem item)
	{
		m_listRescueItem.Remove(item);
		PoolingManager.Instance.PushItem<GameRescueEffectItem>(item);
	}	
	
	/// <summary>
	/// 라이프 이펙트 보여주기
	/// </summary>
	public void	ShowLifeEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<GameLifeEffectItem>();
		
		SetPosition(target.transform, m_transRootTextEffect, position);

		target.SetData(RemoveItem);

		m_listLifeEffectItem.Add(target);

		BezierManager.Instance.MoveObject(target.transform, GetBezierPosition(target.transform.position, GetLifeMoveTarget())
			, UnityEngine.Random.Range(1.2f, 1.5f), target.OnComplete);
	}

	private Transform GetLifeMoveTarget()
	{
		// In both modes a life value of 1 picks the first anchor. Any other value, such as 0 or 2,
		// picks the second.
		if(DataManager.Instance.ingame.isPVP)
		{
			return DataManager.Instance.ingame.life == 1? m_transpvpLife1 : m_transpvpLife2;
		} else
		{
			return DataManager.Instance.ingame.life == 1? m_transpveLife1 : m_transpveLife2;
		}
	}

	private void	RemoveItem(GameLifeEffectItem item)
	{
		m_listLifeEffectItem.Remove(item);
		PoolingManager.Instance.PushItem<GameLifeEffectItem>(item);
	}	
	
	// 이펙트 목적지로 가는 베지어 함수
	private Vector3[][]	GetBezierPosition(Vector3 startPosition, Transform target)
	{	
		Vector3[][] points;

		// Builds a jagged array with rows of length 3, 2 and 1. Row 0 is then replaced with start,
		// random control point and target, while rows 1 and 2 keep their zero vectors.
		points = new Vector3[3][];
		for(int i = 0, cnt = points.Length; i < cnt ; i++){
			points[i] =  new Vector3[cnt - i];
		}

		// A coin flip picks the control x range. One range runs from 0.05 left of the start to
		// half the target x, the other from half the target x to 0.05 past the target. With start
		// x 0 and target x 2, this gives either -0.05 to 1, or 1 to 2.05.
		float	rangeX = UnityEngine.Random.Range(0, 2) == 0 ? 
			UnityEngine.Random.Range(startPosition.x - 0.05f, target.position.x / 2f) : 
			UnityEngine.Random.Range(target.position.x / 2f, target.position.x + 0.05f);

		// Control y lies between one third and two thirds of the vertical gap, and the value is
		// not offset by startPosition.y. With start y 0 and target y 3, this gives 1 to 2. The
		// control point's z is fixed at 0.
		float	rangeY = UnityEngine.Random.Range((target.position.y - startPosition.y) / 3f,
			(target.position.y - startPosition.y) / 3f * 2f);

		points[0] = new Vector3[] {startPosition, new Vector3(rangeX, rangeY, 0), target.position };

		return points;
	}

    //====================================== 폭발 이펙트 =============================================
	// 바 폭발 이펙트 보여주기
	public void ShowExplosionBarEffect(Vector3 position)
	{
		// Explosion effects play in place under m_transRootExplosionEffect. The end action is set
		// before ShowEffect starts the item, and the item stays in its list until that action runs
		// RemoveItem.
		var target = PoolingManager.Instance.PopItem<ExplosionBar>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect();

		m_listExplosionBar.Add(target);
	}

	private void	RemoveItem(ExplosionBar item)
	{
		m_listExplosionBar.Remove(item);
		PoolingManager.Instance.PushItem<ExplosionBar>(item);
	}	  	

	// 블록 폭발 이펙트 보여주기
	public void ShowExplosionBlockEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<ExplosionBlock>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect();

		m_listExplosionBlock.Add(target);
	}

	private void	RemoveItem(ExplosionBlock item)
	{
		m_listExplosionBlock.Remove(item);
		PoolingManager.Instance.PushItem<ExplosionBlock>(item);
	}	  	   	  	

	// 블록 폭발 이펙트 보여주기
	public void ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE type, Vector3 position)
	{
		// NONE produces no effect.
		if(type == BLOCK_EXPLOSION_TYPE.NONE)
			return;

		// Chooses by the parity of the enum's integer value: odd values use ParticleBlockExplosion
		// and even values use ParticleBlockMissExplosion. Both receive the type so they can pick
		// their colors.
		if((int)type % 2 == 1)
			ShowParticleBlockEffect(type, position);
		else
			ShowParticleBlockMissEffect(type, position);
	}

	private void ShowParticleBlockEffect(BLOCK_EXPLOSION_TYPE type, Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<ParticleBlockExplosion>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect(type);

		m_listBlockExplosion.Add(target);
	}

	private void	RemoveItem(ParticleBlockExplosion item)
	{
		m_listBlockExplosion.Remove(item);
		PoolingManager.Instance.PushItem<ParticleBlockExplosion>(item);
	}	  	

	private void ShowParticleBlockMissEffect(BLOCK_EXPLOSION_TYPE type, Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<ParticleBlockMissExplosion>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect(type);

		m_listBlockMissExplosion.Add(target);
	}

	private void	RemoveItem(ParticleBlockMissExplosion item)
	{
		m_listBlockMissExplosion.Remove(item);
		PoolingManager.Instance.PushItem<ParticleBlockMissExplosion>(item);
	}	  	

	// 벽돌 폭발 이펙트 보여주기
	public void ShowExplosionWallEffect(Vector3 position)
	{
		// Unlike the other explosion methods, no ShowEffect call follows here. The wall item is
		// only placed, given its end action and tracked.
		var target = PoolingManager.Instance.PopItem<ExplosionWall>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		m_listExplosionWall.Add(target);
	}

	private void	RemoveItem(ExplosionWall item)
	{
		m_listExplosionWall.Remove(item);
		PoolingManager.Instance.PushItem<ExplosionWall>(item);
	}	
	// 몬스터 폭발 이펙트 보여주기
	public void ShowExplosionMonsterEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<ExplosionMonster>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect();

		m_listExplosionMonster.Add(target);
	}

	private void	RemoveItem(ExplosionMonster item)
	{
		m_listExplosionMonster.Remove(item);
		PoolingManager.Instance.PushItem<ExplosionMonster>(item);
	}	  	 	

	// 보스 폭발 이펙트 보여주기
	public void ShowExplosionBossEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<ExplosionBoss>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect();

		m_listExplosionBoss.Add(target);
	}

	private void	RemoveItem(ExplosionBoss item)
	{
		m_listExplosionBoss.Remove(item);
		PoolingManager.Instance.PushItem<ExplosionBoss>(item);
	}	  	 	

	// 아이템 획득 이펙트 보여주기
	public void ShowGetItemEffect(Vector3 position)
	{
		var target = PoolingManager.Instance.PopItem<EffectGetItem>();

		SetPosition(target.transform, m_transRootExplosionEffect, position);

		target.SetEndAction(RemoveItem);

		target.ShowEffect();

		m_listGetItemEffect.Add(target);
	}

	private void	RemoveItem(EffectGetItem item)
	{
		m_listGetItemEffect.Remove(item);
		PoolingManager.Instance.PushItem<EffectGetItem>(item);
	}

	public void ShowCoinTextEffect(Vector3 position, string text)
	{
		var target = PoolingManager.Instance.PopItem<GameGetCoinTextItem>();

		SetPosition(target.transform, m_transRootTextEffect, position);

		// The end action is set before SetText, which both shows the string and registers the item
		// with the ingame controller.
		target.SetEndAction(RemoveItem);

		target.SetText(text);

		m_listCoinTextItem.Add(target);
	}

	private void	RemoveItem(GameGetCoinTextItem item)
	{
		m_listCoinTextItem.Remove(item);
		PoolingManager.Instance.PushItem<GameGetCoinTextItem>(item); 	
	}    

  	// 월드 포지션으로 생성됨. 
  	private void		SetPosition(Transform target, Transform root, Vector3 worldPosition)
  	{
	    // Reparents first, so the world position set next is kept under the new root. Local
	    // rotation and scale are then reset for reused pooled items. Local z is forced to 0 so the
	    // item lies on its root's plane.
	    target.SetParent(root);
	    target.position = worldPosition;

	    target.localEulerAngles = Vector3.zero;
	    target.localScale      = Vector3.one;
	    Vector3 localPosition = target.localPosition;
	    localPosition.z = 0f;
	    target.localPosition = localPosition;
  	}
}

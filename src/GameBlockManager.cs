using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds, lays out, damages and removes the block and coin views for a stage, working from the
/// tile map in DataManager.
/// </summary>
public class GameBlockManager : MonoBehaviour
{
	//블럭들이 들어갈 글로벌 좌표
	public Transform m_transRootBrick;

	//블럭
	private List<BaseGameBlockItem> m_listBlock = new List<BaseGameBlockItem>();
	//코인
	private List<GameCoinItem> m_listCoin = new List<GameCoinItem>();

	//세로 줄 단위로 묶인 블럭 시작 이펙트
	private List<List<StartEffectData>> m_listStartEffect = new List<List<StartEffectData>>();
	//재생중인 블럭 시작 이펙트
	private List<IEffect> m_listPlayingStartEffect = new List<IEffect>();

	/// <summary>
	/// 옵저버에 추가됨
	/// </summary>
	public void Init()
	{
		
	}

	/// <summary>
	/// 스테이지가 시작함
	/// 블럭을 셋함
	/// </summary>
	public void SetGame()
	{
		// The effect lists must be empty before CreateBrick fills them, or the columns from the
		// last stage would animate again.
		m_listPlayingStartEffect.Clear ();
		m_listStartEffect.Clear ();

		SetSize ();
		ResetBrick ();
		CreateBrick ();
	}

	/// <summary>
	/// 스테이지가 종료됨
	/// </summary>
	public void EndGame()
	{
		m_listPlayingStartEffect.Clear ();
		m_listStartEffect.Clear ();
	}

	/// <summary>
	/// 옵저버에서 빠짐
	/// </summary>
	public void Release()
	{
		m_listPlayingStartEffect.Clear ();
		m_listStartEffect.Clear ();
		ResetBrick ();
	}

	/// <summary>
	/// 스테이지 시작 시 블럭 이펙트를 재생
	/// </summary>
	/// <returns>The effect.</returns>
	public IEnumerator StartEffect()
	{
		// Columns start one after another with a shrinking gap: 0.2 s, 0.18 s, 0.16 s and so on.
		// After 11 columns the gap reaches zero and then goes negative, and a negative wait ends
		// at once.
		float nextTime = 0.2f;
		for (int i = 0, count = m_listStartEffect.Count; i < count; i++) {
			StartCoroutine (MoveStartEffect (m_listStartEffect [i]));
			yield return new WaitForSeconds (nextTime);
			nextTime -= 0.02f;
		}

		// Waits until every block has finished dropping in before the light sweep starts. Moving
		// blocks are added only after that, so they never take part in the intro.
		yield return new WaitWhile(() => m_listPlayingStartEffect.Count > 0);
		yield return StartCoroutine (ShowLight());
		CreateMoveBlock ();
		yield return new WaitForSeconds (0.5f);
	}

	/// <summary>
	/// 블럭 이펙트가 끝난 후 하나씩 불빛 연출
	/// </summary>
	/// <returns>The light.</returns>
	private IEnumerator ShowLight()
	{
		BaseTileData[,] arrayTileData = Singleton<DataManager>.Instance.ingame.arrayTileData;

		for (int i = 0; i < Singleton<DataManager>.Instance.ingame.mapWidth; i++) {
			// Rows are walked from 24 down to 0, the same order CreateBrick uses, so the map is
			// taken to have 25 rows.
			for (int j = 24; j >= 0; j--)
			{
				if (arrayTileData [i, j] == null) {
					continue;
				}

				if (arrayTileData [i, j].tileType == TILE_TYPE.BLOCK_STOP) {
					(arrayTileData [i, j] as GameBlockData).blockItem.ShowLight ();
				} 
			}
			yield return new WaitForSeconds (0.025f);
		}
	}


	/// <summary>
	/// 세로 줄에 대해서 블럭 이펙트를 실행
	/// </summary>
	/// <returns>The start effect.</returns>
	/// <param name="listStartEffect">List start effect.</param>
	private IEnumerator MoveStartEffect(List<StartEffectData> listStartEffect)
	{
		for (int i = 0, count = listStartEffect.Count; i < count; i++) {
			StartCoroutine (MoveBlockStartEffect (listStartEffect [i]));
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// 블럭을 하나씩 이펙트 실행
	/// </summary>
	/// <returns>The start effect.</returns>
	/// <param name="startEffectData">Start effect data.</param>
	private IEnumerator MoveBlockStartEffect(StartEffectData startEffectData)
	{
		EffectData effectData = new EffectData ();
		// A fresh marker object is added for each block so that StartEffect can count how many
		// drops are still in progress.
		m_listPlayingStartEffect.Add (effectData);

		startEffectData.m_transTarget.gameObject.SetActive (true);

		float time = 0f;
		while (time < 1f) {
			// Progress speed is 10/12 per second, so every drop takes about 1.2 s whatever the
			// frame rate.
			time += Time.deltaTime * 10f / 12f;
			time = Mathf.Min (time, 1f);
			startEffectData.m_transTarget.position = EasingCurve.EaseInExpo (startEffectData.m_from, startEffectData.m_to, time);
			yield return null;
		}

		// Snaps the block exactly onto its slot in case the easing left a small error.
		startEffectData.m_transTarget.position = startEffectData.m_to;
		m_listPlayingStartEffect.Remove (effectData);
	}

	/// <summary>
	/// 파워볼 사용 시 블럭 모두 제거
	/// </summary>
	/// <returns>The effect.</returns>
	public IEnumerator ClearEffect()
	{
		// Coin blocks are skipped, so coins stay on the board after a power-ball clear.
		for (int i = 0, count = Singleton<DataManager>.Instance.ingame.listMissionBlockData.Count; i < count; i++) {
			if (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockType == BLOCK_TYPE.COIN_BLOCK) {
				continue;
			}

			SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_1);
			Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].currentHP = 0;
			// HP must be set to 0 before the effect call, so the effect index maxHP - 1 points at
			// the last explosion entry.
			ShowCollisionEffect (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i], Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockItem.transform);
			RemoveBlock (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockItem);
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// 파워볼 사용 시 블럭 모두 제거(연출 X)
	/// </summary>
	/// <returns>The once effect.</returns>
	public IEnumerator ClearOnceEffect()
	{
		for (int i = 0, count = Singleton<DataManager>.Instance.ingame.listMissionBlockData.Count; i < count; i++) {
			if (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockType == BLOCK_TYPE.COIN_BLOCK) {
				continue;
			}

			SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_1);
			Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].currentHP = 0;
			ShowCollisionEffect (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i], Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockItem.transform);
			RemoveBlock (Singleton<DataManager>.Instance.ingame.listMissionBlockData [i].blockItem);
		}
		// Same clear as ClearEffect, but every block is removed in the same frame and one wait is
		// used at the end.
		yield return new WaitForSeconds (0.2f);
	}

	#region 부딪힘
	/// <summary>
	/// 블럭이 부딪혔을 때 대미지를 줌
	/// </summary>
	/// <param name="blockData">Block data.</param>
	/// <param name="collisionType">Collision type.</param>
	public void CollisionBlock(BaseBlockData blockData, COLLISION_TYPE collisionType)
	{
		//체력 감소
		DecreaseBlockHP (blockData, collisionType);
		//충돌 이펙트
		ShowCollisionEffect (blockData, blockData.blockItem.transform);

		//빅볼상태 볼 충돌시 주변 블럭도 충돌
		if (blockData is GameBlockData && collisionType == COLLISION_TYPE.BALL && Singleton<DataManager>.Instance.ingameItem.isBigBall) {
			// The big-ball splash happens only for a ball hitting a static block. Moving blocks do
			// not spread damage.
			CollisionBigBall (blockData);
		}

		// A block at 0 HP is removed. Any other block gets a sync message and a visual refresh.
		if (blockData.currentHP <= 0) {
			RemoveExplosionBlock (blockData);
		} else {
			SendCollisionBlockMessage (blockData.x, blockData.y, blockData.currentHP);
			blockData.blockItem.CollisionBlock ();
		}
	}

	/// <summary>
	/// 빅볼에 맞았을 때 주변 블럭도 충돌
	/// </summary>
	/// <param name="blockData">Block data.</param>
	private void CollisionBigBall(BaseBlockData blockData)
	{
		//주변 블럭에 대해 체력 감소
		List<BaseTileData> listTileData = Singleton<ControlManager>.Instance.ingame.GetBoomTileData (blockData);
		if (listTileData != null) {
			for (int i = 0, count = listTileData.Count; i < count; i++) {
				GameBlockData nearBlockData = listTileData [i] as GameBlockData;
				nearBlockData.currentHP--;
				if (nearBlockData.currentHP <= 0) {
					RemoveExplosionBlock (nearBlockData);
				} else {
					SendCollisionBlockMessage (nearBlockData.x, nearBlockData.y, nearBlockData.currentHP);
				}
			}
		}

		//빅볼 이펙트
		ShowBigballEffect ();
	}

	/// <summary>
	/// 블럭이 부딪혔을 때 연출
	/// </summary>
	/// <param name="blockData">Block data.</param>
	/// <param name="transItem">Trans item.</param>
	private void ShowCollisionEffect(BaseBlockData blockData, Transform transItem)
	{
		Vector3 position = transItem.position;
		position.z = 60;
		// The explosion entry is picked by damage taken after the hit, so HP 0 uses index maxHP -
		// 1. Z is set to 60 to place the effect at a fixed depth.
		MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect (blockData.listExplosion [blockData.maxHP - (blockData.currentHP + 1)], position);
	}

	/// <summary>
	/// 블럭 제거
	/// </summary>
	/// <param name="blockData">Block data.</param>
	private void RemoveExplosionBlock(BaseBlockData blockData)
	{
		// Bomb chains can reach the same block more than once. This flag makes sure each block is
		// removed, drops loot and explodes only once.
		if (blockData.isRemoveBlock) {
			return;
		}

		blockData.isRemoveBlock = true;

		//블럭 오브젝트 제거
		RemoveBlock (blockData.blockItem);
		//컨트롤러에서 제거
		Singleton<ControlManager>.Instance.ingameBlock.RemoveBlock (blockData);

		//블럭 제거로 생긴 아이템 처리
		CheckDropItem (blockData, blockData.blockItem.transform);

		//블럭 제거 PVP 메시지 보냄
		SendCollisionBlockMessage (blockData.x, blockData.y, blockData.currentHP);

		//주변 블럭 제거
		if (blockData is GameBlockData) {
			CheckBoom (blockData);
		}
	}

	/// <summary>
	/// 블럭이 부딪혔을 때의 체력 감소 처리
	/// </summary>
	/// <param name="blockData">Block data.</param>
	/// <param name="collisionType">Collision type.</param>
	private void DecreaseBlockHP(BaseBlockData blockData, COLLISION_TYPE collisionType)
	{
		switch (collisionType) {
		//볼
		case COLLISION_TYPE.BALL:
			if (Singleton<DataManager>.Instance.ingameItem.isBigBall || Singleton<DataManager>.Instance.ingameItem.isPowerBall) {
				blockData.currentHP -= 2;
			} else {
				blockData.currentHP -= 1;
			}
			break;
		//번개
		case COLLISION_TYPE.LIGHTNING:
			blockData.currentHP -= 2;
			break;
		//레이저
		case COLLISION_TYPE.LASER:
			blockData.currentHP -= 1;
			break;
		//총알
		case COLLISION_TYPE.BULLET:
			blockData.currentHP -= 1;
			break;
		}

		// HP never goes below 0, which keeps the image and explosion indexes inside their range.
		blockData.currentHP = Mathf.Max (0, blockData.currentHP);
	}

	/// <summary>
	/// 블럭이 부딪혔을 때의 폭발 처리
	/// </summary>
	/// <param name="blockData">Block data.</param>
	private void CheckBoom(BaseBlockData blockData)
	{
		// Only bomb blocks explode. Every neighbour from GetBoomTileData is set to 0 HP and
		// removed, so one bomb can set off another.
		if (blockData.blockType != BLOCK_TYPE.BOOM) {
			return;
		}
		 
		SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BIG_BALL);

		List<BaseTileData> listTileData = Singleton<ControlManager>.Instance.ingame.GetBoomTileData (blockData);
		if (listTileData != null) {
			for (int i = 0, count = listTileData.Count; i < count; i++) {
				GameBlockData nearBlockData = listTileData [i] as GameBlockData;
				nearBlockData.currentHP = 0;
				ShowCollisionEffect (nearBlockData, nearBlockData.blockItem.transform);
				RemoveExplosionBlock (nearBlockData);
			}
		}
	}

	/// <summary>
	/// 블럭의 제거로 인해 나타나는 아이템 처리
	/// </summary>
	/// <param name="blockData">Block data.</param>
	/// <param name="transItem">Trans item.</param>
	private void CheckDropItem(BaseBlockData blockData, Transform transItem)
	{
		if (blockData.blockType == BLOCK_TYPE.COIN_BLOCK) {			
			// A stage that has already been cleared gives a single normal coin. Otherwise it gives
			// a random batch of event coins.
			if (Singleton<DataManager>.Instance.stage.GetLevelData (CommonData.m_selectChapter, CommonData.m_selectLevel).saveData.state == STAGE_STATE.CLEAR) {
				MonoSingleton<BrickGameManager>.Instance.GetGameManager ().DropItem (transItem.position, DROP_ITEM_TYPE.COIN_01);
			} else {
				HORIZON_POSITION coinPosition = GetEventCoinPosition (blockData);
				// Drops 5 to 15 coins' worth. For example, 13 gives two FIVE coins and three ONE
				// coins.
				int randomBlockCount = Random.Range (5, 16);
				int fiveEventCoinBlockCount = randomBlockCount / 5;
				int oneEventCoinBlockCount = randomBlockCount - (fiveEventCoinBlockCount * 5);

				for (int i = 0; i < fiveEventCoinBlockCount; i++) {
					MonoSingleton<BrickGameManager>.Instance.GetGameManager ().DropEventCoinItem (transItem.position, COIN_TYPE.FIVE, coinPosition);
				}
				for (int i = 0; i < oneEventCoinBlockCount; i++) {
					MonoSingleton<BrickGameManager>.Instance.GetGameManager ().DropEventCoinItem (transItem.position, COIN_TYPE.ONE, coinPosition);
				}
			}
		} else {
			DROP_ITEM_TYPE dropItem = Singleton<ControlManager>.Instance.ingame.GetDropItem (blockData);
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().DropItem (transItem.position, dropItem);
		}
	}

	/// <summary>
	/// 이벤트 코인이 나타나는 방향을 구함(x좌표로 판별, 일정 좌표 이하일 경우 좌정렬, 이상일경우 우정렬, 애매할때는 중앙정렬
	/// </summary>
	/// <returns>The event coin position.</returns>
	/// <param name="tileData">Tile data.</param>
	private HORIZON_POSITION GetEventCoinPosition(BaseTileData tileData)
	{
		// Gives LEFT for the two left columns. Otherwise it gives CENTER while more than two
		// columns remain on the right, and RIGHT near the right edge. For example, with width 9:
		// x 0–1 gives LEFT, x 2–6 gives CENTER, and x 7–8 gives RIGHT.
		return tileData.x < 2 ? HORIZON_POSITION.LEFT : (Singleton<DataManager>.Instance.ingame.mapWidth - tileData.x) > 2 ? HORIZON_POSITION.CENTER : HORIZON_POSITION.RIGHT;
	}

	/// <summary>
	/// 코인 제거
	/// </summary>
	/// <param name="coinData">Coin data.</param>
	public void CollisionCoin(GameCoinData coinData)
	{
		//컨트롤러에서 제거
		Singleton<ControlManager>.Instance.ingameBlock.CollisionCoin (coinData);
		RemoveBlock (coinData.coinItem);
	}

	#endregion

	/// <summary>
	/// 사이즈를 변경함
	/// </summary>
	private void SetSize()
	{
		// Scales the board so that the map width always fills 9 units. A width of 0 would divide
		// by zero.
		transform.localScale = new Vector3 (9f / Singleton<DataManager>.Instance.ingame.mapWidth, 9f / Singleton<DataManager>.Instance.ingame.mapWidth, 1f);
	}

	/// <summary>
	/// 블럭 초기화
	/// 블럭과 코인을 제거
	/// </summary>
	private void ResetBrick()
	{
		// Always removes index 0, because RemoveBlock takes the item out of the list and would
		// shift any other index.
		while (m_listBlock.Count > 0) {
			RemoveBlock (m_listBlock [0]);
		}
		while (m_listCoin.Count > 0) {
			RemoveBlock (m_listCoin [0]);
		}
	}

	/// <summary>
	/// 블럭을 생성
	/// </summary>
	private void CreateBrick()
	{
		BaseTileData[,] arrayTileData = Singleton<DataManager>.Instance.ingame.arrayTileData;

		for(int i = 0; i < Singleton<DataManager>.Instance.ingame.mapWidth; i++) {
			//시작 이펙트 배열
			List<StartEffectData> listStartEffect = new List<StartEffectData>();
			//세로로 블럭 하나씩 생성
			for (int j = 24; j >= 0; j--)
			{
				if (arrayTileData [i, j] == null) {
					continue;
				}

				if (arrayTileData [i, j].tileType == TILE_TYPE.BLOCK_STOP) {
					// Other tile types are not built here. Moving blocks are made later, in
					// CreateMoveBlock.
					CreateBlock (arrayTileData [i, j] as GameBlockData, listStartEffect);
				} else if(arrayTileData [i, j].tileType == TILE_TYPE.COIN) {
					CreateCoin (arrayTileData [i, j] as GameCoinData, listStartEffect);
				}
			}

			//시작 이펙트 추가
			if (listStartEffect.Count > 0) {
				m_listStartEffect.Add (listStartEffect);
			}
		}
	}

	#region 블럭 생성, 제거
	/// <summary>
	/// 블럭을 생성함
	/// </summary>
	/// <param name="blockData">Block data.</param>
	/// <param name="listStartEffect">List start effect.</param>
	private void CreateBlock(GameBlockData blockData, List<StartEffectData> listStartEffect)
	{
		GameBlockItem blockItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlockItem> ();
		blockItem.gameObject.name = string.Format("block({0},{1})", blockData.x, blockData.y);
		blockItem.transform.SetParent (m_transRootBrick);
		// Grid step is 0.8 across and 0.4 down, so rows go downward from the root as y grows.
		blockItem.transform.localPosition = new Vector3 (blockData.x * BaseData.blockSizeX, blockData.y * BaseData.blockSizeY * -1f, 0f);
		blockItem.transform.localEulerAngles = Vector3.zero;
		blockItem.transform.localScale = Vector3.one;
		blockItem.SetData (blockData);
		// The block stays hidden until its drop-in starts. Its final world position is stored as
		// the drop target before it is hidden.
		blockItem.gameObject.SetActive (false);
		listStartEffect.Add (new StartEffectData(blockItem.transform, blockItem.transform.position));
		m_listBlock.Add (blockItem);
	}

	/// <summary>
	/// 코인을 생성함
	/// </summary>
	/// <param name="coinData">Coin data.</param>
	/// <param name="listStartEffect">List start effect.</param>
	private void CreateCoin(GameCoinData coinData, List<StartEffectData> listStartEffect)
	{
		GameCoinItem coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameCoinItem> ();
		coinItem.gameObject.name = string.Format("coin({0},{1})", coinData.x, coinData.y);
		coinItem.transform.SetParent (m_transRootBrick);
		coinItem.transform.localPosition = new Vector3 (coinData.x * BaseData.blockSizeX, coinData.y * BaseData.blockSizeY * -1f, 0f);
		coinItem.transform.localEulerAngles = Vector3.zero;
		coinItem.transform.localScale = Vector3.one;
		coinItem.SetData (coinData);
		coinItem.gameObject.SetActive (false);
		listStartEffect.Add (new StartEffectData(coinItem.transform, coinItem.transform.position));
		m_listCoin.Add (coinItem);
	}

	/// <summary>
	/// 블럭을 제거함
	/// </summary>
	/// <param name="block">Block.</param>
	private void RemoveBlock(BaseGameBlockItem block)
	{
		m_listBlock.Remove (block);
		MonoSingleton<PoolingManager>.Instance.PushItem<BaseGameBlockItem> (block);
	}

	/// <summary>
	/// 코인을 제거함
	/// </summary>
	/// <param name="item">Item.</param>
	public void RemoveBlock(GameCoinItem item)
	{
		// Release is called before the coin goes back to the pool so it does not keep any state
		// into its next use.
		item.Release ();
		m_listCoin.Remove (item);
		MonoSingleton<PoolingManager>.Instance.PushItem<GameCoinItem> (item);
	}
	#endregion

	/// <summary>
	/// 움직이는 블럭 생성
	/// </summary>
	private void CreateMoveBlock()
	{
		for (int i = 0, count = Singleton<DataManager>.Instance.ingame.listBlockMoveData.Count; i < count; i++) {
			GameMoveBlockData blockData = Singleton<DataManager>.Instance.ingame.listBlockMoveData [i];

			GameMoveBlockItem moveBlockItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameMoveBlockItem>();
			moveBlockItem.transform.SetParent (m_transRootBrick);
			moveBlockItem.transform.localPosition = new Vector3 (blockData.x * BaseData.blockSizeX, blockData.y * BaseData.blockSizeY * -1f, 0f);
			moveBlockItem.transform.localEulerAngles = Vector3.zero;
			moveBlockItem.transform.localScale = Vector3.one;
			moveBlockItem.SetData (blockData);
			m_listBlock.Add (moveBlockItem);
		}
	}

	/// <summary>
	/// 빅볼 이펙트를 재생함
	/// </summary>
	public void ShowBigballEffect()
	{
		for (int i = 0, count = m_listBlock.Count; i < count; i++) {
			m_listBlock [i].PlayBigballEffect ();
		}
	}

	/// <summary>
	/// 블럭 상태를 PVP 메시지로 보냄
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="currentHP">Current HP.</param>
	private void SendCollisionBlockMessage(int x, int y, int currentHP)
	{
		if (Singleton<DataManager>.Instance.ingame.isPVP) {
			// Message format is type/x/y/hp, and it is sent only in versus mode.
			Singleton<ControlManager>.Instance.ingamePVP.SendMessage (string.Format ("{0}/{1}/{2}/{3}", GPGS_RTM_MESSAGE_TYPE.BLOCK, x, y, currentHP));
		}
	}

	/// <summary>
	/// 블럭의 시작 이펙트 정보
	/// </summary>
	private struct StartEffectData
	{
		public Transform m_transTarget;
		public Vector3 m_from;
		public Vector3 m_to;

		public StartEffectData(Transform trans, Vector3 to)
		{
			m_transTarget = trans;
			// Every drop starts at world height 9, directly above the block's final slot.
			m_from = new Vector3 (to.x, 9, to.z);
			m_to = to;
		}
	}
}

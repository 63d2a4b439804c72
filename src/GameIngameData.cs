/*
 * Defines the runtime records for a level's grid. BaseTileData holds coordinates and a tile type.
 * Block, gate, meteor, blackhole and coin records each build from a map table row, plus a shared
 * definition where one is needed. Bar, ball, monster and boss records keep live values next to
 * their scene item. Block records point to the same image and explosion lists as their BlockData
 * instead of copying them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BaseTileData {
	public int x;
	public int y;
	public TILE_TYPE tileType;
}

public class BaseBlockData : BaseTileData {
	public List<BLOCK_EXPLOSION_TYPE> listExplosion;
	public List<string> listImage;

	public int coinDrop_1;
	public int coinDrop_5;
	public int coinDrop_10;
	public int itemDrop;

	public int maxHP;
	public int currentHP;

	public int point;

	public BLOCK_TYPE blockType;

	// 미션 블록 유무
	// 미션 블록이면 파괴시점에 결과 판단을 한다.
	public bool isMissionBlock;

	// 미네랄 블록인지 체크
	public bool isMineralBlock;

	// 블록이 파괴(삭제)가 된 상태인지 체크
	public bool isRemoveBlock = false; 

	public BaseGameBlockItem blockItem;
}

public class GameMonsterGateData : BaseTileData {
	public MONSTER_GATE_TYPE gateType;
	public MONSTER_TYPE spwanMonster;

	// 원표시 유무 
	public bool isOrigin;

	// 사이즈
	public int size;

	// 이미지
	public string imageName;

	public GameMonsterGateItem gateItem;

	// ---------
	public float remainSpwanTime;

	public GameMonsterGateData(TableMapMonsterGateData tableData, MonsterGateData gateData, bool isOrigin) {
		this.x = tableData.x;
		this.y = tableData.y;
		this.tileType = TILE_TYPE.MONSTER_GATE;
		this.size = tableData.size;
		this.gateType = tableData.type;
		// The spawned monster is gateType cast to MONSTER_TYPE, so gate and monster enum values
		// must line up.
		this.spwanMonster = (MONSTER_TYPE)gateType;
		this.imageName = gateData.imageName;

		// Each gate starts with a random countdown between 5 and 10 seconds, which staggers gates
		// built at the same time.
		this.remainSpwanTime = Random.Range (5f, 10f);

		this.isOrigin = isOrigin;
	}
}

public class GameMeteorData : BaseTileData {
	public OBJECT_TYPE objectType;
	public GameMeteorItem meteorItem;

	// 원표시 유무
	public bool isOrigin;
	
	public GameMeteorData(TableMapObjectData tableData, bool isOrigin) {
		this.x = tableData.x;
		this.y = tableData.y;
		this.tileType = TILE_TYPE.METEOR;
		this.objectType = tableData.type;

		this.isOrigin = isOrigin;
	}
}

public class GameBlackholeData : BaseTileData {
	
	public GameBlackholeItem blockHoleItem;

	public bool isOrigin;
	public int size;
    /// <summary>
    /// Starts empty. The constructor does not link any outputs.
    /// </summary>
    public List<GameBlackholeData> listOutput = new List<GameBlackholeData>();

	public GameBlackholeData(TableMapObjectData tableData, bool isOrigin) {
		this.x = tableData.x;
		this.y = tableData.y;
		this.tileType = TILE_TYPE.BLACKHOLE;

		this.size = tableData.size;

		this.isOrigin = isOrigin;
	}
}

public class GameBlockData : BaseBlockData {

	public GameBlockData(TableMapBlockData tableData, BlockData blockData) {
		this.x = tableData.x;
		this.y = tableData.y;
		// New blocks start as BLOCK_STOP tiles with currentHP equal to maxHP.
		this.tileType = TILE_TYPE.BLOCK_STOP;

		// These are the same list instances held by the BlockData, so a change made through one
		// block affects every block of that type.
		this.listImage = blockData.listImage;
		this.listExplosion = blockData.listExplosion;

		this.maxHP = blockData.hp;
		this.currentHP = blockData.hp;

		this.coinDrop_1 = blockData.coinDrop_1;
		this.coinDrop_5 = blockData.coinDrop_5;
		this.coinDrop_10 = blockData.coinDrop_10;
		this.itemDrop = blockData.itemDrop;

		this.point = blockData.point;

		this.blockType = blockData.type;
		this.isMissionBlock = blockData.isMissionBlock;
	}
}

public class GameCoinData : BaseTileData {
	public int index;
	public int coin;
	public COIN_TYPE type;

	public GameCoinItem coinItem;

	public GameCoinData(TableMapCoinData tableData) {
		this.x = tableData.x;
		this.y = tableData.y;
		this.tileType = TILE_TYPE.COIN;

		this.type = tableData.type;
		// ONE gives 1, FIVE gives 5, and any other COIN_TYPE gives 10.
		this.coin = (this.type == COIN_TYPE.ONE) ? 1 : (this.type == COIN_TYPE.FIVE) ? 5 : 10;
	}
}

public class GameBarData {
	public int index;

	public GameBarItem barItem;
	public List<ApplyItemData> listApplyItem = new List<ApplyItemData>();

	public UnityAction<ApplyItemData> actionAddItem;
	public UnityAction<ApplyItemData> actionRemoveItem;
	public UnityAction actionShotGun;
}

public class GameBallData {
	public GameBallItem ballItem;

	public Vector2 direction;
	public float speed;
}

public class GameMonsterData {

	public MONSTER_TYPE type;

	public GameMonsterItem monsterItem;

	public float moveSpeed;
	public int hp;
	public int maxHP;
	public int point;
	public string imageName;

	public GameMonsterData(MonsterData monsterData) {
		this.type = monsterData.type;
		this.moveSpeed = monsterData.moveSpeed;
		this.imageName = monsterData.imageName;
		this.hp = monsterData.hp;
		// hp and maxHP both start from the definition's hp. maxHP keeps the starting value for
		// comparison.
		this.maxHP = monsterData.hp;
		this.point = monsterData.point;
	}
}

public class GameBossData {
	public BOSS_TYPE type;
	public GameBossItem bossItem;

	public float moveSpeed;
	public int hp;
	public int maxHp;
	public int point;

	public int x;
	public int y;

	/// <summary>
	/// The constructor does not set this, so it starts at 0.
	/// </summary>
	public float spwanMonsterTime;

	public GameBossData(BossData bossData, TableMapBossData mapData) {
		this.type = bossData.type;
		this.moveSpeed = bossData.moveSpeed;
		this.hp = bossData.hp;
		// Like the monster record, hp and maxHp both start from the definition. Position comes
		// from the map row, not the definition.
		this.maxHp = bossData.hp;
		this.point = bossData.point;

		this.x = mapData.x;
		this.y = mapData.y;
	}
}

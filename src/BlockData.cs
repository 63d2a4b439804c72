/*
 * Turns one block type into a single object by merging a block info row, an image row and an
 * explosion effect row. Image names are filtered so that only usable names are kept. Explosion
 * types are copied exactly as given, five per block.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockData {

	public int index;								// 블록 인덱스
	public BLOCK_TYPE type;							// 블록 타입
	public int hp;									// 최초 HP
	public List<string> listImage = new List<string>(); // 이미지 리스트
	public List<BLOCK_EXPLOSION_TYPE> listExplosion = new List<BLOCK_EXPLOSION_TYPE>(); // 이펙트 리스트

	// 드롭 아이템
	public int coinDrop_1; 							// 코인 드롭 1
	public int coinDrop_5;							// 코인 드롭 5
	public int coinDrop_10;							// 코인 드롭 10
	public int itemDrop; 							// 아이템 드롭

	public int mineralDrop; 						// 광물 드롭

	public int point; 								// 블록 점수
	public bool isMissionBlock;						// 미션 카운트 계산 되는지 여부

	public BlockData(TableBlockInfoData infoData, TableBlockImageData imageData, TableBlockExplosionEffectData effectData) {
		index = infoData.index;
		// The type is the info row's index cast to BLOCK_TYPE, so index 3 becomes the enum member
		// whose value is 3. DataManager.Block.GetBlockDataByType finds blocks by that value.
		type = (BLOCK_TYPE)infoData.index;
		hp = infoData.hp;

		coinDrop_1 = infoData.coin_drop1;
		coinDrop_5 = infoData.coin_drop5;
		coinDrop_10 = infoData.coin_drop10;
		itemDrop = infoData.item_drop;

		mineralDrop = infoData.mineral_drop;

		point = infoData.point;
		isMissionBlock = infoData.mission_count;

		// Image slots are added in the order origin, next1, next2, next3, next4, and empty slots
		// are dropped. For example, a row with only origin and next1 set gives a list of two
		// names.
		listImage.Clear();
		AddImageString (imageData.origin);
		AddImageString (imageData.next1);
		AddImageString (imageData.next2);
		AddImageString (imageData.next3);
		AddImageString (imageData.next4);

		// All five effect slots are added without filtering, so this list always ends with five
		// entries even when there are fewer images.
		listExplosion.Clear ();
		listExplosion.Add (effectData.next1);
		listExplosion.Add (effectData.next2);
		listExplosion.Add (effectData.next3);
		listExplosion.Add (effectData.next4);
		listExplosion.Add (effectData.next5);
	}

	/// <summary>
	/// Skips null, empty and the literal "none", so listImage.Count counts only real image names.
	/// </summary>
	void AddImageString(string strImage) {
		if (string.IsNullOrEmpty (strImage) || strImage == "none") {
			return;
		}

		listImage.Add (strImage);
	}
}

/*
 * Builds one equipment entry from its table row, its image row, its save record and the matching
 * drop-item definition.
 */
using UnityEngine;

public class EquipmentData {

	public int index;
	public int itemIndex;
	public ITEM_TYPE itemType;
	public string itemName;

	public string iconName;
	public int price;
	public int openChapter;
	public int openLevel;

	public SaveEquipmentData saveData;
	public GameDropItemData dropItemData;

	public string translate;

	/// <summary>
	/// The constructor does not set isOpen or isApply, so both start as false.
	/// </summary>
	public bool isOpen; // 해금 여부
	public bool isApply; // 장착 여부

	public EquipmentData(TableEquipmentData tableEquipData, TableEquipmentImageData imageData, SaveEquipmentData saveEquipData, GameDropItemData itemData) {
		this.index = tableEquipData.index;
		this.itemIndex = tableEquipData.item_index;
		// itemType is item_index cast to ITEM_TYPE, so the table's item index must equal the enum
		// value. The display name comes from the drop-item data, not from the equipment row.
		this.itemType = (ITEM_TYPE)tableEquipData.item_index;
		this.itemName = itemData.name;
		this.iconName = imageData.image;
		this.price = tableEquipData.price_coin;
		// display_chapter and display_stage become the chapter and level at which the item opens.
		this.openChapter = tableEquipData.display_chapter;
		this.openLevel = tableEquipData.display_stage;
		this.dropItemData = itemData;
		this.translate = tableEquipData.translate;

		this.saveData = saveEquipData;
	}
}

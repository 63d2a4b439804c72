/*
 * Chooses the minimap sprite by damage taken, so maxHP 3 and hp 1 use listImage[2].
 */
using UnityEngine;

public class UIPvpMiniMapBlock : MonoBehaviour
{
	public SpriteRenderer m_spriteBlock;

	public void SetBlock(MinimapBlockData blockData)
	{
		m_spriteBlock.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Block, blockData.listImage[blockData.maxHP - blockData.hp]);
	}
}

/*
 * Shows one block's brick and shadow sprites and plays its light and big-ball animations. It also
 * keeps the block's collider trigger state in step with power-ball mode. While enabled it listens
 * for power-ball changes and re-runs SetTrigger on each one. SetData must run first, because every
 * other method reads the stored block data.
 */
using UnityEngine;

public class BaseGameBlockItem : MonoBehaviour
{
	//블럭, 그림자블럭, 콜리더
	public SpriteRenderer m_spriteBrick;
	public SpriteRenderer m_spriteShadowBlock;
	public BoxCollider2D m_collider2D;
	public Transform m_transRootItem;
	public GameBlockLightAnimation m_animLight;
	public Animator m_animBlock;

	protected BaseBlockData m_blockData;

	protected virtual void OnEnable()
	{
		// The Animator stays off until a big-ball effect turns it on.
		m_animBlock.enabled = false;
		Singleton<DataManager>.Instance.ingameItem.eventChangePowerBall.AddListener(SetTrigger);
	}

	protected virtual void OnDisable()
	{
		m_animBlock.enabled = false;
		// Puts the inner root back at the origin, so a reused object starts without any leftover
		// offset.
		m_transRootItem.localPosition = Vector3.zero;
		Singleton<DataManager>.Instance.ingameItem.eventChangePowerBall.RemoveListener(SetTrigger);
	}

	/// <summary>
	/// 블럭 데이터를 세팅함
	/// </summary>
	/// <param name="blockData"></param>
	public virtual void SetData(BaseBlockData blockData)
	{
		m_blockData = blockData;
		// Back-reference that lets code holding only the data reach this item.
		m_blockData.blockItem = this;

		SetSprite ();
		SetTrigger ();
	}

	/// <summary>
	/// 블럭에 표시될 스프라이트를 세팅함
	/// </summary>
	protected virtual void SetSprite()
	{
		// The image index grows with damage taken. With maxHP 3, full health uses entry 0, and
		// after one point of damage (currentHP 2) it uses entry 1.
		m_spriteBrick.sprite = SpriteManager.GetSprite (SpriteManager.SPRITE_TYPE.Block, m_blockData.listImage [m_blockData.maxHP - m_blockData.currentHP]);
		// Coin and bomb blocks get a different shadow sprite from ordinary blocks.
		m_spriteShadowBlock.sprite = SpriteManager.GetSprite (SpriteManager.SPRITE_TYPE.Block, m_blockData.blockType == BLOCK_TYPE.COIN_BLOCK || m_blockData.blockType == BLOCK_TYPE.BOOM ? "32_CoinBoom_shadow" : "31_block_shadow");
	}

	/// <summary>
	/// 블럭의 트리거 상태를 세팅함
	/// </summary>
	protected virtual void SetTrigger()
	{
		//파워볼 상태에서 체력이 3미만일 경우 트리거
		m_collider2D.isTrigger = Singleton<DataManager>.Instance.ingameItem.isPowerBall && m_blockData.currentHP < 3;
	}

	/// <summary>
	/// 빅볼 이펙트를 실행함
	/// </summary>
	public virtual void PlayBigballEffect()
	{
		// OnCompleteBlockCollsionAnimation turns the Animator off again afterwards.
		m_animBlock.enabled = true;
		m_animBlock.Play ("BigballCollision", -1, 0f);
	}

	//부딪힘
	public virtual void CollisionBlock()
	{
		// The trigger is refreshed first with the already reduced HP. Under power ball, a block
		// that drops below 3 HP then becomes a trigger.
		SetTrigger ();
		SetSprite ();
		ShowLight ();
	}

	//불빛
	public virtual void ShowLight()
	{
		m_animLight.ShowAnimation ();
	}

	/// <summary>
	/// 블럭과 볼이 부딪혔을 때 사운드를 실행시킴
	/// </summary>
	protected virtual void PlaySound()
	{
		// HP outside 1–5, including 0, plays no sound.
		switch (m_blockData.currentHP) {
		case 1: SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_1); break;
		case 2: SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_2); break;
		case 3: SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_3); break;
		case 4: SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_4); break;
		case 5: SoundManager.Instance.PlayEffectSound (SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_5); break;
		}
	}

	/// <summary>
	/// 빅볼 애니메이션이 끝났을 때 콜백
	/// </summary>
	protected virtual void OnCompleteBlockCollsionAnimation()
	{
		m_animBlock.enabled = false;
	}
}

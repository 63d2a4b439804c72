/*
 * Sends both solid and trigger contacts into one handler, because the collider may be a trigger in
 * power-ball mode. The handler checks the other object's layer. It plays the hit sound and then
 * passes the block data and collision type to the game manager.
 */
using UnityEngine;

public class GameBlockItem : BaseGameBlockItem
{
	private void OnCollisionEnter2D(Collision2D o)
	{
		CollisionItem (o.collider);
	}

	private void OnTriggerEnter2D(Collider2D o)
	{
		CollisionItem (o);
	}

	/// <summary>
	/// 블럭이 부딪혔을 때 호출
	/// </summary>
	/// <param name="o">O.</param>
	private void CollisionItem(Collider2D o)
	{
		// Contacts on any layer other than ball, lightning or bullet are ignored.
		if (o.gameObject.layer == LayerMask.NameToLayer("ball")) {
			// The sound comes before the damage call, so it matches the HP the block had before
			// the hit.
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameBlockData, COLLISION_TYPE.BALL);
		} else if (o.gameObject.layer == LayerMask.NameToLayer("lightning")) {
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameBlockData, COLLISION_TYPE.LIGHTNING);
		} else if (o.gameObject.layer == LayerMask.NameToLayer("bullet")) {
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameBlockData, COLLISION_TYPE.BULLET);
		}
	}
}

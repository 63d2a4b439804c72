/*
 * On a ball-layer hit, shows a RED2 explosion at the contact point and can spawn a drop item at
 * the ball's position.
 */
using UnityEngine;

public class WallTop : MonoBehaviour 
{
	void OnCollisionEnter2D(Collision2D o)
	{
		if(o.gameObject.layer== LayerMask.NameToLayer("ball"))
		{
			if(o.contacts.Length > 0)
				ShowCollisionEffect(o.contacts[0].point);

			// Drops are possible only once three or fewer blocks remain. Range(0, 100) returns 0
			// to 99, so the values 0 to 14 give the 15% chance.
			if(Singleton<DataManager>.Instance.ingame.listBlockData.Count <= 3)
			{
				int random = Random.Range(0, 100);
				if(random < 15) // 15%
				{
					MonoSingleton<BrickGameManager>.Instance.GetGameManager().CreateDropItem(o.transform.position);
				}
			}
		}
	}

	void ShowCollisionEffect(Vector3 position)
	{
		MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, position);
	}
}

/*
 * Shows a RED2 explosion effect at the first contact point whenever an object on the "ball" layer
 * hits this wall.
 */
using UnityEngine;

public class WallOther : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D o)
	{
		if(o.gameObject.layer == LayerMask.NameToLayer("ball"))
		{
			if(o.contacts.Length > 0)
				ShowCollisionEffect(o.contacts[0].point);
		}
	}

	void ShowCollisionEffect(Vector3 position)
	{
		MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, position);
	}

}

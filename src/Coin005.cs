/*
 * Returns this coin to the Coin005 pool, then runs the base step.
 */
using UnityEngine;

public class Coin005 : CoinBase
{
	public override void PushItem()
	{
		PoolingManager.Instance.PushItem<Coin005>( this );

		base.PushItem();
	}
}

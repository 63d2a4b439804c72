/*
 * Returns this coin to the Coin001 pool, then runs the base step.
 */
using UnityEngine;

public class Coin001 : CoinBase
{
	public override void PushItem()
	{
		PoolingManager.Instance.PushItem<Coin001>( this );

		base.PushItem();
	}
}

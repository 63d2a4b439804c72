/*
 * Returns this coin to the Coin010 pool, then runs the base step.
 */
using UnityEngine;

public class Coin010 : CoinBase
{
	public override void PushItem()
	{
		PoolingManager.Instance.PushItem<Coin010>( this );

		base.PushItem();
	}
}

/*
 * Returns this shadow coin to its own pool, then runs the base step.
 */
using UnityEngine;

public class CoinShadow : CoinBase
{
	public override void PushItem()
	{
		PoolingManager.Instance.PushItem<CoinShadow>( this );

		base.PushItem();
	}
}

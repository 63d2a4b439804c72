/*
 * Base for coins; its PushItem does nothing, and subclasses override it to reach a pool.
 */
using UnityEngine;

public class CoinBase : MonoBehaviour
{
	public virtual void PushItem()
	{
		
	}
}

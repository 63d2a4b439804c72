/*
 * Boss type that adds nothing and keeps BossBase's transparency behaviour.
 */
using UnityEngine;

public class Boss001 : BossBase
{
	
}

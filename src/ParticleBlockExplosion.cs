/*
 * Plays a colored particle burst for a block. ShowEffect applies a color-over-lifetime gradient to
 * each particle system, using data that DataManager looks up by explosion type. It then registers
 * with the ingame controller and schedules EndEffect one second later, which unregisters the item
 * and calls the end action. A public type field also lets the colors be applied again while the
 * game is running.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 파티클 시스템으로 만든 블록 폭발 이펙트
/// </summary>
public class ParticleBlockExplosion : MonoBehaviour, IEffect
{
	// 색 변경할 파티클 시스템들
	public ParticleSystem[]	m_arrayParticleSystem;

	// 이펙트 끝났을때 콜백
	private UnityAction<ParticleBlockExplosion>	m_endAction;

	/// <summary>
	/// When this field differs from the last value seen, Update stores it and applies the colors
	/// again, but only for odd type values.
	/// </summary>
	public BLOCK_EXPLOSION_TYPE	test;
	private BLOCK_EXPLOSION_TYPE _test;

	void	Update()
	{
		if(test != _test)
		{
			_test = test;
			if((int)test % 2 == 1)
				SetParicleColorLife(test);
		}
	}

	// 이펙트 실행
	public void	ShowEffect(BLOCK_EXPLOSION_TYPE type)
	{
		SetParicleColorLife(type);

		Singleton<ControlManager>.Instance.ingame.AddEffect(this);

		// Invoke finds EndEffect by its name, so the string and the method name must stay in step.
		// The effect ends after one second whatever the particle durations are.
		Invoke("EndEffect", 1f);
	}

	// 파티클 색 변경
	private void	SetParicleColorLife(BLOCK_EXPLOSION_TYPE type)
	{
		BlockParticleData blockParticleData = GetParticleData(type);

		for(int i = 0, cnt = m_arrayParticleSystem.Length; i < cnt ; i++)
		{
			ParticleSystem.ColorOverLifetimeModule color = m_arrayParticleSystem[i].colorOverLifetime;
			color.enabled = true;
			// The gradients are indexed by the particle system's position, so the data needs at
			// least as many gradients as m_arrayParticleSystem has systems.
			color.color = blockParticleData.gradients[i];
		}
	}

	////////////// HELPER
	private BlockParticleData	GetParticleData(BLOCK_EXPLOSION_TYPE type)
	{
		// Types named with 1 read BLOCK data and types named with 2 read BLOCK_MISS data, each in
		// the matching color. Any other value falls back to BLOCK_MISS blue.
		switch(type)
		{
		case BLOCK_EXPLOSION_TYPE.BLUE1: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK, BLOCK_PARTICLE_COLOR_TYPE.BLUE  );
		case BLOCK_EXPLOSION_TYPE.BLUE2: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK_MISS  , BLOCK_PARTICLE_COLOR_TYPE.BLUE  );
		case BLOCK_EXPLOSION_TYPE.GREEN1: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK, BLOCK_PARTICLE_COLOR_TYPE.GREEN  );
		case BLOCK_EXPLOSION_TYPE.GREEN2: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK_MISS  , BLOCK_PARTICLE_COLOR_TYPE.GREEN  );
		case BLOCK_EXPLOSION_TYPE.RED1: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK, BLOCK_PARTICLE_COLOR_TYPE.RED  );
		case BLOCK_EXPLOSION_TYPE.RED2: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK_MISS  , BLOCK_PARTICLE_COLOR_TYPE.RED  );
		case BLOCK_EXPLOSION_TYPE.YELLOW1: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK, BLOCK_PARTICLE_COLOR_TYPE.YELLOW  );
		case BLOCK_EXPLOSION_TYPE.YELLOW2: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK_MISS  , BLOCK_PARTICLE_COLOR_TYPE.YELLOW  );
		default: return Singleton<DataManager>.Instance.effect.GetBlockParticleData(BLOCK_PARTICLE_TYPE.BLOCK_MISS  , BLOCK_PARTICLE_COLOR_TYPE.BLUE  );
		}
	}

	// 이펙트 끝났을떄 콜백 세팅
	public void	SetEndAction(UnityAction<ParticleBlockExplosion> endAction)
	{
		m_endAction = endAction;
	}

	// 이펙트 끝났을떄 실행되는 함수
	private void	EndEffect()
	{
		// Unregisters before the end action runs, because that action pushes this item back to the
		// pool.
		Singleton<ControlManager>.Instance.ingame.RemoveEffect(this);

		if(m_endAction != null)
			m_endAction(this);

	}
}

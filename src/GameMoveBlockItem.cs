/*
 * Moves a block back and forth along one axis between the bounds in its move data. Hits from a
 * ball, lightning or bullet are sent on to the game manager, as for still blocks. The direction
 * lives in the shared data object, so the code reverses it by writing to that data. It reverses at
 * each bound, or on touching another moving block ahead of it. SetData has to run before the first
 * physics step, because FixedUpdate reads m_moveData.
 */
using UnityEngine;

public class GameMoveBlockItem : BaseGameBlockItem
{
	private IMoveData m_moveData;

	/// <summary>
	/// 움직이는 블럭 데이터 세팅
	/// </summary>
	/// <param name="blockData">Block data.</param>
	public override void SetData (BaseBlockData blockData)
	{
		// Data that is not GameMoveBlockData leaves this null.
		m_moveData = blockData as GameMoveBlockData;
		// The base call stores the same object in m_blockData. So m_moveData and m_blockData hold
		// one shared instance.
		base.SetData (blockData);
	}

	private void FixedUpdate()
	{
		// A direction of NONE keeps the block still.
		if (m_moveData.currentDirection == DIRECTION.NONE) {
			return;
		}

		MoveBlock ();
	}

	/// <summary>
	/// 방향에 따라 움직이는 좌표를 바꿔줌
	/// </summary>
	/// <returns>The move position.</returns>
	private Vector2 GetMovePosition()
	{		
		// This reads the same direction as m_moveData.currentDirection, through the shared
		// instance.
		switch (((GameMoveBlockData)m_blockData).currentDirection) {
		case DIRECTION.RIGHT: return new Vector2 (1f, 0f);
		case DIRECTION.LEFT: return new Vector2 (-1f, 0f);
		case DIRECTION.UP: return new Vector2 (0f, 1f);
		case DIRECTION.DOWN: return new Vector2 (0f, -1f);
		default: return Vector2.zero;
		}
	}

	/// <summary>
	/// 블럭을 이동시킴
	/// </summary>
	private void MoveBlock()
	{
		// The step is speed times the physics timestep. For example, speed 2 with fixedDeltaTime
		// 0.02 moves 0.04 units per step.
		Vector2 position = (Vector2)transform.localPosition + GetMovePosition () * m_moveData.moveSpeed * Time.fixedDeltaTime;

		// Any axis other than horizontal is treated as vertical.
		if (m_moveData.axis == AXIS_TYPE.HORIZONTAL) {
			if (m_moveData.currentDirection == DIRECTION.RIGHT) {
				// An overshoot is clamped and the direction flips. With max.x 3, a block at 2.98
				// moving right at 0.04 per step reaches 3.02, gets clamped to 3, and turns left.
				if (position.x >= m_moveData.maxMovePosition.x) {
					position.x = m_moveData.maxMovePosition.x;
					m_moveData.currentDirection = DIRECTION.LEFT;
				}
			} else if (m_moveData.currentDirection == DIRECTION.LEFT) {
				if (position.x <= m_moveData.minMovePosition.x) {
					position.x = m_moveData.minMovePosition.x;
					m_moveData.currentDirection = DIRECTION.RIGHT;
				}
			}
		} else {
			if (m_moveData.currentDirection == DIRECTION.UP) {
				if (position.y >= m_moveData.maxMovePosition.y) {
					position.y = m_moveData.maxMovePosition.y;
					m_moveData.currentDirection = DIRECTION.DOWN;
				}
			} else if (m_moveData.currentDirection == DIRECTION.DOWN) {
				if (position.y <= m_moveData.minMovePosition.y) {
					position.y = m_moveData.minMovePosition.y;
					m_moveData.currentDirection = DIRECTION.UP;
				}
			}
		}

		// The bounds are compared with local position, so they are in the parent's space.
		transform.localPosition = position;
	}

	#region 충돌

	void OnTriggerEnter2D(Collider2D o)
	{
		CollisionItem (o);
	}

	void OnCollisionEnter2D(Collision2D o)
	{
		CollisionItem (o.collider);
	}

	/// <summary>
	/// 충돌 처리
	/// </summary>
	/// <param name="o">O.</param>
	private void CollisionItem(Collider2D o)
	{
		//볼이나 번개, 총알에 맞았을 경우
		if (o.gameObject.layer == LayerMask.NameToLayer("ball")) {
			// The sound comes before the damage call, so it uses the HP the block had before the
			// hit.
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameMoveBlockData, COLLISION_TYPE.BALL);
		} else if (o.gameObject.layer == LayerMask.NameToLayer("lightning")) {
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameMoveBlockData, COLLISION_TYPE.LIGHTNING);
		} else if (o.gameObject.layer == LayerMask.NameToLayer("bullet")) {
			PlaySound ();
			MonoSingleton<BrickGameManager>.Instance.GetGameManager ().CollisionBlock (m_blockData as GameMoveBlockData, COLLISION_TYPE.BULLET);
		} else if (o.gameObject.layer == LayerMask.NameToLayer("moveBlock")) {
			//움직이는 블럭끼리 충돌했을 경우
			//움직이는 방향의 반대방향으로 변경
			if (m_moveData.axis == AXIS_TYPE.HORIZONTAL) {
				if (m_moveData.currentDirection == DIRECTION.RIGHT) {
					// Moving right from x 1 into a block at x 2 turns this block left.
					if (transform.localPosition.x <= o.transform.localPosition.x) {
						m_moveData.currentDirection = DIRECTION.LEFT;
					}
				} else if (m_moveData.currentDirection == DIRECTION.LEFT) {
					if (transform.localPosition.x >= o.transform.localPosition.x) {
						m_moveData.currentDirection = DIRECTION.RIGHT;
					}
				}
			} else {
				// The vertical case uses the same rule on y.
				if (m_moveData.currentDirection == DIRECTION.UP) {
					if (transform.localPosition.y <= o.transform.localPosition.y) {
						m_moveData.currentDirection = DIRECTION.DOWN;
					}
				} else if (m_moveData.currentDirection == DIRECTION.DOWN) {
					if (transform.localPosition.y >= o.transform.localPosition.y) {
						m_moveData.currentDirection = DIRECTION.UP;
					}
				}
			}
		}
	}
	#endregion
}

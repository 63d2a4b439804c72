/*
 * Runs one ball's motion and its reactions to contacts. m_ballData holds the direction and base
 * speed. SetBallVelocity is the single place that turns them into rigidbody velocity and records
 * m_vecPrevDir. Walls, the bar and the dead line are met as triggers and handled right away in
 * OnTriggerEnter2D. Block contacts are queued by OnCollisionEnter2D and settled once per physics
 * step in FixedUpdate, so two bricks hit together give one bounce. Item events from DataManager
 * change size, speed factor, power look, and fire lightning while the ball is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBallItem : MonoBehaviour {
    public SpriteRenderer m_spriteBall;
    public SpriteRenderer m_spriteShadow;
    public CircleCollider2D m_circleCollider2D;
    public Rigidbody2D rigi2d;
    public CircleCollider2D circleCollider2D;
    public TrailRenderer m_trailRenderer;
    public Transform m_objPowerBall;
    private GameBallData m_ballData;
    private BallDirectionLine m_directionLine;
    /// <summary>
    /// Set by OnCollisionEnter2D and cleared by the next FixedUpdate; the list keeps only "block"
    /// and "object" contacts from that step.
    /// </summary>
    private bool m_isCollision = false;
    private List<Collision2D> m_listCollision = new List<Collision2D>();
    /// <summary>
    /// The direction applied before the latest contact, used to mirror a bounce off two bricks at
    /// once.
    /// </summary>
    private Vector2 m_vecPrevDir = new Vector2();
    /// <summary>
    /// Height a ball is held at on the bar by the magnet, and the lowest height it is moved back to
    /// after a bar bounce.
    /// </summary>
    private readonly float ballMinPosiY = -3.775f;
    /// <summary>
    /// Scales the bar hit factor. A ball at the bar's right edge gives 0.5 * 3 = 1.5, so it leaves
    /// along (1.5, 1) normalized, about (0.83, 0.55).
    /// </summary>
    private readonly float reflexPower = 3f;

    private Coroutine m_coroutineChangeSize;

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so a pooled ball that is inactive ignores
    /// item events.
    /// </summary>
    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBallSpeed.AddListener(SetBallVelocity);
        Singleton<DataManager>.Instance.ingameItem.eventChangeBigBall.AddListener(SetBallSize);
        Singleton<DataManager>.Instance.ingameItem.eventChangePowerBall.AddListener(SetPowerBall);
        Singleton<DataManager>.Instance.ingameItem.eventShotLightning.AddListener(ShotLightning);
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBallSpeed.RemoveListener(SetBallVelocity);
        Singleton<DataManager>.Instance.ingameItem.eventChangeBigBall.RemoveListener(SetBallSize);
        Singleton<DataManager>.Instance.ingameItem.eventChangePowerBall.RemoveListener(SetPowerBall);
        Singleton<DataManager>.Instance.ingameItem.eventShotLightning.RemoveListener(ShotLightning);

        // Drops queued contacts so a reused ball does not start with a stale bounce.
        m_isCollision = false;
        m_listCollision.Clear();
    }

    /// <summary>
    /// The ball is left unsimulated and at rest until one of the Shot methods enables physics.
    /// </summary>
    public void Init() {
        rigi2d.simulated = false;
        rigi2d.velocity = Vector2.zero;
        SetRigidbodyType(RigidbodyType2D.Kinematic);
        SetBallSize();
        SetPowerBall();

        m_trailRenderer.gameObject.SetActive(false);
    }

    public void Release() {
        rigi2d.velocity = Vector2.zero;
        SetRigidbodyType(RigidbodyType2D.Kinematic);
        RemoveDirectionLine();

        m_trailRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Links the data back to this item so code holding only the data can reach the ball.
    /// </summary>
    public void SetData(GameBallData ballData) {
        m_ballData = ballData;
        m_ballData.ballItem = this;

        SetBallSize();
        SetPowerBall();

        m_trailRenderer.gameObject.SetActive(false);
    }

    public void ShotStartBall(Vector2 direction) {
        RemoveDirectionLine();
        m_trailRenderer.gameObject.SetActive(true);
        ShotBall(direction);
    }

    /// <summary>
    /// Unlike ShotStartBall and ShotMagnetBall, this leaves any direction line in place.
    /// </summary>
    public void ShotItemAddBall(Vector2 direction) {
        m_trailRenderer.gameObject.SetActive(true);
        ShotBall(direction);
    }

    public void ShotMagnetBall(Vector2 direction) {
        m_trailRenderer.gameObject.SetActive(true);
        RemoveDirectionLine();
        ShotBall(direction);
    }

    /// <summary>
    /// Only the unit direction is stored; the speed comes from m_ballData.speed and the item speed
    /// factor in SetBallVelocity.
    /// </summary>
    private void ShotBall(Vector2 direction) {
        rigi2d.simulated = true;
        SetRigidbodyType(RigidbodyType2D.Dynamic);

        m_ballData.direction = direction.normalized;
        SetBallVelocity();
    }

    public void SetMagnetBall(Vector2 direction, bool isShowDirectionLine) {
        m_trailRenderer.gameObject.SetActive(false);

        // A zero direction makes SetBallVelocity set the velocity to zero, so the caught ball
        // stays put.
        m_ballData.direction = Vector2.zero;
        SetBallVelocity();

        if (isShowDirectionLine) {
            ShowDirectionLine();
            SetDirectionLineAngle(direction);
        }
    }

    /// <summary>
    /// Reuses a line that already exists; otherwise pops one from the pool. It always starts aiming
    /// straight up.
    /// </summary>
    public void ShowDirectionLine() {
        if (m_directionLine == null) {
            m_directionLine = MonoSingleton<PoolingManager>.Instance.PopItem<BallDirectionLine>();
        }
        m_directionLine.transform.SetParent(transform);
        m_directionLine.transform.localPosition = new Vector3(0, 0, 1f);
        m_directionLine.transform.localScale = Vector3.one;
        SetDirectionLineAngle(new Vector2(0f, 1f));
    }

    private void RemoveDirectionLine() {
        if (m_directionLine != null) {
            MonoSingleton<PoolingManager>.Instance.PushItem(m_directionLine);
        }
        m_directionLine = null;
    }

    /// <summary>
    /// Uses m_directionLine directly, so ShowDirectionLine must have run first.
    /// </summary>
    public void SetDirectionLineAngle(Vector2 direction) {
        m_directionLine.SetDirectionPosition(direction);
    }

    private void SetRigidbodyType(RigidbodyType2D type) {
        rigi2d.bodyType = type;
    }

    /// <summary>
    /// Wall hits add one speed step up to the cap and flip the axis named by the wall's tag. Bar
    /// hits either hand the ball to the magnet or bounce it at an angle set by where it struck the
    /// bar. Other trigger layers except "coinBlock" add speed and only nudge the current velocity
    /// through GetBallDirection.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D o) {
        if (o.gameObject.layer == LayerMask.NameToLayer("deadline")) {
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().CrashEndLine(m_ballData);
        } else if (o.gameObject.layer == LayerMask.NameToLayer("wall")) {
            if (Singleton<DataManager>.Instance.ingameItem.isBigBall) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BIG_BALL);
            } else {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_5);
            }
            m_ballData.speed += BaseData.ballSpeedAdd;
            if (m_ballData.speed > BaseData.ballSpeedMax) {
                m_ballData.speed = BaseData.ballSpeedMax;
            }

            m_ballData.direction = GetBallDirection(OnTriggerWall(rigi2d.velocity, o.tag));

            SetBallVelocity();
        } else if (o.gameObject.layer == LayerMask.NameToLayer("bar")) {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_4);
            MonoSingleton<GameEffectManager>.Instance.ShowExplosionBlockEffect(BLOCK_EXPLOSION_TYPE.RED2, transform.position);

            // The magnet catch is skipped in auto mode, so the auto bar always bounces the ball
            // back.
            if (Singleton<DataManager>.Instance.ingameItem.isMagnet && !Singleton<DataManager>.Instance.ingameItem.isAuto) {
                rigi2d.simulated = false;
                SetRigidbodyType(RigidbodyType2D.Kinematic);
                transform.position = new Vector3(transform.position.x, ballMinPosiY, 0f);

                Vector2 direction = GetReflexDirection(transform.position, o.transform.position, o.bounds.size.x);
                MonoSingleton<BrickGameManager>.Instance.GetGameManager().MagnetBall(this, direction, false);
                m_ballData.direction = Vector2.zero;
            } else {
                if (transform.position.y < ballMinPosiY) {
                    rigi2d.MovePosition(new Vector2(transform.position.x, ballMinPosiY));
                }

                Vector2 direction = GetReflexDirection(transform.position, o.transform.position, o.bounds.size.x);
                m_ballData.direction = direction;
            }

            SetBallVelocity();
        } else {
            if (o.gameObject.layer == LayerMask.NameToLayer("coinBlock")) {
                return;
            }
            if (Singleton<DataManager>.Instance.ingameItem.isBigBall) {
                SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BIG_BALL);
            }
            m_ballData.speed += BaseData.ballSpeedAdd;
            if (m_ballData.speed > BaseData.ballSpeedMax) {
                m_ballData.speed = BaseData.ballSpeedMax;
            }

            m_ballData.direction = GetBallDirection(rigi2d.velocity);

            SetBallVelocity();
        }
    }

    /// <summary>
    /// Tags other than the three listed return the velocity unchanged.
    /// </summary>
    private Vector2 OnTriggerWall(Vector2 dir, string wallTag) {
        switch (wallTag) {
            case "wallLeft":
            case "wallRight":
                dir.x *= -1f;
                break;

            case "wallTop":
                dir.y *= -1f;
                break;
        }
        return dir;
    }

    /// <summary>
    /// Every contact outside the dead line sets the flag, but only "block" and "object" contacts
    /// are queued for GetMultiCollisionDirection.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D o) {
        if (o.gameObject.layer == LayerMask.NameToLayer("deadline")) {
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().CrashEndLine(m_ballData);
        } else {
            if (o.gameObject.layer == LayerMask.NameToLayer("wall")) {
                if (Singleton<DataManager>.Instance.ingameItem.isBigBall) {
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BIG_BALL);
                } else {
                    SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BRICK_HP_5);
                }
            }

            m_isCollision = true;
            if (o.gameObject.layer == LayerMask.NameToLayer("block") || o.gameObject.layer == LayerMask.NameToLayer("object")) {
                m_listCollision.Add(o);
            }
        }
    }

    /// <summary>
    /// Adds one speed step per physics step no matter how many contacts arrived in it.
    /// </summary>
    private void FixedUpdate() {
        if (m_isCollision) {
            m_isCollision = false;
            m_ballData.speed += BaseData.ballSpeedAdd;
            if (m_ballData.speed > BaseData.ballSpeedMax) {
                m_ballData.speed = BaseData.ballSpeedMax;
            }

            Vector2 dir = GetMultiCollisionDirection();
            dir = GetBallDirection(dir);
            m_ballData.direction = dir;

            SetBallVelocity();
        }
    }

    /// <summary>
    /// Only exactly two queued contacts change the result; with any other count the current
    /// velocity is used. Two bricks at the same local x use the same-column check. Two at the same
    /// local y and no more than about 0.9 apart reflect the previous direction vertically. The
    /// queue is always cleared here.
    /// </summary>
    private Vector2 GetMultiCollisionDirection() {
        Vector2 direction = rigi2d.velocity;
        if (m_listCollision.Count == 2) {
            if (m_listCollision[0].transform.localPosition.x == m_listCollision[1].transform.localPosition.x) {
                direction = GetMultiCollisionDirectionSameHorizontal();
            }
            if (m_listCollision[0].transform.localPosition.y == m_listCollision[1].transform.localPosition.y) {
                if (Mathf.Abs(m_listCollision[0].transform.localPosition.x - m_listCollision[1].transform.localPosition.x) <= 0.90000004f) {
                    direction = new Vector2(m_vecPrevDir.x, m_vecPrevDir.y * -1f).normalized;
                }
            }
            if (direction.x * rigi2d.velocity.x < 0f || direction.y * rigi2d.velocity.y < 0f) {
                Debug.Log(rigi2d.velocity + " / " + direction);
            }
        }
        m_listCollision.Clear();

        return direction;
    }

    /// <summary>
    /// Flips the previous x direction when the two bricks' vertical distance is within the sum of
    /// their gaps plus 0.1. If either gap is -1, the velocity is used unchanged.
    /// </summary>
    private Vector2 GetMultiCollisionDirectionSameHorizontal() {
        Vector2 direction = rigi2d.velocity;
        Collision2D coll1 = m_listCollision[0];
        Collision2D coll2 = m_listCollision[1];
        float coll1Gap = GetBrickGap(coll1, coll1.transform.position.y > coll2.transform.position.y);
        float coll2Gap = GetBrickGap(coll2, coll2.transform.position.y > coll1.transform.position.y);
        if (coll1Gap == -1 || coll2Gap == -1) {
            direction = rigi2d.velocity;
        } else if (Mathf.Abs(coll1.transform.localPosition.y - coll2.transform.localPosition.y) <= coll1Gap + coll2Gap + 0.1f) {
            direction = new Vector2(m_vecPrevDir.x * -1f, m_vecPrevDir.y).normalized;
        }

        return direction;
    }

    /// <summary>
    /// Gives 0.2 for a brick whose height equals BaseData.blockSizeY. A taller brick gives 0.6 if
    /// it is the upper one and 0.2 if not. A six-point polygon or any other collider type returns
    /// -1.
    /// </summary>
    private float GetBrickGap(Collision2D collision2D, bool isUp) {
        if (collision2D.collider is BoxCollider2D) {
            BoxCollider2D boxCollider2D = (BoxCollider2D)collision2D.collider;
            return boxCollider2D.size.y == BaseData.blockSizeY ? 0.2f : isUp ? 0.6f : 0.2f;
        }

        if (collision2D.collider is PolygonCollider2D) {
            PolygonCollider2D polygonCollider2D = (PolygonCollider2D)collision2D.collider;
            if (polygonCollider2D.points.Length == 6) {
                return -1f;
            }

            float height = GetPolygonHeight(polygonCollider2D);
            return height == BaseData.blockSizeY ? 0.2f : isUp ? 0.6f : 0.2f;
        }

        return -1f;
    }

    /// <summary>
    /// Returns the largest vertical distance between the first vertex and any other vertex.
    /// </summary>
    private float GetPolygonHeight(PolygonCollider2D polygonCollider2D) {
        Vector2 origin = polygonCollider2D.points[0];
        float height = 0f;
        foreach (Vector2 point in polygonCollider2D.points) {
            height = Mathf.Max(height, Mathf.Abs(origin.y - point.y));
        }
        return height;
    }

    /// <summary>
    /// Keeps the path from becoming almost flat or almost vertical by growing the smaller
    /// component. Example: for (1, 0.05) the ratio 20 is over 10, so y becomes 0.075. For (1, 0), y
    /// becomes 0.1, pointed toward y = 0. Above a ratio of 100 the small part is set to a tenth of
    /// the large one, keeping its sign. Equal components take the second branch.
    /// </summary>
    private Vector2 GetBallDirection(Vector2 currentDirection) {
        if (Mathf.Abs(currentDirection.x) > Mathf.Abs(currentDirection.y)) {
            if (currentDirection.y == 0) {
                currentDirection.y = Mathf.Abs(currentDirection.x / 10f) * ((transform.position.y > 0f) ? -1f : 1f);
            } else if (Mathf.Abs(currentDirection.x / currentDirection.y) > 100f) {
                currentDirection.y = Mathf.Abs(currentDirection.x / 10f) * ((currentDirection.y > 0f) ? 1f : -1f);
            } else if (Mathf.Abs(currentDirection.x / currentDirection.y) > 10f) {
                currentDirection.y *= 1.5f;
            } else {
                currentDirection.y *= 1.1f;
            }
        } else {
            if (currentDirection.x == 0) {
                currentDirection.x = Mathf.Abs(currentDirection.y / 10f) * ((transform.position.x > 0f) ? -1f : 1f);
            } else if (Mathf.Abs(currentDirection.y / currentDirection.x) > 100f) {
                currentDirection.x = Mathf.Abs(currentDirection.y / 10f) * ((currentDirection.x > 0f) ? 1f : -1f);
            } else if (Mathf.Abs(currentDirection.y / currentDirection.x) > 10f) {
                currentDirection.x *= 1.5f;
            } else {
                currentDirection.x *= 1.1f;
            }
        }

        return currentDirection.normalized;
    }

    /// <summary>
    /// Any speed type other than FAST or NORMAL uses the slow factor.
    /// </summary>
    private float GetBallSpeed() {
        return m_ballData.speed * (Singleton<DataManager>.Instance.ingameItem.ballSpeed == BALL_SPEED_TYPE.FAST ? BaseData.ballItemSpeedUp : (Singleton<DataManager>.Instance.ingameItem.ballSpeed == BALL_SPEED_TYPE.NORMAL ? 1f : BaseData.ballItemSpeedDown));
    }

    private Vector2 GetReflexDirection(Vector2 ballPosi, Vector2 barPosi, float barWidth) {
        float factor = hitFactor(ballPosi, barPosi, barWidth);
        factor *= reflexPower;

        return new Vector2(factor, 1f).normalized;
    }

    //Find out where the ball hit the paddle
    float hitFactor(Vector2 ballPos, Vector2 barPos, float barWidth) {
        return (ballPos.x - barPos.x) / barWidth;
    }

    private void SetBallVelocity() {
        // Stored before the next contact changes m_ballData.direction, so it holds the direction
        // the ball had going into that contact.
        m_vecPrevDir = m_ballData.direction;
        rigi2d.velocity = m_ballData.direction * GetBallSpeed();
    }

    public void ChangeRandomDirection() {
        m_ballData.direction = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
        SetBallVelocity();
    }

    private void SetPowerBall() {
        m_objPowerBall.gameObject.SetActive(Singleton<DataManager>.Instance.ingameItem.isPowerBall);
        m_spriteBall.gameObject.SetActive(!Singleton<DataManager>.Instance.ingameItem.isPowerBall);
        m_spriteShadow.gameObject.SetActive(!Singleton<DataManager>.Instance.ingameItem.isPowerBall);
    }

    /// <summary>
    /// The collider radius changes at once, while the visual change runs as a coroutine. A running
    /// resize is stopped first, so the last request wins.
    /// </summary>
    private void SetBallSize() {
        m_circleCollider2D.radius = 0.175f * (Singleton<DataManager>.Instance.ingameItem.isBigBall ? 2 : 1);
        if (m_coroutineChangeSize != null) {
            StopCoroutine(m_coroutineChangeSize);
        }
        m_coroutineChangeSize = StartCoroutine(ChangeBallSize());
    }

    /// <summary>
    /// Takes about a third of a second, since the timer advances by three times deltaTime. It lerps
    /// from the current trail values and the ball sprite's scale; the sprite scale is also the
    /// start for the shadow and power sprites. The end values are set exactly after the loop.
    /// </summary>
    private IEnumerator ChangeBallSize() {
        Vector3 origin = m_spriteBall.transform.localScale;
        Vector3 target = Vector3.one * (Singleton<DataManager>.Instance.ingameItem.isBigBall ? 2f : 1f);

        float trailSizeOrgin = m_trailRenderer.startWidth;
        float trailSizeTarget = Singleton<DataManager>.Instance.ingameItem.isBigBall ? 0.48f : 0.24f;

        float trailTimeOrgin = m_trailRenderer.time;
        float trailTimeTarget = Singleton<DataManager>.Instance.ingameItem.isBigBall ? 0.7f : 0.4f;

        float scaleTime = 0f;
        while (scaleTime < 1f) {
            scaleTime += Time.deltaTime * 3f;
            m_spriteBall.transform.localScale = Vector3.Lerp(origin, target, scaleTime);
            m_spriteShadow.transform.localScale = Vector3.Lerp(origin, target, scaleTime);
            m_objPowerBall.localScale = Vector3.Lerp(origin, target, scaleTime);
            m_trailRenderer.startWidth = Mathf.Lerp(trailSizeOrgin, trailSizeTarget, scaleTime);
            m_trailRenderer.time = Mathf.Lerp(trailTimeOrgin, trailTimeTarget, scaleTime);
            yield return null;
        }

        m_trailRenderer.time = trailTimeTarget;
        m_trailRenderer.startWidth = trailSizeTarget;

        m_spriteBall.transform.localScale = target;
        m_spriteShadow.transform.localScale = target;
        m_objPowerBall.localScale = target;
        m_coroutineChangeSize = null;
    }

    /// <summary>
    /// A zero-distance circle cast of radius 2 acts as an overlap query. Targets already tagged
    /// "lightningattack" are skipped. The chosen one is tagged so later strikes pick a different
    /// target.
    /// </summary>
    private void ShotLightning() {
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 2, Vector2.one, 0, LayerMask.GetMask("block", "coinBlock", "moveBlock", "monster"));
        if (hits.Length > 0) {
            List<RaycastHit2D> listHits = new List<RaycastHit2D>(hits);
            for (int i = listHits.Count - 1; i >= 0; i--) {
                if (listHits[i].transform.tag == "lightningattack") {
                    listHits.RemoveAt(i);
                }
            }

            if (listHits.Count > 0) {
                LightningPoint lightning = MonoSingleton<PoolingManager>.Instance.PopItem<LightningPoint>();
                lightning.transform.SetParent(null);

                Transform trans = listHits[UnityEngine.Random.Range(0, listHits.Count)].transform;
                trans.tag = "lightningattack";
                lightning.SetLightning(transform, trans.position);
            }
        }
    }
}

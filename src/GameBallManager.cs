/*
 * Owns the balls on the field under its own transform, which is scaled to the map width. It takes
 * balls from the pool, fills them with data from ControlManager's ingameBall, and shoots them. It
 * keeps a list of balls held by the magnet that share one aim direction until ShotMagnetBall fires
 * them all. It also splits balls when the add-ball item event fires. SetGame, EndGame and Release
 * clear all ball data and the magnet list; ResetGame creates the single starting ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBallManager : MonoBehaviour {
    /// <summary>
    /// Balls held on the bar by the magnet; ShotMagnetBall empties it after launching them.
    /// </summary>
    private List<MagnetBallData> m_listMagnetData = new List<MagnetBallData>();

    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventAddBall.AddListener(AddBall);
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventAddBall.RemoveListener(AddBall);
    }

    public void Init() {
    }

    public void SetBaseData() {
        SetSize();
    }

    public void SetGame() {
        ResetBall();
    }

    public void ResetGame() {
        CreateStartBall();
    }

    public void EndGame() {
        ResetBall();
    }

    public void Release() {
        ResetBall();
        m_listMagnetData.Clear();
    }

    public void DeadGame() {
        Singleton<ControlManager>.Instance.ingameBall.RemoveAllBallData();
    }

    private void CreateStartBall() {
        GameBallItem ballItem = CreateBallItem();
        GameBallData ballData = Singleton<ControlManager>.Instance.ingameBall.GetNewBallData();
        ballItem.SetData(ballData);
    }

    private void ResetBall() {
        Singleton<ControlManager>.Instance.ingameBall.RemoveAllBallData();
        m_listMagnetData.Clear();
    }

    private void SetSize() {
        // A map 9 units wide gives scale 1; a width of 12 gives 0.75.
        transform.localScale = new Vector3(9f / Singleton<DataManager>.Instance.ingame.mapWidth, 9f / Singleton<DataManager>.Instance.ingame.mapWidth, 1f);
    }

    /// <summary>
    /// The pooled ball is reset to the identity under this manager. Init leaves it unsimulated
    /// until it is shot.
    /// </summary>
    private GameBallItem CreateBallItem() {
        GameBallItem ballItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameBallItem>();
        ballItem.transform.SetParent(transform);
        ballItem.transform.localPosition = Vector3.zero;
        ballItem.transform.localEulerAngles = Vector3.zero;
        ballItem.transform.localScale = Vector3.one;

        ballItem.Init();

        return ballItem;
    }

    public void ChangeBallDirectionLine(Vector2 direction) {
        ChangeMagnetBallDirection(direction);
        // Only the first ball in listBallData shows the direction line, so the list must not be
        // empty.
        Singleton<DataManager>.Instance.ingame.listBallData[0].ballItem.SetDirectionLineAngle(direction);
    }

    public void ShotBall(Vector2 direction) {
        Singleton<DataManager>.Instance.ingame.listBallData[0].ballItem.ShotStartBall(direction);
    }

    public void CollisionEndLine(GameBallData ballData) {
        Singleton<ControlManager>.Instance.ingameBall.RemoveBallData(ballData);
    }

    public void ChangeMagnetBallDirection(Vector2 direction) {
        for (int i = 0, cnt = m_listMagnetData.Count; i < cnt; ++i) {
            m_listMagnetData[i].direction = direction;
        }
    }

    public void ShotMagnetBall() {
        if (m_listMagnetData.Count == 0) {
            return;
        }

        for (int i = 0, cnt = m_listMagnetData.Count; i < cnt; ++i) {
            // Each held ball is put back under this manager before launch, keeping its current
            // position.
            m_listMagnetData[i].ballItem.transform.SetParent(transform);
            m_listMagnetData[i].ballItem.ShotMagnetBall(m_listMagnetData[i].direction);
        }
        m_listMagnetData.Clear();
    }

    public void AddMagnetBall(GameBallItem ballItem, Vector2 direction, bool isShowDirectionLine) {
        ballItem.SetMagnetBall(direction, isShowDirectionLine);
        m_listMagnetData.Add(new MagnetBallData(ballItem, direction));
    }

    /// <summary>
    /// The count m is read once, so balls created here are not split again in the same call. Balls
    /// below y -4.125 are skipped. New balls start at their source ball and fan out from
    /// GetAddBallDirection. Once the list holds more than 30 balls, no more are made.
    /// </summary>
    private void AddBall(int ballCount) {
        for (int k = 0, m = Singleton<DataManager>.Instance.ingame.listBallData.Count; k < m; ++k) {
            GameBallData addBallData = Singleton<DataManager>.Instance.ingame.listBallData[k];
            GameBallItem addBallItem = addBallData.ballItem;

            if (addBallItem.transform.position.y < -4.125f) {
                continue;
            }

            Vector2[] directions = GetAddBallDirection(addBallData.direction, ballCount);

            for (int i = 0; i < ballCount; ++i) {
                if (Singleton<DataManager>.Instance.ingame.listBallData.Count > 30) {
                    break;
                }

                GameBallItem ballItem = CreateBallItem();
                GameBallData ballData = Singleton<ControlManager>.Instance.ingameBall.GetNewBallData();
                ballItem.SetData(ballData);
                ballItem.transform.position = addBallItem.transform.position;
                ballItem.ShotItemAddBall(directions[i]);
            }
        }
    }

    /// <summary>
    /// Splits 45–135 into 2*virtualCount - 1 equal parts and picks a random angle in each even
    /// part. When the current angle lies in 45–135, one more slot is planned and the slot nearest
    /// the current angle is dropped. Example: count 2 at angle 90 gives standard 18 and slots
    /// [45,63], [81,99] and [117,135]. The range 81–117 holds 90, so the middle slot is skipped.
    /// </summary>
    private Vector2[] GetAddBallDirection(Vector2 currentBallDirection, int count) {
        float currentAngle = CalculateManager.GetAngleFromDirection(currentBallDirection);

        Vector2[] addBallDirections = new Vector2[count];

        bool isStraight = (currentAngle >= 45 && currentAngle < 135);

        int virtualCount = count + (isStraight ? 1 : 0);

        int max = virtualCount * 2 - 1;

        float standard = 90f / max;

        int cnt = 0;
        for (int i = 0; i < virtualCount; ++i) {
            float minAngle = standard * (i * 2) + 45;
            float maxAngle = standard * (i * 2 + 1) + 45;

            if (isStraight) {
                if (currentAngle >= minAngle && currentAngle < standard * ((i + 1) * 2) + 45) {
                    continue;
                }
            }

            float newAngle = UnityEngine.Random.Range(minAngle, maxAngle);
            addBallDirections[cnt] = CalculateManager.GetDirectionFromAngle(newAngle);
            ++cnt;
        }
        
        return addBallDirections;
    }
}

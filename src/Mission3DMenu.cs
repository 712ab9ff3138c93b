/*
 * Builds the mission-select ring. Change places one dummy cube per scenery config, skipping index
 * 0, on a circle of radius 60; it colours missions beyond reach gray and the furthest reachable
 * one green, then rotates the ring to the current progress. Each cube gets a mission widget and a
 * random spin. Its break event starts that mission's game when a ball broke it, and otherwise
 * rebuilds missing cubes a second later. OnGameUpdate turns a mouse hold longer than 0.2 seconds
 * into a drag that rotates the ring and sets BallEmitter.IsLock, and it rescales the cubes by
 * their distance from the emitter.
 */
using UnityEngine;
using PelveVia.Director;

public class Mission3DMenu : GC_GameEntity
{
    public Transform container;

    Cube[] m_Cubes;

    int m_W = 10;

    Vector3 m_PosTo;

    bool m_IsDrage;

    float m_DrageTime;

    float m_OldMouseX;

    /// <summary>
    /// Stays -1 until Start runs, and OnGameUpdate does nothing before then.
    /// </summary>
    int m_Status = -1;

    // init
    void Start()
    {
        m_Status = 0;
    }

    public void Open()
    {
        G.SetActive(true);

        Change();
    }

    void Change()
    {
        int missionSum = Scenery.Instance.configs.Length;
        if (m_Cubes == null)
        {
            m_Cubes = new Cube[missionSum];
        }

        // 背景球圆心, 半径
        float r = 60f;
        float rPi = Mathf.PI * 2f;
        float rPiSum = 0f;
        // Spreads missionSum - 1 cubes evenly over a full turn: 7 configs give 6 cubes 60 degrees
        // apart.
        float rPiAdd = rPi / (missionSum - 1);

        // 最远能到达的地图
        int rndMaxConfig = GameData.Instance.Mission.unlockMissionId;
        if (BallEmitter.Instance.testMission != -1)
        {
            // A test mission overrides the reach and also overwrites unlockMissionId.
            rndMaxConfig = GameData.Instance.Mission.unlockMissionId = BallEmitter.Instance.testMission;
        }
        // Unless Platform() returns 2, the reach is capped at mission 8.
        if ((GC_Utility.ClientSystem.Platform() != 2) && (rndMaxConfig > 8))
        {
            rndMaxConfig = 8;
        }

        for (int missionId = 1; missionId < missionSum; missionId++)
        {
            float x = Mathf.Cos(rPiSum);
            float y = Mathf.Sin(rPiSum);

            Vector3 pos = new Vector3(r * x, 0f, r * y);

            // Advanced after pos is computed, so mission 1 sits at angle 0 and mission k sits k -
            // 1 steps around.
            rPiSum = rPiAdd * missionId;

            bool isAdd = true;
            // Cubes already under the container by name are kept, so repeated calls recreate only
            // the broken ones.
            if (container.Find("Cube" + missionId) != null)
            {
                isAdd = false;
            }

            // is add create new
            if (isAdd)
            {
                Cube nc = Scenery.Instance.configs[missionId].GetCubeByIndex(0);
                // NeverDelete prevents the out-of-view deletion, PhysicOnlyBall makes non-ball
                // hits deal 0, isGroup gives size 5, and Dummy skips scoring in Break.
                nc.NeverDelete = true;
                nc.PhysicOnlyBall = true;
                nc.PhysicData.isGroup = true;
                nc.PhysicData.type = PhysicBoxType.Dummy;
                nc.PhysicData.isRndColor = false;

                if (missionId > rndMaxConfig)
                {
                    nc.PhysicData.type = PhysicBoxType.Disabled;
                    nc.PhysicData.color = PhysicBoxColor.Gray;
                }
                else if (missionId == rndMaxConfig)
                {
                    bool isGreen = true;
                    // The furthest reachable mission is green, except for the last mission once it
                    // has stars.
                    if ((missionId == Scenery.Instance.configs.Length - 1) && (GameData.Instance.Mission.missionStar[missionId] > 0))
                    {
                        isGreen = false;
                    }
                    if (isGreen)
                    {
                        nc.PhysicData.color = PhysicBoxColor.Green;
                    }
                }

                nc.T.localPosition = pos;
                nc.T.SetParent(container, false);
                // Start takes this scale as the grow target, but CubeSizeUpdate replaces that
                // target on every update through ScaleTo.
                nc.T.localScale = new Vector3(10, 10, 10);
                nc.name = "Cube" + missionId;
                nc.CubeEventLstener += Cube_CubeEventListener;
                m_Cubes[missionId] = nc;

                // ui
                UI_Mission uim = GC.UI.GetWeiget("UI Mission").GetComponent<UI_Mission>();
                uim.Follow3D = nc.T;
                uim.VisibleDistance = T.localPosition.z - 20f;
                // 可以通关的关卡
                if (missionId <= GameData.Instance.Mission.unlockMissionId)
                {
                    // Stars are shown only for unlocked missions.
                    uim.Star = GameData.Instance.Mission.missionStar[missionId];
                }
                GC.UI.AddWeigetIntoGroup(uim.T, "Home");

                // 转动
                nc.G.AddComponent<Rotate>().speed = new Vector3(Random.value * 30f, Random.value * 30f, Random.value * 30f);
            }
        }
        // 转到当期进度
        Quaternion rot = new Quaternion();
        // Puts the current mission in front: 90 + (unlock - 1) × step degrees, so unlock 3 with 6
        // cubes gives 90 + 2 × 60 = 210.
        rot.eulerAngles = new Vector3(0, 90 + (GameData.Instance.Mission.unlockMissionId - 1) * (360f / (missionSum - 1)), 0);
        container.localRotation = rot;
    }

    void Cube_CubeEventListener(Cube c, CubeEventArgs e)
    {
        // Unsubscribes first, so each cube reports only once.
        c.CubeEventLstener -= Cube_CubeEventListener;

        if (e == CubeEventArgs.Break_By_Ball)
        {
            Game.Instance.NewGame(c.PhysicData.sceneryId);

            // 新手指南
            if (GameData.Instance.Mission.IsActiveGuide)
            {
                GameData.Instance.Mission.IsActiveGuide = false;
                UI_Main.Instance.uiHome.guide.Next();
            }
        }
        else
        {
            // A break not caused by a ball rebuilds the missing cube after 1 second.
            Invoke("Change", 1);
        }
    }

    public void Close()
    {
        for (int i = 1, len = m_Cubes.Length; i < len; i++)
        {
            Cube c = m_Cubes[i];
            if (c != null)
            {
                c.Del();
            }
        }
    }

    void Moving()
    {
        Vector3 rot = container.eulerAngles;
        rot.x = rot.z = 0;
        // The turn on each update is the mouse's x offset from the press point divided by 100, so
        // holding 200 px to the right spins the ring 2 degrees per update.
        rot.y = (Input.mousePosition.x - m_OldMouseX) / 100;
        container.Rotate(rot);
    }

    void UnlockFire()
    {
        BallEmitter.Instance.IsLock = false;
    }

    void CubeSizeUpdate()
    {
        for (int i = 1, len = m_Cubes.Length; i < len; i++)
        {
            Cube c = m_Cubes[i];
            if (c != null)
            {
                float d = Vector3.Distance(c.T.position, BallEmitter.Instance.T.position);
                // Cubes grow as they near the emitter: d = 405 gives 1 + 380/190 = 3.
                float s = 1f + (380f / (d - 215f));
                c.ScaleTo = new Vector3(s, s, s);
            }
        }
    }

    public override void OnGameUpdate()
    {
        if (m_Status == -1)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            m_DrageTime = Time.time;
            m_OldMouseX = Input.mousePosition.x;
            m_IsDrage = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // IsLock is cleared 0.1 seconds after release.
            Invoke("UnlockFire", 0.1f);
        }

        if (Input.GetMouseButton(0))
        {
            if (m_IsDrage)
            {
                Moving();
            }
            else if (Time.time - m_DrageTime > 0.2f)
            {
                m_IsDrage = true;
                // A hold of more than 0.2 seconds becomes a drag, and rotation starts on the
                // following updates.
                BallEmitter.Instance.IsLock = true;
            }
        }

        // cube size update
        CubeSizeUpdate();
    }
}

/*
 * Spawns cubes in waves and applies the colour effects of ball hits across the live cubes. NewGame
 * starts the first wave after 2 seconds, and OnGameElapseUpdate adds another wave whenever more
 * than m_CubeInv seconds have passed while the status is Gaming. A wave either instantiates one
 * group template or places five single cubes from the active scenery, 200 to 400 units ahead of
 * the ball emitter. When a ball hits a cube, Cube calls CubeBreakedByBall, which updates the
 * colour combo and score and, for black and red cubes, fans BlackHole or Bomb out to every Cube
 * under cubeContainer.
 */
using UnityEngine;

/// <summary>
/// 方块发射器
/// </summary>
public class CubeEmitter : GC_GameEntity
{
    private static CubeEmitter m_Instance;

    /// <summary>
    /// Found by scene path on first access and then cached.
    /// </summary>
    public static CubeEmitter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.Find("_Game/Cube Emitter").GetComponent<CubeEmitter>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// cube 集合
    /// </summary>
    public Transform cubeContainer;

    /// <summary>
    /// 碎片
    /// </summary>
    public Transform fragmentContainer;

    /// <summary>
    /// group 排列
    /// </summary>
    public Transform groupContainer;

    // group
    Transform m_GroupPrefab;
    int m_GroupSum;

    /// <summary>
    /// Time of the last wave; OnGameElapseUpdate measures m_CubeInv from it.
    /// </summary>
    float m_Time;

    float m_CubeInv = 4f;

    int m_CubeId;
    /// <summary>
    /// Counts waves from 1; on every fifth wave the palette below is used instead of random
    /// colours.
    /// </summary>
    int m_GroupId = 1;

    /// <summary>
    /// Indexed by a cube's slot within a palette wave: slot 0 may become Green, slot 2 Red, and so
    /// on.
    /// </summary>
    PhysicBoxColor[] m_PhysicBoxColors = new PhysicBoxColor[] 
    { 
        PhysicBoxColor.Green, PhysicBoxColor.Purple, 
        PhysicBoxColor.Red, 
        PhysicBoxColor.Black, PhysicBoxColor.Yellow 
    };

    public void Init()
    {
        GC.Trace.Log("CubeEmitter Init");

        ElapseTime = 0.5f;

        // The Group child holds the group templates as its children, and it is hidden so that the
        // templates do not show.
        m_GroupPrefab = T.Find("Group");
        m_GroupPrefab.gameObject.SetActive(false);
    }

    public void NewGame()
    {
        // The first wave comes 2 seconds later; NewGameDo also resets m_Time, so the next wave
        // follows m_CubeInv after that.
        Invoke("NewGameDo", 2f);
    }

    void NewGameDo()
    {
        m_Time = Time.time;
        AddCube();
    }

    /// <summary>
    /// mission finish
    /// </summary>
    public void MissionFinish()
    {
        // Every child cube escapes: it loses its collider and shrinks away before Del.
        for (int i = 0; i < cubeContainer.childCount; i++)
        {
            Cube c = cubeContainer.GetChild(i).GetComponent<Cube>();
            if (c != null)
            {
                c.Escape();
            }
        }
    }

    public void BackHome()
    {
        MissionFinish();
    }

    // add new cube
    void AddCube()
    {
        // Waves are placed relative to the ball emitter's current z, so they spawn ahead of it.
        float startZ = BallEmitter.Instance.T.position.z;

        // do add group ...
        bool isGroup = false;
        if (cubeContainer.childCount < 0 && Random.value < 0.2f)
        {
            isGroup = true;
            m_GroupSum = 1;
        }


        // add group
        if (isGroup)
        {
            Vector3 pos = Vector3.zero;
            pos.z = startZ + (Random.value * 300 + 200);
            pos.x = 0;
            pos.y = 30f;
            // Picks one group template at random and places it 200 to 500 units ahead at a height
            // of 30.
            Transform group = Instantiate(m_GroupPrefab.GetChild(Global.GetRndInt(0, m_GroupPrefab.childCount, 1)), pos, Quaternion.identity);
            group.position = pos;
            group.SetParent(groupContainer, false);
            return;
        }

        // add singles...

        for (int i = 0; i < 5; i++)
        {
            // Each single cube lands 200 to 400 units ahead, within 20 units of the centre on x
            // and 20 to 60 units high.
            Vector3 pos = Vector3.zero;
            pos.z = startZ + (Random.value * 200 + 200);
            pos.x = (Random.value - Random.value) * 20;
            pos.y = Random.value * 40 + 20;
            Cube c = Scenery.Instance.ActiveConfig.GetRndCube();
            // These cubes can be broken while still growing in.
            c.FlashInCanBreak = true;

            c.PhysicData.isRndColor = false;

            // rnd color
            if (m_GroupId % 5 == 0)
            {
                // On waves 5, 10 and so on, slot i gets m_PhysicBoxColors[i] with even odds or
                // keeps its prefab colour. On other waves, Start picks the colour at random.
                if (i < m_PhysicBoxColors.Length)
                {
                    if (Random.value < 0.5f)
                    {
                        c.PhysicData.color = m_PhysicBoxColors[i];
                    }
                }
                else
                {
                    c.PhysicData.color = PhysicBoxColor.White;
                }
            }
            else
            {
                c.PhysicData.isRndColor = true;
            }

            c.G.SetActive(true);
            c.name = "Cube" + GameData.Instance.Now.breakTotal;
            c.T.position = pos;
            // Parented with worldPositionStays false, so pos becomes the local position under
            // cubeContainer.
            c.T.SetParent(cubeContainer, false);
            m_CubeId++;
        }
        m_GroupId++;
    }

    /// <summary>
    /// 方块被球摧毁, 特殊方块奖励
    /// </summary>
    public void CubeBreakedByBall(Cube cube, PhysicBox physicBox)
    {
        // Cube calls this only for ball hits, so the cast yields a Ball.
        Ball b = physicBox as Ball;

        // color combo
        if (cube.PhysicData.color != PhysicBoxColor.White)
        {
            // is double
            if (GameData.Instance.Now.colorCombosLastBallSn == (b.BallData.sn - 1))
            {
                //创建双倍记录
                GameData.Instance.Now.colorCombos++;

                //如果本次连击大于历史最大连击次数则记录
                if (GameData.Instance.Mission.missionHighestCombos[GameData.Instance.Now.mission] < GameData.Instance.Now.colorCombos)
                {
                    GameData.Instance.Mission.missionHighestCombos[GameData.Instance.Now.mission] = GameData.Instance.Now.colorCombos;
                }

                //播放音效
                if (GC.GameSetting.Setting.soundEffect)
                {
                    // The sound index follows the combo count, capped at 18.
                    int comboMinSound = GameData.Instance.Now.colorCombos;
                    if (comboMinSound > 18)
                    {
                        comboMinSound = 18;
                    }
                    GC.Director.Sound.Play("Combos Hits " + comboMinSound, PelveVia.Director.GC_SoundType.Sound, 0.5f);
                }

                // score double
                float s = ((1f + (GameData.Instance.Now.colorCombos * GameData.Instance.Now.colorCombos / 3f)) * (cube.FinalScore()));
                // score
                GameData.Instance.Now.score += s;

                // UI
                if (GameStatus.Status == GameStatusArgs.Gaming)
                {
                    // The bonus added to the score just above is (1 + combos squared / 3) ×
                    // FinalScore; with 3 combos and a FinalScore of 10 it is (1 + 3) × 10 = 40.
                    UI_Main.Instance.uiGameing.colorHits.ColorHit(cube, s);
                }

                GC.Trace.Log("doubleHit score: " + s + " doubleHit: " + GameData.Instance.Now.colorCombos);
            }
            else
            {
                GameData.Instance.Now.colorCombos = 0;
            }
            // Stored for both outcomes, so the next coloured hit extends the combo only if its
            // ball's sn is exactly one higher; any gap resets colorCombos to 0 above.
            GameData.Instance.Now.colorCombosLastBallSn = b.BallData.sn;
        }

        // Black and red play their own sound in place of a random Broken sound.
        bool skipBrokenSound = false;
        switch (cube.PhysicData.color)
        {
            // black hole
            case PhysicBoxColor.Black:
                skipBrokenSound = true;
                if (GC.GameSetting.Setting.soundEffect)
                {
                    GC.Director.Sound.Play("Cube Black", PelveVia.Director.GC_SoundType.Sound, 0.5f);
                }
                // Every cube in the container, this one included, starts collapsing toward the
                // black cube, and the ball is destroyed.
                BlackHole(cube);
                Destroy(b.gameObject);
                break;
            // green +ball
            case PhysicBoxColor.Green:
                // Green adds 5 balls.
                GameData.Instance.Now.BallAdd(5);
                break;
            case PhysicBoxColor.Yellow:
                BallEmitter.Instance.Double();
                break;
            case PhysicBoxColor.Red:
                skipBrokenSound = true;
                if (GC.GameSetting.Setting.soundEffect)
                {
                    GC.Director.Sound.Play("Cube Red Bomb", PelveVia.Director.GC_SoundType.Sound, 0.5f);
                }
                // Breaks every cube as a fragment break, this one included, before Cube applies
                // its own damage.
                Bomb();
                break;
            case PhysicBoxColor.Purple:
                // Cuts the emitter's MoveSpeed to 20% of its current value, so repeated purple
                // hits compound: 10 becomes 2, then 0.4.
                BallEmitter.Instance.MoveSpeed *= 0.2f;
                break;
        }

        if (!skipBrokenSound)
        {
            if (GC.GameSetting.Setting.soundEffect)
            {
                GC.Director.Sound.Play("Broken" + Global.GetRndInt(1, 22, 1), PelveVia.Director.GC_SoundType.Sound, Random.value * 0.25f + 0.25f);
            }
        }
    }

    /// <summary>
    /// 炸弹
    /// </summary>
    public void Bomb()
    {
        // Shakes the camera, then breaks every child cube; Break skips cubes that are already
        // broken.
        Earthquake.Get(GC.Director.Cameraman.gameObject).Quake(3, 0.98f, 300);
        for (int i = 0; i < cubeContainer.childCount; i++)
        {
            Cube c = cubeContainer.GetChild(i).GetComponent<Cube>();
            if (c != null)
            {
                c.Bomb();
            }
        }
    }

    /// <summary>
    /// 黑洞吞噬
    /// </summary>
    public void BlackHole(Cube c)
    {
        for (int i = 0; i < cubeContainer.childCount; i++)
        {
            Cube g = cubeContainer.GetChild(i).GetComponent<Cube>();
            if (g != null)
            {
                g.BlackHole(c);
            }
        }
    }

    public void GroupDel()
    {
        m_GroupSum--;
    }

    // game loop
    public override void OnGameElapseUpdate()
    {
        // A wave is added only while the status is Gaming and more than m_CubeInv (4) seconds have
        // passed since the last wave.
        if (GameStatus.Status == GameStatusArgs.Gaming && Time.time - m_Time > m_CubeInv)
        {
            m_Time = Time.time;
            AddCube();
        }
    }
}

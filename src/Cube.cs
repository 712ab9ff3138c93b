/*
 * Drives one breakable cube. Start sets its size, score factor, hp and colour and shrinks it to
 * zero; OnGameUpdate grows it back in and runs its escape, black-hole and out-of-view exits;
 * OnCollisionEnter turns hits into damage. When hp drops below zero, Break raises
 * CubeEventLstener, spawns a fragment set whose children become CubeFragment objects, reports the
 * score to GameData and calls Del, which removes the cube and its UI widget. CubeEmitter reaches
 * all cubes in its container through Bomb, BlackHole and Escape. While m_IsFlashIn is set, hits
 * are ignored unless FlashInCanBreak is on, and ScaleTo only changes the grow target.
 */
using PelveVia.Director;
using UnityEngine;

/// <summary>
/// 方块
/// </summary>
public class Cube : PhysicBox
{
    /// <summary>
    /// Signature of CubeEventLstener: Break passes the cube itself and whether it was broken by a
    /// ball or by a fragment.
    /// </summary>
    public delegate void EventHandler(Cube cube, CubeEventArgs e);

    /// <summary>
    /// Raised from Break, which the m_IsBreak guard lets run only once per cube; Mission3DMenu
    /// subscribes here.
    /// </summary>
    public event EventHandler CubeEventLstener;

    UI_Cube m_UICube;

    /// <summary>
    /// The widget is fetched on first read, set to follow this cube within 2000 units and filed in
    /// the Cube group; OnCollisionEnter and Del both read this property.
    /// </summary>
    public UI_Cube UI
    {
        get
        {
            if (m_UICube == null)
            {
                m_UICube = GC.UI.GetWeiget("UI Cube").GetComponent<UI_Cube>();
                m_UICube.Follow3D = T;
                m_UICube.VisibleDistance = 2000f;
                GC.UI.AddWeigetIntoGroup(m_UICube.T, "Cube");
            }
            return m_UICube;
        }
    }

    bool m_IsFristHit = true;        // 是否第一次被击中
    bool m_IsFlashIn = true;        // 是否闪进
    bool m_IsDead;                  // is dead
    bool m_IsBreak;                 // 是否粉碎

    /// <summary>
    /// Starts true and is only ever cleared, either by Bomb or by an and with whether the killing
    /// hit came from a ball, so any non-ball cause makes Break report Break_By_Fragment and skip
    /// the triple score.
    /// </summary>
    bool m_IsBallBreak = true;      // 是否被球摧毁

    bool m_IsPhyshicDisabled;
    bool m_IsSuicide;

    /// <summary>
    /// Target scale that the flash-in grows toward; ScaleTo replaces it while the flash-in runs.
    /// </summary>
    Vector3 m_ScaleTo;
    /// <summary>
    /// Position recorded in Start before any group scatter; the flash-in lerps back to it.
    /// </summary>
    Vector3 m_InitPos;
    float m_FlashInSpeed = 0.1f;
    /// <summary>
    /// Number of updates to wait before growing starts: a random 0 to 30 for group cubes and 0 for
    /// the rest.
    /// </summary>
    float m_FlashInv;

    /// <summary>
    /// Score multiplier. Start sets it to 1 + (30 - Size) / 2, so Size 5 gives 13.5 and Size 30
    /// gives 1, and a ball hit multiplies it by the ball's scoreX.
    /// </summary>
    float m_ScoreX = 1f;            //积分加倍系统

    // 是否可以删除
    public bool NeverDelete              { get; set; }
    // catch
    public bool PhysicOnlyBall      { get; set; }
    // 闪进时可以摧毁
    public bool FlashInCanBreak     { get; set; }

    // ----------------------------------------------------------------
    // test
    bool m_BlackHole;
    bool m_IsBlackHoling;
    Vector3 m_BlackHolePos;
    float m_BlackHoleSpeed;

    bool m_IsEscaping;
    Vector3 m_EscapePos;
    float m_EscapeSpeed = 0.1f;

    /// <summary>
    /// After the flash-in the value is applied to the scale at once; before that it only becomes
    /// the end point of the growth.
    /// </summary>
    public Vector3 ScaleTo
    {
        set
        {
            if (m_IsFlashIn == false)
            {
                T.localScale = value;
            }
            else
            {
                m_ScaleTo = value;
            }
        }
    }

    /// <summary>
    /// CubeFragment reads this so that the pieces reuse the cube's material.
    /// </summary>
    public Material ShareMaterial
    {
        get
        {
            return T.GetComponent<Renderer>().sharedMaterial;
        }
    }

    // init
    public override void Awake()
    {
        base.Awake();

        PhysicData.type = PhysicBoxType.Cube;

        // The cube is solid, kinematic and free of gravity, so only this code moves it, yet a ball
        // striking it still raises OnCollisionEnter.
        BoxCollider.isTrigger = false;
        Rigidbody.isKinematic = true;
        Rigidbody.useGravity = false;
    }

    // init
    void Start()
    {
        // Taken before the random offset below so that the flash-in returns to the placed
        // position.
        m_InitPos = T.localPosition;

        if (PhysicData.isGroup)
        {
            // Group cubes keep a fixed size of 5 and their own scale, and start up to 20 units off
            // on each axis.
            Size = 5;
            m_FlashInv = Random.value * 30;
            m_ScaleTo = T.localScale;
            T.localPosition += new Vector3((Random.value - Random.value) * 20, (Random.value - Random.value) * 20, (Random.value - Random.value) * 20);
        }
        else
        {
            // Single cubes get a random size, are scaled up by it, and are rotated to the
            // scenery's initRo plus a random fraction of rndRo.
            Size = Global.GetRndInt(5, 30, 3);
            m_ScaleTo = T.localScale * Size;
            Vector3 ro = Scenery.Instance.ActiveConfig.initRo;
            ro += Scenery.Instance.ActiveConfig.rndRo * (Random.value - Random.value);
            T.eulerAngles = ro;
        }

        m_ScoreX = 1f + (30f - Size) / 2f;

        // Lerp fraction of 0.05 to 0.1 per update; the scale is zeroed so that the cube grows in
        // from nothing.
        m_FlashInSpeed = Random.value * 0.05f + 0.05f;
        T.localScale = Vector3.zero;

        // Hp scales with size; for example, Size 10 with a cubeBaseHp of 3 gives maxHp and hp of
        // 30.
        PhysicData.maxHp = PhysicData.hp = Size * GameData.Instance.Now.cubeBaseHp;

        // color
        if (!PhysicData.isRndColor)
        {
            // Gray is the one colour that also switches the type to Disabled, so later collisions
            // only play a sound.
            switch (PhysicData.color)
            {
                case PhysicBoxColor.Red:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeRed;
                    break;
                case PhysicBoxColor.Green:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeGreen;
                    break;
                case PhysicBoxColor.Purple:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubePurple;
                    break;
                case PhysicBoxColor.Black:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeBlack;
                    break;
                case PhysicBoxColor.Yellow:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeYellow;
                    break;
                case PhysicBoxColor.Gray:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeGray;
                    PhysicData.type = PhysicBoxType.Disabled;
                    break;
                default:
                    T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeWhite;
                    break;
            }
        }
        else
        {
            // Each special colour takes a band of 25 values; for example, 30 falls in 25 to 49 and
            // gives Green. Values of 150 and above give White.
            int live = Global.GetRndInt(0, 1000, 1);

            if (live < 25)
            {
                PhysicData.color = PhysicBoxColor.Red;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeRed;
            }
            else if (live < 50)
            {
                PhysicData.color = PhysicBoxColor.Green;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeGreen;
            }
            else if (live < 75)
            {
                PhysicData.color = PhysicBoxColor.Purple;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubePurple;
            }
            else if (live < 100)
            {
                PhysicData.color = PhysicBoxColor.Black;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeBlack;
            }
            else if (live < 125)
            {
                PhysicData.color = PhysicBoxColor.Yellow;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeYellow;
            }
            else if (live < 150)
            {
                PhysicData.color = PhysicBoxColor.Gray;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeGray;
                PhysicData.type = PhysicBoxType.Disabled;
            }
            else
            {
                PhysicData.color = PhysicBoxColor.White;
                T.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.ActiveConfig.cubeWhite;
            }
        }
    }

    /// <summary>
    /// The checks run in order: dead, disabled, still flashing in without FlashInCanBreak, escaping
    /// and black-holing cubes all return before any damage is applied.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        // dead return
        if (m_IsDead)
        {
            return;
        }
        // physic box
        PhysicBox pb = c.gameObject.GetComponent<PhysicBox>();

        // disabled
        if (PhysicData.type == PhysicBoxType.Disabled)
        {
            if (GC.GameSetting.Setting.soundEffect)
            {
                if (pb.PhysicData.type == PhysicBoxType.Ball)
                {
                    // Only a ball hit on a disabled cube plays one of the random gray sounds, at
                    // volume 0.2 to 0.4.
                    GC.Director.Sound.Play("Cube Gray " + Global.GetRndInt(1, 6, 1), GC_SoundType.Sound, Random.value * 0.2f + 0.2f);
                }
            }
            return;
        }

        // can' broken
        if (FlashInCanBreak == false && m_IsFlashIn)
        {
            return;
        }

        // escape ing...
        if (m_IsEscaping)
        {
            return;
        }

        if (m_IsBlackHoling)
        {
            return;
        }
        m_IsBlackHoling = false;
        m_IsEscaping = false;

        // 关闭闪入动画
        m_IsFlashIn = false;

        // ball exec?
        double dmg = pb.PhysicData.Dmg;
        // A ball deals maxHp plus a large constant, so a single ball hit takes hp below zero; it
        // also multiplies m_ScoreX by the ball's scoreX. When PhysicOnlyBall is set, other hits
        // deal 0.
        if (pb.PhysicData.type == PhysicBoxType.Ball)
        {
            dmg = PhysicData.maxHp + 900000000;

            // score Doubling
            Ball b = pb as Ball;
            m_ScoreX *= b.BallData.scoreX;
        }
        else if (PhysicOnlyBall)
        {
            dmg = 0;
        }
        // cube vs ball
        if (pb.PhysicData.type == PhysicBoxType.Ball)
        {
            // CubeEmitter applies the colour effect and the combo score first. A black cube then
            // returns without damage, because its BlackHole call has already begun pulling every
            // cube in, this one included.
            CubeEmitter.Instance.CubeBreakedByBall(this, pb);
            // black 水中有暗雷？
            if (PhysicData.color == PhysicBoxColor.Black)
            {
                return;
            }
        }

        // 判断是否销毁
        if (pb.PhysicData.Hit())
        {
            // When Hit() on the striker's data returns true, the striking object is destroyed.
            Destroy(pb.gameObject);
        }
        // hit
        PhysicData.hp -= dmg;

        // 当前球攻击的目标
        if ((pb.PhysicData.type == PhysicBoxType.Ball) && BallEmitter.Instance.isGun)
        {
            // The hp display is updated only for ball hits while BallEmitter.isGun is set.
            UI.Hp = PhysicData.hp;
        }

        // hp < 0
        if (PhysicData.hp < 0)
        {
            // For a red cube, the emitter's Bomb has already broken this cube as a fragment break,
            // so the Break call below returns early.
            m_IsBallBreak &= (pb.PhysicData.type == PhysicBoxType.Ball);
            m_IsDead = true;
            Break();
        }
    }

    // again breaked
    public void Break()
    {
        // This guard lets Bomb, a ball kill and fragment hits all call Break without spawning
        // fragments or scoring twice.
        if (m_IsBreak)
        {
            return;
        }

        // event         
        if (m_IsBallBreak)
        {
            CubeEventLstener?.Invoke(this, CubeEventArgs.Break_By_Ball);
        }
        else
        {
            CubeEventLstener?.Invoke(this, CubeEventArgs.Break_By_Fragment);
        }

        // 清除标记
        m_IsBreak = true;

        // fragment parent
        Transform fragment = Scenery.Instance.GetConfig(PhysicData.sceneryId).GetRndCubeFragment(this);
        // The fragment set copies the cube's scale, rotation and position, so the pieces appear
        // where the cube was.
        fragment.localScale = T.localScale;
        fragment.rotation = T.rotation;
        fragment.position = T.position;

        for (int i = 0; i < fragment.childCount; i++)
        {
            // Each piece gets a CubeFragment. ParentCube is set after the optional PhyshicDisabled
            // and gives the piece hp in proportion to its volume, along with the cube's colour and
            // material.
            CubeFragment cf = fragment.GetChild(i).gameObject.AddComponent<CubeFragment>();
            if (m_IsPhyshicDisabled)
            {
                cf.PhyshicDisabled();
            }
            cf.ParentCube = this;
        }

        fragment.gameObject.SetActive(true);
        fragment.SetParent(T, false);

        // Dummy cubes, such as the mission menu's, score nothing. Other cubes score FinalScore,
        // tripled for a ball break, and are reported through Breaked.
        if (PhysicData.type != PhysicBoxType.Dummy)
        {
            // 碎片该得多少分
            PhysicData.score = FinalScore();
            if (m_IsBallBreak)
            {
                PhysicData.score *= 3f;
            }

            // update game data
            GameData.Instance.Now.Breaked(this);
        }

        // Destroy self...
        Del();
    }

    public void BlackHole(Cube c)
    {
        // Cubes still flashing in are not pulled.
        if (m_IsFlashIn)
        {
            return;
        }

        // init
        m_BlackHolePos = c.T.position;
        // Other cubes shrink toward c at 0.1 to 0.2 of the remaining distance per update; c itself
        // uses 0.02 and starts 0.1 seconds later through Invoke.
        m_BlackHoleSpeed = 0.1f + Random.value * 0.1f;
        if (c == this)                      // me!
        {
            m_BlackHoleSpeed = 0.02f;
            Invoke("BlackHoleDo", 0.1f);
        }
        else
        {
            BlackHoleDo();
        }
    }

    void BlackHoleDo()
    {
        // From here on, OnGameUpdate shrinks the cube toward m_BlackHolePos and OnCollisionEnter
        // ignores hits.
        m_BlackHole = true;
        m_IsBlackHoling = true;
    }

    public void Bomb()
    {
        // Clearing the flag makes Break raise Break_By_Fragment and skip the triple ball score.
        m_IsBallBreak = false;
        Break();    // do it ...
    }

    public void Escape(float inv = 0)
    {
        if (inv > 0)
        {
            // A positive inv delays the escape by that many seconds.
            Invoke("EscapeDo", inv);
        }
        else
        {
            EscapeDo();
        }
    }

    void EscapeDo()
    {
        // Removing the collider stops further hits. The target is a random point up to 20 units
        // away on each axis, reached by a lerp in OnGameUpdate.
        Destroy(BoxCollider);
        m_EscapePos = new Vector3((Random.value - Random.value) * 20, (Random.value - Random.value) * 20, (Random.value - Random.value) * 20);
        m_EscapePos += T.localPosition;
        m_IsEscaping = true;
        m_EscapeSpeed = 0.05f + Random.value * 0.1f;
    }

    public float FinalScore()
    {
        // The score grows with the distance d from the ball emitter: d*d*m_ScoreX/100000 + d/100.
        // For example, d = 500 and m_ScoreX = 2 give 5 + 5 = 10.
        float d = Vector3.Distance(BallEmitter.Instance.T.position, T.position);
        return d * d * m_ScoreX / 100000 + d / 100;
    }

    // destory self
    public void Del()
    {
        // UI destory
        if (UI != null)
        {
            // Reading UI fetches the widget if it was never created, and it is destroyed along
            // with the cube.
            Destroy(UI.G);
        }
        // self destory
        Destroy(G);
    }

    public override void OnGameUpdate()
    {
        if (m_IsFlashIn)
        {
            // The delay counts down once per update before any growth.
            m_FlashInv--;
            if (m_FlashInv <= 0)
            {
                T.localPosition = Vector3.Lerp(T.localPosition, m_InitPos, m_FlashInSpeed * 1.1f);
                T.localScale = Vector3.Lerp(T.localScale, m_ScaleTo, m_FlashInSpeed);

                // The growth ends when the x scale is within 0.01 of the target; position and
                // scale then snap to their exact values, and ScaleTo starts applying directly.
                if ((m_ScaleTo.x - T.localScale.x) < 0.01f)
                {
                    T.localPosition = m_InitPos;
                    T.localScale = m_ScaleTo;
                    m_IsFlashIn = false;
                }
            }
        }

        // escapeing
        if (m_IsEscaping)
        {
            T.localPosition = Vector3.Lerp(T.localPosition, m_EscapePos, m_EscapeSpeed);
            // Each update removes 10% of the remaining scale, so a scale of 1 falls under 0.05
            // after 29 updates.
            T.localScale = Vector3.Lerp(T.localScale, Vector3.zero, 0.1f);

            if (T.localScale.x < 0.05f)
            {
                Del();
            }
        }

        // 狂暴带着敌人走...
        if (m_IsBlackHoling)
        {
            T.localScale = Vector3.Lerp(T.localScale, Vector3.zero, m_BlackHoleSpeed);
            T.position = Vector3.Lerp(T.position, m_BlackHolePos, m_BlackHoleSpeed);

            // Black-holing ends once the x scale is under 0.01, and the cube is then deleted.
            if (T.localScale.x < 0.01f)
            {
                m_IsBlackHoling = false;
                Del();
            }
        }

        // 掉出视线
        if (!NeverDelete)
        {
            // A cube that passes behind the ball emitter on z, or drops below y = -50, costs one
            // ball through BallConsume and is deleted; NeverDelete cubes are exempt.
            if (T.position.z < BallEmitter.Instance.T.position.z || T.position.y < -50f)
            {
                GameData.Instance.Now.BallConsume(1);
                Del();
            }
        }
    }
}

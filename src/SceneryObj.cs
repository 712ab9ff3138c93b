using UnityEngine;

/// <summary>
/// A decoration driven by a status machine. It waits a random 0 to 3 s for Reset, then grows its
/// Body to a random size (flash in). It then drifts along -z until it comes within 50 of the
/// emitter's Z, and Reset recycles it. LevelUp switches it to flash out, where it shrinks, destroys
/// itself, and asks Scenery for a replacement of the same position type.
/// </summary>
public class SceneryObj : PhysicBox
{
    public const int Status_InvokeWait = 1;
    public const int Status_FlashIn = 2;
    public const int Status_Moving = 3;
    public const int Status_FlashOut = 4;

    Transform m_Body;

    Vector3 m_ScaleTo;
    float m_FlashInSpeed = 0.1f;
    Vector3 m_Speed;
    int m_Status;

    public SceneryObjPosType type = SceneryObjPosType.Down;

    public override void Awake()
    {
        base.Awake();

        m_Body = T.Find("Body");
        m_Status = Status_InvokeWait;
        Invoke("Reset", Random.value * 3);
        PhysicData.type = PhysicBoxType.Dummy;
    }

    public void Reset()      
    {
        SceneryConfig cfg = Scenery.Instance.ActiveConfig;

        // Size example with the defaults (min 10, max 50): a random 0.5 gives 30. With probability
        // objSizeX_Probability the size is multiplied by between 1 and 1 + objSizeX, which is up
        // to 6 times.
        float ss = cfg.objMinSize + Random.value * (cfg.objMaxSize - cfg.objMinSize);

        if (Random.value < cfg.objSizeX_Probability)
        {
            ss *= 1 + Random.value*cfg.objSizeX;
        }

        m_ScaleTo = new Vector3(ss, ss, ss);
        m_Body.localScale = Vector3.zero;
        m_Body.gameObject.SetActive(true);

        // Bottom objects sit below about -300 and top ones above 350. Both are pushed further out
        // by a third of their size so larger objects don't reach inward. The spread grows with
        // depth: at tZ = 5000 it is ±1020.
        float tX = -300 - Random.value*20 - ss / 3;
        float tZ = Random.value * 5000;
        float tY = (Random.value - Random.value) * (20 + tZ / 5);

        if(type == SceneryObjPosType.Top)
        {
            tX = 350 + ss / 3 + Random.value * 20;
        }

        Vector3 v = Vector3.zero;
        v.x = tY; //注意这里的调换
        v.y = tX;
        v.z = tZ + BallEmitter.Instance.Z;

        T.position = v;

        Vector3 ro = Scenery.Instance.GetConfig(PhysicData.sceneryId).initRo;
        ro += Scenery.Instance.GetConfig(PhysicData.sceneryId).rndRo * (Random.value - Random.value);

        m_Body.eulerAngles = ro;
        m_Speed = Vector3.zero;
        m_Speed.z = -Random.value * 10;

        
        // A lerp fraction between 0.02 and 0.12 per update. It is used for both growing and
        // shrinking.
        m_FlashInSpeed = Random.value * 0.1f + 0.02f;


        m_Status = Status_FlashIn;
    }

    /// <summary>
    /// Assigns the material as the renderer's shared material, without making a per-object copy. It
    /// needs m_Body, which Awake sets.
    /// </summary>
    public Material ShareMaterial
    {
        set
        {
            m_Body.GetComponent<Renderer>().sharedMaterial = value;
        }
    }

    public void LevelUp()

    {
        m_Status = Status_FlashOut;
    }

    public override void OnGameUpdate()
    {
        if(m_Status == Status_FlashIn)
        {
            m_Body.localScale = Vector3.Lerp(m_Body.localScale, m_ScaleTo, m_FlashInSpeed);

            // A lerp never quite reaches its target, so the scale snaps to it once the gap on x is
            // under 0.1.
            if((m_ScaleTo.x - m_Body.localScale.x) < 0.1f)
            {
                m_Body.localScale = m_ScaleTo;
                m_Status = Status_Moving;
            }
        }else if(m_Status == Status_Moving)
        {
            T.Translate(m_Speed * Time.deltaTime);

            // Objects that drift near the emitter are moved to a new depth instead of being
            // destroyed.
            if(T.position.z < BallEmitter.Instance.Z + 50)
            {
                Reset();
            }
        }else if(m_Status == Status_FlashOut)
        {
            m_Body.localScale = Vector3.Lerp(m_Body.localScale, Vector3.zero, m_FlashInSpeed);
            // Once nearly invisible, the object is destroyed and replaced, which keeps the scenery
            // count steady.
            if(m_Body.localScale.x < 0.05f)
            {
                GameObject.Destroy(G);
                Scenery.Instance.AddSceneryObj(type);
            }

        }
    }
}

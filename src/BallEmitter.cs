/*
 * BallEmitter spawns and launches balls and moves itself forward during play. Game calls Init
 * once, NewGame at each mission start and MissionFinish to lock firing. Fire is reached from
 * Gunsight on release, or from OnGameUpdate while the button is held in gun mode. Each ball is
 * placed at the gunsight point, numbered, given the active multiplier if any, launched and handed
 * to the follow light, and one ball is taken from the current game's supply.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia;
using GC_Utility;
using PelveVia.UI;



/**
 * BallEmitter
 */
public class BallEmitter : GC_GameEntity
{
    public int testMission = -1;

private static BallEmitter m_Instance;
    public static BallEmitter Instance
{
	get
	{
		if(m_Instance == null)
	{
		m_Instance = GameObject.Find("_Game/Ball Emitter").GetComponent<BallEmitter>();
	}
		return m_Instance;
}
		}

	public Gunsight gunsight;
	public Transform container;
    public bool isGun;
    public BallFollowLight pointLight;

	public void Init()
	{
			GC.Trace.Log("BallEmitter Init");

			m_Time = Time.time;
			// Reparenting the container to the emitter's parent means balls placed in it do not
			// move when the emitter translates.
			container.SetParent(T.parent, false);
			gunsight.G.SetActive(true);


			}

    Vector3 m_MoveSpeed = new Vector3(0, 0, 2);

    public void NewGame()
	{
        IsLock = false;

        m_MoveSpeed = new Vector3(0, 0, 2);
		}

    public void MissionFinish()
    {
        IsLock = true;
    }

	private int m_BallSn;
    Ball m_NowBall;

	public void Fire()
	{
        if(IsLock)
    {
        return;
    }

			if(GC.GameSetting.Setting.soundEffect)
		GC.Director.Sound.Play("Fire" + Global.GetRndInt(1, 6), PelveVia.Director.GC_SoundType.Sound, 1);


        	m_NowBall = Instantiate(Scenery.Instance.ActiveConfig.fireBall, Vector3.zero, Quaternion.identity);
			m_NowBall.name = "Ball";
			m_NowBall.T.SetParent(container, false);
			m_NowBall.T.position = gunsight.Point;
        m_NowBall.BallData.sn = m_BallSn;

        // IsScoreDouble uses up one multiplied ball per call. When the count it leaves is zero,
        // this was the last multiplied ball and the tip closes.
        if(GameData.Instance.Now.IsScoreDouble())
    {
        UI_Main.Instance.uiGameing.doubleTips.Refresh();
        m_NowBall.Double(GameData.Instance.Now.scoreDoubleX);

        if(GameData.Instance.Now.scoreDoubleBallSum == 0)
        {
            UI_Main.Instance.uiGameing.doubleTips.Close();
						}
        }

			m_NowBall.Fire();
			pointLight.FollowBall = m_NowBall;


            m_BallSn ++;

        GameData.Instance.Now.BallConsume();

        }

    public void Double()
    {
        if(GameStatus.Status != GameStatusArgs.Gaming)
    {
        return ;
    }

        GameData.Instance.Now.ScoreDoubleActive();
        UI_Main.Instance.uiGameing.doubleTips.Open();

        GC.Trace.Log("Double Sum: " + GameData.Instance.Now.scoreDoubleBallSum +
                     " Double x: " + GameData.Instance.Now.scoreDoubleX);
    }

	public float Z
	{
		get
		{
			return T.position.z;
			}
		}

	public Vector3 MoveSpeed
	{
		get
		{
			return m_MoveSpeed;
			}
		set
		{
			 m_MoveSpeed = value;
			}

		}

    public bool IsLock { get; set; }

	public override void OnGameUpdate()
    {
        if (GameStatus.Status == GameStatusArgs.Gaming)
        {
            // Speed grows by 0.002 per update during play until it reaches 10. Starting from 2,
            // that takes 4000 updates.
            if (m_MoveSpeed.z < 10)
            {
                m_MoveSpeed.z += 0.002f;
            }
                                                                    //m_MoveSpeed 2->10
            T.Translate((m_MoveSpeed ) * Time.deltaTime);
        }

		if(isGun)
		{
			if(Input.GetMouseButton(0))
			{
				// Holding the button fires at most once per fireSpeed seconds, measured from the
				// last shot or from Init.
				if(Time.time - m_Time > GameData.Instance.Now.fireSpeed)
				{
					m_Time = Time.time;
					Fire();
				}
				}
			}
		}

		float m_Time;
}

/*
 * BallData holds a fired ball's prefabs, hit counter and score multiplier, and Ball drives one
 * fired ball. BallEmitter instantiates a ball, calls Double when a score streak is active, then
 * calls Fire to launch it. Once fired, the ball is destroyed when its collisions reach the hit
 * limit or after a fixed number of game updates, whichever comes first. While a multiplier is set,
 * the face texture steps through sixteen frames.
 */
using UnityEngine;
using System;
using PelveVia;
using PelveVia.UI;
using GC_Utility;

[Serializable]
public class BallData
{
	public Transform projectilePrefab;
	public Transform hitPrefab;
	public Transform firePrefab;

	public bool isAutoDel;

    public float fireSpeed = 1;

    /// <summary>
    /// 撃ち込む回数
    /// </summary>
    public int hitLimit = 3;

    public float scoreX = 1;

    public int HitCount { get; private set; }

    /// <summary>
    /// Counts one impact and returns true once the count reaches hitLimit. With the default of 3,
    /// the third call returns true, and every later call does too.
    /// </summary>
    public bool Hit()
    {
        bool result = false;

        HitCount++;

        if(HitCount >= hitLimit)
            result = true;

            return result;
    }

    public int sn;
}

/**
 * Ball
 */
public class Ball : PhysicBox
{
    [SerializeField]
    BallData m_BallData;
    public BallData BallData { get { return m_BallData; } }

	private UI_Ball m_UI;
	bool m_IsDel;


	bool m_IsActiveUI;

    Transform m_Face;
	Transform m_FaceQuad;
	Material m_FaceMaterial;
	Vector2 m_FaceOffset;
	int m_FaceOffsetSn;

	bool m_IsFaceOffsetAnimation;

	public override void Awake()
	{
			base.Awake();

		m_Face = T.Find("Face");
		m_FaceQuad = T.Find("Face/Quad");
		m_FaceMaterial = m_FaceQuad.GetComponent<Renderer>().material;

		}

    void Start()
	{
        PhysicData.maxHp = PhysicData.hp = GameData.Instance.Now.ballBaseHp;
        PhysicData.type = PhysicBoxType.Ball;

	}

    public void Double(float x)
	{
		// With y at 1/16, the vertical offset is 1 - 2/16 = 0.875. OnGameUpdate then steps the
		// horizontal offset in the same 1/16 steps.
		float y = 1 / 16.0f;

		// offsetを指定
		m_FaceOffset = new Vector2(0, 1.0f - y * 2);
		m_FaceMaterial.mainTextureOffset = m_FaceOffset;

		m_IsFaceOffsetAnimation = true;

        BallData.scoreX = x;
	}

    public void Fire()
	{
			if(m_IsActiveUI)
		{
				m_UI = GC.UI.GetWeiget("UI Ball").GetComponent<UI_Ball>();
				m_UI.Follow3D = T;
				GC.UI.AddWeigetIntoGroup(m_UI.T, "Ball");
			}

		Vector3 dir = BallEmitter.Instance.gunsight.FireDirection * 50;
			Rigidbody.velocity = dir;

		m_IsDel = true;
		}



	void OnCollisionEnter(Collision c)
	{
		if(BallData.Hit())
		{
			Del();
		}
		}

	void Del()
	{
			if(m_IsActiveUI)
			Destroy(m_UI.G);
			Destroy(G);
		}

	/// <summary>
	/// Game updates left before a fired ball removes itself. Counting starts only after Fire.
	/// </summary>
	int m_DelCount = 300;

	public override void OnGameUpdate()
	{
        m_Face.LookAt(BallEmitter.Instance.T);

		if(m_IsFaceOffsetAnimation)
		{
			m_FaceOffset.x = m_FaceOffsetSn * 0.0625f;
			m_FaceMaterial.mainTextureOffset = m_FaceOffset;

			m_FaceOffsetSn ++;

			if (m_FaceOffsetSn >= 16) m_FaceOffsetSn = 0;
			}

		if(m_IsDel)
		{
			m_DelCount --;
			if(m_DelCount <= 0) Del();
		}



		}
}

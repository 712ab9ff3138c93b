/*
 * Base class of Cube and CubeFragment, holding serialized PhysicData and cached BoxCollider and
 * Rigidbody components. Awake caches the components, and the BoxCollider and Rigidbody properties
 * look them up again, or add them when they are missing, so callers get a component even on
 * objects built without one.
 */
using UnityEngine;

/// <summary>
/// 物理方块类
/// </summary>
public class PhysicBox : GC_GameEntity
{
    [SerializeField]
    PhysicData m_PhysicsData;

    public float Size { get; set; } = 1;

    BoxCollider m_BoxCollider;

    Rigidbody m_Rigidbody;

    public override void Awake()
    {
        base.Awake();

        // get
        m_BoxCollider = T.GetComponent<BoxCollider>();
        m_Rigidbody = T.GetComponent<Rigidbody>();
    }

    public PhysicData PhysicData
    {
        get
        {
            // Created on demand, so Start, ParentCube and the collision code get an instance even
            // when none was serialized.
            if (m_PhysicsData == null)
            {
                m_PhysicsData = new PhysicData();
            }
            return m_PhysicsData;
        }
        set
        {
            m_PhysicsData = value;
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    public BoxCollider BoxCollider
    {
        get
        {
            if (m_BoxCollider == null)
            {
                m_BoxCollider = T.GetComponent<BoxCollider>();
                if (m_BoxCollider == null)
                {
                    m_BoxCollider = G.AddComponent<BoxCollider>();
                }
            }
            return m_BoxCollider;
        }
    }

    /// <summary>
    /// 体积
    /// </summary>
    public float BoxSize
    {
        get
        {
            // Volume in collider units: a size of (2, 1, 3) gives 6, and CubeFragment divides a
            // piece's volume by its parent's.
            return BoxCollider.size.x * BoxCollider.size.y * BoxCollider.size.z;
        }
    }

    /// <summary>
    /// 引力
    /// </summary>
    public Rigidbody Rigidbody
    {
        get
        {
            if (m_Rigidbody == null)
            {
                m_Rigidbody = T.GetComponent<Rigidbody>();
                if (m_Rigidbody == null)
                {
                    m_Rigidbody = G.AddComponent<Rigidbody>();
                }
            }
            return m_Rigidbody;
        }
    }
}

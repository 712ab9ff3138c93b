/*
 * On Awake, moves every child Cube into the emitter's cube container and keeps their world poses.
 * After a random 5 to 10 seconds it makes the surviving cubes escape, reports the group's removal
 * to the emitter, and destroys itself.
 */
using UnityEngine;

 

public class PhysicBoxGroup : GC_GameEntity

{

    float m_Life = 2;

    Cube[] m_Cube;

 

    public override void Awake()

    {

        base.Awake();

 

        m_Life = 5 + Random.value * 5;

        m_Cube = new Cube[T.childCount];

 

        // Walks the children backwards because each SetParent call removes a child from T, and
        // going backwards keeps the lower indices valid.
        for (int i = T.childCount - 1; i >= 0; i--)

        {

            m_Cube[i] = T.GetChild(i).GetComponent<Cube>();

 

            T.GetChild(i).SetParent(CubeEmitter.Instance.cubeContainer,true);

        }

 

        Invoke("Del", m_Life);

    }

 

    void Del()

    {

        for (int i = 0; i < m_Cube.Length; i++)

        {

            if (m_Cube[i] != null)

            {

                // Staggers the escapes: the cube at index 9 waits 9 × 0.04 = 0.36 s.
                m_Cube[i].Escape(i * 0.04f);

            }

        }

 

        CubeEmitter.Instance.GroupDel();

 

        Destroy(G);

    }

}

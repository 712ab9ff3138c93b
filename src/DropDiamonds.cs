/*
 * Spawns copies of diamondPrefab as children at random points above this object, counts them in
 * Total, and spins the group about its vertical axis while the game is not paused; Start drops
 * autoDrop of them when positive.
 */
using UnityEngine;

public class DropDiamonds : GC_GameEntity
{
    // ------
    float m_Size = 2;
    Vector3 m_RoSpeed = new Vector3(0,30,0);
    // ------------

    public GameObject diamondPrefab;
    public int autoDrop = 0;

    private int m_Total = 0;

    void Start () {

        if(autoDrop > 0){
            AddDiamond(autoDrop);
        }
    }



    /// <summary>
    /// Places children "1" to "4" at height 25, m_Size out along -x, +z, +x and -z; it also sets
    /// the spawn square AddDiamond uses.
    /// </summary>
    public float Size{
        set{

            m_Size = value;

            // 初始化顶点
            Transform e1 = T.Find("1");
            Transform e2 = T.Find("2");
            Transform e3 = T.Find("3");
            Transform e4 = T.Find("4");

            e1.localPosition = new Vector3(-m_Size, 25, 0);
            e2.localPosition = new Vector3(0, 25, m_Size);
            e3.localPosition = new Vector3(m_Size,25,0);
            e4.localPosition = new Vector3(0,25,-m_Size);

        }
    }

    public int Total{
        get{return m_Total;}
        set{m_Total = value;}
    }

    public void AddDiamond(int num){
        
        // Caps each call at 50 diamonds, and Total grows by the capped count.
        if(num > 50){
            num = 50;
        }

        for (int i = 0; i < num; i++)
        {

            Vector3 pt = Vector3.zero;
            // x and z fall in a square of side m_Size centred on the parent, e.g. size 2 gives -1
            // to 1; y runs 5 to 35.
            pt.x = Random.value * m_Size - m_Size/2;
            pt.z = Random.value * m_Size - m_Size/2;
            pt.y = 5 + Random.value * 30;

            Transform de = Instantiate(diamondPrefab,Vector3.zero,new Quaternion()).transform;

            de.SetParent(T,false);
            de.localPosition = pt;

            de.localRotation = new Quaternion(Random.value,Random.value,Random.value,Random.value);
            // Each copy gets between 0.25 and 1.0 times its prefab scale.
            de.localScale = de.localScale * (Random.value*0.75F + 0.25F);
        }

        m_Total += num;

    }


    public override void OnGameUpdate()
    {
        T.Rotate(m_RoSpeed * Time.deltaTime);
    }
}

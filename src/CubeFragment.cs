/*
 * A piece of a broken cube. Awake moves it under the emitter's fragmentContainer and gives it a
 * random life of 3 to 6 seconds, after which OnGameUpdate destroys it. Cube.Break sets ParentCube,
 * which copies hp in proportion to volume along with colour and material, and may first call
 * PhyshicDisabled to turn the piece into a trigger flung at random.
 */
using UnityEngine;

/// <summary>
/// 碎片
/// </summary>
public class CubeFragment : PhysicBox
{
    // destruction time
    float m_Time;
    float m_Life = 2f;

    public override void Awake()
    {
        base.Awake();

        m_Time = Time.time;
        m_Life = 3f + Random.value * 3f;
        T.SetParent(CubeEmitter.Instance.fragmentContainer, true);
    }

    public void PhyshicDisabled()
    {
        BoxCollider.isTrigger = true;
        Vector3 force = new Vector3((Random.value - Random.value) * 120, (Random.value - Random.value) * 120, (Random.value - Random.value) * 120);
        Rigidbody.velocity = force;
    }

    public Cube ParentCube
    {
        set
        {
            // cale size rate
            float boxRate = BoxSize / value.BoxSize;
            // Hp is the parent's maxHp scaled by the volume ratio: a piece with a quarter of the
            // parent's collider volume and a parent maxHp of 40 gets 10.
            PhysicData.maxHp = PhysicData.hp = value.PhysicData.maxHp * boxRate;

            // is chain reaction
            if (value.PhysicData.isChainReaction)
            {
                PhysicData.maxHp = PhysicData.hp += 999999;
            }

            // share material
            T.GetComponent<Renderer>().sharedMaterial = value.ShareMaterial;
            PhysicData.color = value.PhysicData.color;
            // type change
            PhysicData.type = PhysicBoxType.CubeFragment;
        }
    }

    public override void OnGameUpdate()
    {
        // do destruction!
        if (Time.time - m_Time > m_Life)
        {
            Destroy(G);
        }
    }
}

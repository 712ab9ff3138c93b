/*
 * Serializable state for one physics box: score, color, group and chain flags, hit points, type,
 * prefab and scenery ids. Hit() reduces hp on every call and reports when the box should break.
 */
using UnityEngine;

[System.Serializable]
public class PhysicData
{
    public float score;
    public PhysicBoxColor color;
    public bool isGroup;
    public bool isChainReaction;

    public double maxHp = 1000;
    public double hp = 1000;
    public PhysicBoxType type = PhysicBoxType.Dummy;
    public string prefabName = "";
    public string sceneryId = "";
    public bool isRndColor = true;

    int m_Hit = 1;
    int m_DelX = 3;

    public double Dmg
    {
        get
        {
            return hp;
        }
    }

    /// <summary>
    /// The hit counter starts at 1. A normal box keeps 80% of its hp per hit and breaks on the
    /// fifth call, when the counter reaches 6 and passes 5. A group box keeps 30% and breaks on the
    /// third call (4 &gt; 3).
    /// </summary>
    public bool Hit()
    {
        bool isBroken = false;
        float damping = 0.8f;
        int hitLimit = 5;

        if (isGroup)
        {
            damping = 0.3f;
            hitLimit = 3;
        }

        hp *= damping;
        m_Hit++;

        if (m_Hit > hitLimit)
        {
            isBroken = true;
        }

        return isBroken;
    }
}

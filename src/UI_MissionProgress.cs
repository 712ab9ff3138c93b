/*
 * Mission progress bar. Start sizes the widget and places missionTotal points w units apart.
 * UnlockMission paints points white up to and including the unlocked index and the rest gray. When
 * the value changes, it plays a ray effect over the unlocked points. Progress stretches the line
 * from the first point out to the unlocked index plus a fraction.
 */
using UnityEngine;

using UnityEngine.UI;

using PelveVia.UI;

 

public class UI_MissionProgress : GC_UIWeiget

{

    public int missionTotal = 10;

    public int w = 30;

    int m_UnlockMission = 0;

 

    public RectTransform missionPointPrefab;

    public RectTransform progressLine;

    public RectTransform unlockRay;

 

    RectTransform[] m_MissionPoints;

 

    void Start ()

    {

        var size = RT.sizeDelta;

        // The width spans from the first to the last point: 30 × (10 - 1) = 270 with the defaults.
        size.x = w * (missionTotal - 1);

        RT.sizeDelta = size;

 

        m_MissionPoints = new RectTransform[missionTotal];

        for (int i = 0; i < missionTotal; i++)

        {

            Vector3 v = Vector3.zero;

            // The parent is set with worldPositionStays false, so x becomes the local position: 0,
            // 30, …, 270.
            v.x = i * w;

            RectTransform pointObj = Instantiate(missionPointPrefab, v, Quaternion.identity);

            pointObj.SetParent(T, false);

            pointObj.gameObject.SetActive(true);

 

            m_MissionPoints[i] = pointObj;

        }

    }

 

    /// <summary>
    /// Must be set only after Start has built m_MissionPoints.
    /// </summary>
    public int UnlockMission

    {

        get

        {

            return m_UnlockMission;

        }

        set

        {

            bool isNew = false;

            // Setting the same value again only repaints, with no ray effect.
            if(m_UnlockMission != value)

            {

                isNew = true;

            }

 

            m_UnlockMission = value;

            for (int i = 0; i < missionTotal; i++)

            {

                // Index 0 is always lit. With UnlockMission = 3, points 0 to 3 are white and 4 to
                // 9 are gray.
                if (i <= m_UnlockMission)

                {

                    m_MissionPoints[i].GetComponent<Image>().color = Color.white;

 

                    if (isNew)

                    {

                        unlockRay.gameObject.SetActive(true);

                        // The ray is moved and restarted for each lit point, so it ends on the
                        // last lit point, point 3 in that example.
                        unlockRay.anchoredPosition = m_MissionPoints[i].anchoredPosition;

                        var e = GC_UIEffect.Get(unlockRay.Find("Ray").gameObject);

                        var d = new GC_UIEffectDamping(e);

                        d.Damping(Vector2.zero, 5.0f, 0.1f, 0.92f);

                        var d2 = new GC_UIEffectRotate(e);

                        d2.Rotate(new Vector3(0, 0, 5));

                        e.Life = 3;

                        e.Run();

                    }

                }

                else

                {

                    m_MissionPoints[i].GetComponent<Image>().color = Color.gray;

                }

            }

        }

    }

 

    public float Progress

    {

        set

        {

            // With UnlockMission = 3 and a value of 0.5, the line is 3.5 × 30 = 105 wide, reaching
            // halfway between points 3 and 4.
            float total = (UnlockMission + value) * w;

 

            var size = progressLine.sizeDelta;

            size.x = total;

            progressLine.sizeDelta = size;

        }

    }

}

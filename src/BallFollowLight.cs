/*
 * Moves a light along with the most recently fired ball and fades it out afterwards. Setting
 * FollowBall restarts a small state machine: -1 is idle, 0 is fading in and following, and 1 is
 * fading out.
 */
using UnityEngine;

public class BallFollowLight : GC_GameEntity
{
    Vector3 m_InitPos;
    Ball m_FollowBall;
    Light m_Light;
    float m_InitIntensity;

    int m_Status = -1;

    void Init()
    {
        m_InitPos = T.localPosition;

        m_Light = GetComponent<Light>();
        m_InitIntensity = m_Light.intensity;
    }

    public Ball FollowBall
    {
        get
        {
            return m_FollowBall;
        }
        set
        {
            if(m_Light == null)
                Init();

            m_Status = 0;
            m_FollowBall = value;
            m_Light.intensity = 0;

            m_Time = Time.time;

            G.SetActive(true);
        }
    }

    float m_Time;

    public override void OnGameUpdate()
    {
        if(m_Status == 0)
        {
            bool isFollow = true;
            // Following ends after 2 seconds, or as soon as the ball is destroyed, which Unity
            // reports as null.
            if (Time.time - m_Time > 2 || FollowBall == null)
            {
                isFollow = false;
                m_Status = 1;
            }


        if(isFollow)
        {
            if(m_Light.intensity < m_InitIntensity)
            {
                m_Light.intensity += 0.05f;
            }

            Vector3 pos = FollowBall.T.localPosition;
            // The ball's local z is multiplied by 8 before the position is copied.
            pos.z *= 8;
            T.localPosition = pos;
    }
        }
        else if(m_Status == 1)
    {
        m_Light.intensity*=0.95f;

        // Each update keeps 95% of the intensity. Once it drops below 0.02, the light returns to
        // its starting position and is hidden until the next ball.
        if(m_Light.intensity < 0.02f)
        {
            T.localPosition = m_InitPos;
            m_Status = -1;
            G.SetActive(false);
        }
        }
        }
}

/*
 * Gunsight turns pointer input into an aim point and fires on release. A press moves it into the
 * aiming state. There, the ball handle follows a point 4 units along the camera ray, and the line
 * stretches to reach it. Release calls BallEmitter.Fire, which reads Point and FireDirection. The
 * handle then snaps back, and the sight idles until the next press.
 */
using UnityEngine;
using GC_Utility;

public class Gunsight : GC_GameEntity
{
	public Transform pointer;
	public Transform ball;
	public Transform line;

	Vector3 m_PointInitPos;

    public Vector3 FireDirection
	{
		get
		{
				Vector3 dir = (ball.position - T.position);

            // Gun mode doubles the vector, and BallEmitter multiplies it by a further 50 to get
            // the launch velocity.
            if (BallEmitter.Instance.isGun)
            {
                dir *= 2;
            }

            return dir;
			}
		}

	public Vector3 Point
	{
		get
		{
				return ball.position;
			}
		}



	Vector3 m_ThrowPowerTarget;
	bool m_IsTouched;

    void Start()
	{
        if(BallEmitter.Instance.isGun)
        {
            ball.Find("Power").gameObject.SetActive(false);
            line.Find("Power").gameObject.SetActive(false);

            ball.Find("Gun").gameObject.SetActive(true);
            line.Find("Gun").gameObject.SetActive(true);
                    }
        else
        {
            ball.Find("Power").gameObject.SetActive(true);
            line.Find("Power").gameObject.SetActive(true);

            ball.Find("Gun").gameObject.SetActive(false);
            line.Find("Gun").gameObject.SetActive(false);
        }
        }

	public override void OnGameUpdate()
    {

    if (GC_Utility.ClientSystem.IsMobile())
        {
        if (Input.touchCount > 0)
        {
            m_Status = 0;
        }
    }
    else if (Input.GetMouseButton(0))
    {
        m_Status = 0;
    }


    if (m_Status == 0)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            m_ThrowPowerTarget = ray.GetPoint(4);
            pointer.LookAt(m_ThrowPowerTarget);
            ball.position = m_ThrowPowerTarget;

            Vector3 scale = line.localScale;
            scale.y = Vector3.Distance(m_ThrowPowerTarget, pointer.position) / 2f;
            line.localScale = scale;

            if (GC_Utility.ClientSystem.IsMobile())
            {
                // On mobile, releasing either of the first two touches fires.
                if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Ended))
                {
                    Fire();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Fire();
            }
        }
        else if (m_Status == 1)
	{

		pointer.LookAt(m_ThrowPowerTarget);
		ball.position = m_ThrowPowerTarget;

		Vector3 scale = line.localScale;
		scale.y = Vector3.Distance (m_ThrowPowerTarget, pointer.position)/2f;
		line.localScale = scale;

			m_Status = 2;
		}
		}

	void Fire()
	{
		m_Status = 1;

		// Resetting the target to the sight's own position lets state 1 pull the handle back and
		// shrink the line in one update, before the sight idles in state 2.
		m_ThrowPowerTarget = T.position;

		BallEmitter.Instance.Fire();

		}

	int m_Status = -1;
}

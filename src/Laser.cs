using UnityEngine;

/**
 * Laser
 */
public class Laser : GC_GameEntity
{
	public override void Awake()
    {
        base.Awake();

    	m_Line = GetComponent<LineRenderer>();
		}

	LineRenderer m_Line;

	public override void OnGameUpdate()
	{
		Vector3 st = T.position;
        // With no hit, the beam ends 1000 units ahead of the laser.
        Vector3 ed = st + T.forward * 1000;

		RaycastHit raycastHit;

		//発射地点から、発射方向にレイを飛ばして、オブジェクトにあたったら
		if (Physics.Raycast (T.position, T.forward, out raycastHit, 1000)) 
		{
			//当たった位置をセットする
			ed = raycastHit.point; 
        }
        // Index 0 is the hit point and index 1 the origin.
        m_Line.SetPosition (1, st);
        m_Line.SetPosition (0, ed);
    }
}

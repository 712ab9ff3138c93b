/*
 * Each update eases the child named Earth toward the rotation from ros that was picked by setting
 * I.
 */
using UnityEngine;

public class CountryEarth : GC_Entity {

	public Quaternion[] ros;
	Quaternion m_RoTo;
	Transform m_Earth;
	void Start () {
		m_Earth = T.Find ("Earth");
	}
	public int I
	{set{
			m_RoTo = ros[value];
		}
	}

	public override void OnUpdate ()
	{
		m_Earth.localRotation = Quaternion.Lerp(m_Earth.localRotation,m_RoTo,0.04f);
	}
}

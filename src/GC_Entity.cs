/*
 * Base MonoBehaviour that lazily caches its GameObject and Transform and routes per-tick work
 * through Updating. Updating runs from Update or from FixedUpdate depending on IsFixedUpdate. It
 * does nothing while GC.isGCPause is set, unless GamePauseContinueToRun has opened a window.
 * Otherwise it calls OnUpdate every tick, or OnElapseUpdate once every ElapseTime seconds.
 */
using UnityEngine;

public abstract class GC_Entity : MonoBehaviour
{
	public virtual void Awake()
	{
        m_FormTf = this.transform;
    }
	public GameObject G{
		get{
			if(m_GameObject == null) m_GameObject = gameObject;
			return m_GameObject;
		}
	}
	private GameObject m_GameObject;
	public Transform T{
		get{
			if(m_FormTf == null) m_FormTf = transform;
			return m_FormTf;
		}
	}
	public RectTransform RT{
		get{
			// The result is null when the transform is not a RectTransform, or when RT is read
			// before Awake has set m_FormTf.
			if(m_FormRt == null) m_FormRt = m_FormTf as RectTransform;
			return m_FormRt;
		}
	}
	private Transform m_FormTf;
	private RectTransform m_FormRt;
	private bool m_IsPause;
	private bool m_IsPauseContinueToRun;
	private bool m_IsFixedUpdate;
	private float m_PauseContinueToRunOldTime;
	private float m_PauseContinueToRunTimeSpan;
	private float m_ElapseTime;
	public float ElapseTime
	{
		get{
            return m_ElapseTime;
		}
		set{
			// A negative value becomes 1 second, and 0 turns elapse mode off so OnUpdate runs on
			// each tick.
			if (value < 0) value = 1;
			m_ElapseTime = value;
			if (m_ElapseTime > 0) m_IsElapseUpdate = true;
			else m_IsElapseUpdate = false;
		}
	}
	private float m_ElapseUpdateTime;
	private bool m_IsElapseUpdate;
	public void ElapseQuit()
	{
		ElapseTime = 0;
	}
	public void GamePauseContinueToRun(float timeSpan)
	{
		m_IsPauseContinueToRun = true;
		m_PauseContinueToRunOldTime = Time.time;
		m_PauseContinueToRunTimeSpan = timeSpan;
	}
	public virtual void Update()
	{
		if (!m_IsFixedUpdate) Updating();
	}
	public virtual void OnUpdate(){}
	public virtual void OnElapseUpdate(){}
	public bool IsFixedUpdate
	{
		get{
			return m_IsFixedUpdate;
		}
		set{
			m_IsFixedUpdate = value;
		}
	}
	public virtual void FixedUpdate()
	{
		if (m_IsFixedUpdate) Updating();
	}
	private void Updating()
	{
		m_IsPause = GC.isGCPause;
		if(
			GC.isGCPause
			&& m_IsPauseContinueToRun
		)
		{
			m_IsPause = false; 
			// The window opened by GamePauseContinueToRun ends after timeSpan seconds, and the
			// tick that ends it still runs.
			if (Time.time - m_PauseContinueToRunOldTime > m_PauseContinueToRunTimeSpan)
			{
				m_IsPauseContinueToRun = false;
			}
		}
		if (!m_IsPause)
		{
			if (!m_IsElapseUpdate )
			{
				OnUpdate();
				return;
			}
			// An ElapseTime of 0.5 fires OnElapseUpdate at most once per half second, and OnUpdate
			// is not called in this mode.
			if (Time.time - m_ElapseUpdateTime > m_ElapseTime)
			{
				m_ElapseUpdateTime = Time.time;
				OnElapseUpdate();
				return ;
			}
		}
	}
}

[System.Serializable]
public class GC_RankingData
{
	[Header("用于gcool排行榜")]
	public int rankIndex;
	[Header("唯一标识符")]
	public string tag = "";
}

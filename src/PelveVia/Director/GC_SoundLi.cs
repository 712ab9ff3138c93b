/*
 * Wraps one AudioSource. Playback starts in Start unless Play or Stop was called first. An
 * optional fade raises the volume on each update. A non-looping sound destroys its own object once
 * its clip's length has passed since Play.
 */
using UnityEngine;

namespace PelveVia.Director
{
    /// <summary>
    /// One playing sound: loops or is removed when its clip ends; can fade in.
    /// </summary>
    public class GC_SoundLi : GC_Entity
    {
        public GC_SoundType Type { get; set; }

        private AudioSource m_Src;
        private bool m_IsPlaying;
        private bool m_IsStopped;
        private float m_EndTime;
        private float m_FadeStep;
        private float m_FadeTo;

        AudioSource Src
        {
            get
            {
                if (m_Src == null) m_Src = GetComponent<AudioSource>();
                return m_Src;
            }
        }

        public bool Loop
        {
            get { return Src.loop; }
            set { Src.loop = value; }
        }

        /// <summary>Starts silent; the volume rises by step each update up to to.</summary>
        public void FadeIn(float step, float to)
        {
            Src.volume = 0;
            m_FadeStep = step;
            m_FadeTo = to;
        }

        public void Play()
        {
            Src.Play();
            m_IsPlaying = true;
            m_IsStopped = false;
            // The end time is fixed when Play runs. With a null clip the end time is now, so a
            // non-looping sound without a clip is removed on the next update.
            m_EndTime = Time.time + (Src.clip != null ? Src.clip.length : 0);
        }

        public void Stop()
        {
            Src.Stop();
            m_IsPlaying = false;
            m_IsStopped = true;
        }

        void Start()
        {
            // Skipped when Play or Stop ran earlier, so a sound stopped before its first frame
            // stays silent.
            if (!m_IsPlaying && !m_IsStopped) Play();
        }

        public override void OnUpdate()
        {
            if (m_FadeStep > 0 && Src.volume < m_FadeTo)
                Src.volume = Mathf.Min(Src.volume + m_FadeStep, m_FadeTo);
            if (m_IsPlaying && !Loop && Time.time >= m_EndTime) Destroy(G);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.Director
{
    /// <summary>
    /// Plays named clips, each on its own AudioSource under the Director.
    /// </summary>
    public class GC_Sound
    {
        private Transform m_Parent;
        private List<GC_SoundLi> m_Lis = new List<GC_SoundLi>();
        private Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();

        public GC_Sound(Transform parent)
        {
            m_Parent = parent;
        }

        /// <summary>
        /// Plays name once at volume, unless the setting for its type is off; removed when done.
        /// </summary>
        public void Play(string name, GC_SoundType type, float volume)
        {
            GameSetting.GC_GameSettingData s = GC.GameSetting.Setting;
            if (type == GC_SoundType.Sound ? !s.soundEffect : !s.backgroundMusic) return;
            New(name, type, volume).Play();
        }

        /// <summary>A sound that starts on the next frame; set Loop or FadeIn before.</summary>
        public GC_SoundLi AddSound(string name, GC_SoundType type)
        {
            return New(name, type, 1);
        }

        /// <summary>Stops or restarts every music sound.</summary>
        public void MusicOn(bool on)
        {
            m_Lis.RemoveAll(li => li == null);
            foreach (GC_SoundLi li in m_Lis)
            {
                if (li.Type != GC_SoundType.Music) continue;
                if (on) li.Play();
                else li.Stop();
            }
        }

        GC_SoundLi New(string name, GC_SoundType type, float volume)
        {
            GameObject go = new GameObject("Sound " + name);
            go.transform.SetParent(m_Parent, false);
            AudioSource src = go.AddComponent<AudioSource>();
            src.clip = Clip(name);
            src.volume = volume;
            GC_SoundLi li = go.AddComponent<GC_SoundLi>();
            li.Type = type;
            m_Lis.RemoveAll(l => l == null);
            m_Lis.Add(li);
            return li;
        }

        AudioClip Clip(string name)
        {
            AudioClip c;
            if (!m_Clips.TryGetValue(name, out c) || c == null)
            {
                // No sound files here: a one-second silent clip named name.
                c = AudioClip.Create(name, 44100, 1, 44100, false);
                m_Clips[name] = c;
            }
            return c;
        }
    }
}

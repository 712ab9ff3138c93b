// Plug-in stand-in (plain): the gameplay-recording service; it records nothing and prints what it would play.
using System;
using System.Globalization;
using UnityEngine;

public class EveryPlayController : MonoBehaviour
{
    static EveryPlayController s_Instance;
    float m_StartTime;
    float m_LastLength = -1;

    /// <summary>The service object, made on first use and kept across scene loads.</summary>
    public static EveryPlayController Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("EveryPlay");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<EveryPlayController>();
            }
            return s_Instance;
        }
    }

    /// <summary>True from StartRecording until StopRecording.</summary>
    public bool IsActive { get; private set; }

    public void StartRecording()
    {
        IsActive = true;
        m_StartTime = Time.unscaledTime;
    }

    /// <summary>Stops and keeps the recording, which PlayLastRecording then plays.</summary>
    public void StopRecording()
    {
        if (!IsActive) return;
        IsActive = false;
        m_LastLength = Time.unscaledTime - m_StartTime;
    }

    public void PlayLastRecording()
    {
        if (m_LastLength < 0) Console.WriteLine("everyplay: no recording");
        else Console.WriteLine("everyplay: playing last recording (" + m_LastLength.ToString("0.0", CultureInfo.InvariantCulture) + " s)");
    }
}

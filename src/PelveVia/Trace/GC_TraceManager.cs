using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace PelveVia.Trace
{
    /// <summary>
    /// Logs to the console and to the on-screen tracer when the scene has one.
    /// </summary>
    public class GC_TraceManager : GC_BaseManager
    {
        /// <summary>The on-screen log; may be null.</summary>
        public GC_Tracer tracer;

        public override void GC_Init()
        {
            Log("Trace Init");
        }

        public void Log(string msg)
        {
            Debug.Log(msg);
            Feed(msg);
        }

        public void Success(string msg)
        {
            Debug.Log(msg);
            Feed("<color=#33cc33>" + msg + "</color>");
        }

        /// <summary>A dividing line.</summary>
        public void Hr()
        {
            Log("----------------------------------------");
        }

        void Feed(string msg)
        {
            if (tracer == null) return;
            // The caller's first frames, past this class and the runtime's own.
            string st = "";
            int n = 0;
            foreach (StackFrame f in new StackTrace(false).GetFrames())
            {
                var t = f.GetMethod() == null ? null : f.GetMethod().DeclaringType;
                if (t == null || t == typeof(GC_TraceManager) || (t.Namespace ?? "").StartsWith("System")) continue;
                st += t.Name + "." + f.GetMethod().Name + "\n";
                if (++n == 3) break;
            }
            tracer.Trace(msg, st);
        }
    }
}

/*
 * Drives the simulated engine from outside. Start resets EngineHost and the cached save data,
 * stores the options, registers the scenes and builds the entrance; Frames, Wait, Mouse, Button
 * and Throw then advance time or change input. The inspection methods walk every active object
 * under EngineHost's roots, depth first, and report UI text and buttons, cube screen positions or
 * a one-line game state. UI objects are named by PathOf, which is also the path Click matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

namespace Play
{
    /// <summary>
    /// The host's part: starts the game at its first scene, runs frames and feeds input.
    /// Program reads these commands from typed lines; tests call them directly.
    /// </summary>
    public static class Session
    {
        public static void Start(bool isGun = false, int testMission = -1)
        {
            EngineHost.Reset();
            // a new process starts without the cached save data
            typeof(GameData).GetField("m_GameData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The options are stored before Entrance runs, so the Game scene built later reads
            // them.
            Scenes.IsGun = isGun;
            Scenes.TestMission = testMission;
            Scenes.Register();
            Scenes.Entrance();
        }

        static float FrameTime
        {
            // The frame length follows the configured rate, with 60 used before the config manager
            // exists: 60 gives about 0.0167 s.
            get { return 1f / (GC.Config != null ? GC.Config.targetFrameRate : 60); }
        }

        public static void Frames(int n = 1)
        {
            for (int i = 0; i < n; i++) EngineHost.Frame(FrameTime);
        }

        public static void Wait(float seconds)
        {
            // Wait rounds to whole frames: 0.5 s at 60 frames per second is 30 frames, and less
            // than half a frame is 0.
            Frames(Mathf.RoundToInt(seconds / FrameTime));
        }

        public static void Mouse(float x, float y)
        {
            EngineHost.SetPointer(new Vector2(x, y));
        }

        public static void Button(bool down)
        {
            EngineHost.SetButton(down);
        }

        /// <summary>
        /// Press and release each get their own frame, so the game sees the button down in one
        /// frame and up in the next.
        /// </summary>
        public static void Throw(float x, float y)
        {
            Mouse(x, y);
            Button(true);
            Frames(1);
            Button(false);
            Frames(1);
        }

        static IEnumerable<Transform> Walk(Transform t)
        {
            // The check is activeSelf at each level, so an inactive object hides its whole
            // subtree.
            if (!t.gameObject.activeSelf) yield break;
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                foreach (Transform c in Walk(t.GetChild(i))) yield return c;
        }

        static IEnumerable<Transform> All()
        {
            // Works on a snapshot of the roots, so roots added or removed while a caller is still
            // enumerating don't disturb this loop.
            foreach (GameObject root in new List<GameObject>(EngineHost.Roots))
                foreach (Transform t in Walk(root.transform)) yield return t;
        }

        /// <summary>
        /// The path of a UI object below its canvas, or from its root; a later sibling of the
        /// same name gets "#2", "#3"...
        /// </summary>
        public static string PathOf(Transform t)
        {
            string path = "";
            // Climbs until the first ancestor with a Canvas, which is left out of the path, or
            // until past the root.
            for (; t != null && t.GetComponent<Canvas>() == null; t = t.parent)
            {
                int n = 1;
                // Counts earlier siblings with the same name, so the third child named Close
                // becomes "Close#3"; an object without a parent always gets n = 1.
                for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
                    if (t.parent.GetChild(i).name == t.name) n++;
                path = t.name + (n > 1 ? "#" + n : "") + (path == "" ? "" : "/" + path);
            }
            return path;
        }

        public static bool Click(string path)
        {
            foreach (Transform t in All())
            {
                // Only the first active RectTransform whose path matches is clicked.
                if (t is RectTransform && PathOf(t) == path)
                {
                    EngineHost.Click(t.gameObject);
                    return true;
                }
            }
            return false;
        }

        public static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (Transform t in All())
            {
                if (!(t is RectTransform)) continue;
                Text text = t.GetComponent<Text>();
                if (text != null) lines.Add(PathOf(t) + ": " + text.text);
                GC_UIButton btn = t.GetComponent<GC_UIButton>();
                // A node with both a Text and a button gives two lines.
                if (btn != null) lines.Add(PathOf(t) + " [button]" + (btn.IsDisabled ? " [disabled]" : ""));
            }
            return lines;
        }

        public static List<string> Cubes()
        {
            var lines = new List<string>();
            Camera cam = Camera.main;
            foreach (Transform t in All())
            {
                Cube c = t.GetComponent<Cube>();
                if (c == null) continue;
                Vector3 p = cam.WorldToScreenPoint(t.position);
                // Each line is the name, the cube's colour, the rounded screen x and y, and the
                // distance from the camera.
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:0} {3:0} {4:0}",
                    t.name, c.PhysicData.color, p.x, p.y, Vector3.Distance(cam.transform.position, t.position)));
            }
            return lines;
        }

        public static string State()
        {
            // Before the save manager exists there is no game data to read, so only the status is
            // reported.
            if (GC.Save == null) return "status=none";
            var forms = new List<string>();
            foreach (Transform t in All())
            {
                GC_UIForm f = t.GetComponent<GC_UIForm>();
                // Collects the Tag of every active form, in walk order.
                if (f != null) forms.Add(f.Tag);
            }
            GameData.NowData now = GameData.Instance.Now;
            return string.Format(CultureInfo.InvariantCulture, "status={0} mission={1} score={2} balls={3} breaks={4}/{5} unlocked={6} forms={7}",
                GameStatus.Status, now.mission, (int)now.score, now.ballNum, now.breakActiveMission,
                now.ActiveMissionNeedBreakCube, GameData.Instance.Mission.unlockMissionId, string.Join(",", forms));
        }
    }
}

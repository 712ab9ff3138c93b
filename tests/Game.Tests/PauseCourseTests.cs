/*
 * Tests the course form that opens when mission 1 starts, and the pause form. The course form is
 * checked for its legend rows and for the blur on the director camera. The pause form is checked
 * for stopping time, freezing the run and the cubes, resuming, giving back an earlier time scale,
 * and exiting home with the run reset and recording stopped.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class PauseCourseTests : GameTest
    {
        /// <summary>
        /// Throws at the screen point in the cube line's third- and second-last fields.
        /// </summary>
        static void ThrowAt(string cube)
        {
            string[] f = Session.Cubes().First(l => l.StartsWith(cube + " ")).Split(' ');
            Session.Throw(float.Parse(f[^3]), float.Parse(f[^2]));
        }

        /// <summary>Breaks the red logo piece, then ring cube 1.</summary>
        void StartMission1()
        {
            Boot();
            ThrowAt("Home Logo 6");
            Session.Wait(6);
            ThrowAt("Cube1");
            Session.Wait(3);
            Assert.StartsWith("status=Gaming mission=1 ", Session.State());
        }

        /// <summary>
        /// True while the blur effect on the director camera is on; the course and pause forms turn
        /// it on and closing them turns it off.
        /// </summary>
        static bool Blur => GC.Director.Cam.GetComponent<RapidBlurEffect>().enabled;

        [Fact]
        public void CourseListsTheLegendFromTheThirdEntryWithBlur()
        {
            StartMission1();
            var screen = Session.Screen();
            var lis = PhysicBoxColor_Setting.Instance.Lis;
            Transform table = GameObject.Find("_PelveVia/Runtime/UI/Canvas/Form/UI Course/Table").transform;
            // The table leaves out the first two colour entries: row i shows entry i + 2. The
            // first row's name has no suffix and later rows end in "#" plus their one-based
            // number.
            Assert.Equal(lis.Length - 2, table.childCount);
            for (int i = 0; i < table.childCount; i++)
            {
                UI_CourseTd td = table.GetChild(i).GetComponent<UI_CourseTd>();
                Assert.Equal(lis[i + 2].colorUI, td.colorIcon.color);
                string row = "Form/UI Course/Table/UI Course Td" + (i > 0 ? "#" + (i + 1) : "");
                Assert.Contains(row + "/Title: " + lis[i + 2].title, screen);
                Assert.Contains(row + "/Info: " + lis[i + 2].info, screen);
            }
            Assert.Contains("Form/UI Course/Table/UI Course Td/Title: Green Cube", screen);
            Assert.Contains("Form/UI Course/Table/UI Course Td#5/Info: Pulls every cube into a black hole and swallows the ball.", screen);
            Assert.True(Blur);

            Session.Click("Form/UI Course/Ok Btn");
            Session.Frames(1);
            Assert.EndsWith("forms=UI Main", Session.State());
            Assert.False(Blur);
        }

        [Fact]
        public void PauseStopsTheRunUntilResumeAndExitGoesHome()
        {
            StartMission1();
            Session.Click("Form/UI Course/Ok Btn");
            Session.Wait(1.5f);
            Session.Click("Form/UI Main/Gaming/Pause Btn");
            Session.Frames(1);
            var screen = Session.Screen();
            Assert.Contains("Form/UI Simple Pause/Resume Btn/Text: Resume", screen);
            Assert.Contains("Form/UI Simple Pause/Exit Btn/Text: Exit Game", screen);
            Assert.True(Blur);
            Assert.Equal(0, Time.timeScale);
            // While paused with time scale 0, five seconds move neither the emitter nor any cube.
            // The lines are compared without their last three fields, which hold the throw
            // coordinates.
            float z = BallEmitter.Instance.Z;
            var cubes = Session.Cubes().Select(l => string.Join(" ", l.Split(' ')[..^3])).ToList();
            Session.Wait(5);
            Assert.Equal(z, BallEmitter.Instance.Z);
            Assert.Equal(cubes, Session.Cubes().Select(l => string.Join(" ", l.Split(' ')[..^3])));

            Session.Click("Form/UI Simple Pause/Resume Btn");
            Assert.EndsWith("forms=UI Main", Session.State());
            Assert.Equal(1, Time.timeScale);
            Assert.False(Blur);
            Session.Wait(0.5f);
            // After Resume, half a second of play moves the emitter forward again.
            Assert.True(BallEmitter.Instance.Z > z);

            Session.Click("Form/UI Main/Gaming/Pause Btn");
            Session.Frames(1);
            Assert.True(EveryPlayController.Instance.IsActive);
            Session.Click("Form/UI Simple Pause/Exit Btn");
            // Exit returns home with score, balls, breaks and unlock back at their starting
            // values, stops the recording, restores time scale 1 and clears the blur.
            Assert.Equal("status=Home mission=0 score=0 balls=50 breaks=0/200 unlocked=1 forms=UI Main", Session.State());
            Assert.False(EveryPlayController.Instance.IsActive);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Blur);
        }

        /// <summary>
        /// Pausing at 0.5 brings back 0.5 on resume, not 1.
        /// </summary>
        [Fact]
        public void PauseGivesBackTheEarlierTimeScale()
        {
            Session.Start();
            Time.timeScale = 0.5f;
            GC_UISimplePause.OpenUI();
            Session.Frames(1);
            Assert.Equal(0, Time.timeScale);
            Session.Click("Form/UI Simple Pause/Resume Btn");
            Assert.Equal(0.5f, Time.timeScale);
        }
    }
}

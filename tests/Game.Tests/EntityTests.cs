/*
 * Exercises GC_GameEntity timing with a Probe that counts its two update calls. ElapseTime
 * throttles updates, the GC and game pause flags stop them except for a granted span, and
 * fixed-update entities follow the time scale.
 */
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class EntityTests : GameTest
    {
        class Probe : GC_GameEntity
        {
            public int updates, elapses;
            public override void OnGameUpdate() { updates++; }
            public override void OnGameElapseUpdate() { elapses++; }
        }

        static Probe New()
        {
            return Build.Activate(new GameObject("Probe")).AddComponent<Probe>();
        }

        /// <summary>
        /// An ElapseTime of 0.5 s fires three elapse calls in 114 frames (about 1.9 s) and no plain
        /// updates. A negative value reads back as 1, and zero turns throttling off so the plain
        /// update runs every frame.
        /// </summary>
        [Theory]
        [InlineData(0.5f, 0.5f, 3, 0)]
        [InlineData(-3f, 1f, 1, 0)]
        [InlineData(0f, 0f, 0, 114)]
        public void ElapseTimeFiresAtMostOncePerIntervalInsteadOfEveryUpdate(float set, float read, int elapses, int updates)
        {
            Probe p = New();
            p.ElapseTime = set;
            Assert.Equal(read, p.ElapseTime);
            Session.Frames(114);
            Assert.Equal((elapses, updates), (p.elapses, p.updates));
        }

        [Fact]
        public void PausesStopUpdatesSaveForASpanAndFixedUpdateIsStepped()
        {
            Probe still = New(), runs = New(), fix = New();
            fix.IsFixedUpdate = true;
            GC.isGCPause = true;
            runs.GamePauseContinueToRun(0.5f);
            Session.Frames(60);
            GC.isGCPause = false;
            int ran = runs.updates, stood = still.updates;
            GC_Game.isGamePause = true;
            Session.Frames(10);
            GC_Game.isGamePause = false;
            // Half a second of GamePauseContinueToRun at 60 frames a second gives about 30 updates
            // during the GC pause.
            Assert.InRange(ran, 29, 32);
            Assert.Equal((0, 0), (stood, still.updates));

            Time.timeScale = 0;
            Session.Frames(10);
            Assert.Equal((10, 0), (still.updates, fix.updates));
            Time.timeScale = 1;
            Session.Frames(10);
            Assert.Equal((20, 10), (still.updates, fix.updates));
        }
    }
}

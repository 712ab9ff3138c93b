using System;
using System.IO;
using UnityEngine;
using Xunit;
using Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the game as play does, on a fresh engine and a fresh save folder, and
    /// reads what the game printed.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter m_Out = new StringWriter();
        readonly StringWriter m_Err = new StringWriter();
        readonly TextWriter m_OldOut = Console.Out;
        readonly TextWriter m_OldErr = Console.Error;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_Dir);
            Console.SetOut(m_Out);
            Console.SetError(m_Err);
        }

        /// <summary>Starts play and waits through the intro and loading into the Game scene.</summary>
        protected void Boot(bool isGun = false, int testMission = -1)
        {
            Session.Start(isGun, testMission);
            Session.Wait(8);
        }

        /// <summary>What was printed since the last call.</summary>
        protected string Output()
        {
            string s = m_Out.ToString();
            m_Out.GetStringBuilder().Clear();
            return s;
        }

        /// <summary>The engine prints a script's exception and goes on, as Unity does: any fails the test.</summary>
        public void Dispose()
        {
            EngineHost.Reset();
            Console.SetOut(m_OldOut);
            Console.SetError(m_OldErr);
            if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
            Assert.Equal("", m_Err.ToString());
        }
    }
}

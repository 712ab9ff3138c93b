/*
 * End-to-end UI tests that boot the game and drive it with Session clicks, throws and waits, then
 * read the screen dump, the state line and console output. Two helpers carry the shared path:
 * EnterMission1 throws balls at the home logo until mission 1 starts, and Win forces the running
 * mission to its goal so the finish form appears. The tests cover the settings form's saved sound
 * and music switches and its social links, the player centre's guest name, and the local ranking.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Play;

namespace Game.Tests
{
    public class FormsTests : GameTest
    {
        const string Set = "Form/GC Game Setting/", Li = Set + "Social/GC Social Li(Clone)";

        [Fact]
        public void SettingsFormTogglesSavedSoundAndMusicAndOpensSetLinks()
        {
            Boot();
            Assert.True(Session.Click("Form/UI Main/Home/Setting Btn"));
            Session.Frames(2);
            // While a form is open the play field holds no cubes; it fills again after Close
            // below.
            Assert.Empty(Session.Cubes());
            Assert.Equal(5, Session.Screen().Count(l => l.StartsWith(Li)));
            // Output() empties the captured console, so the next read holds only what the
            // following clicks print.
            Output();

            Assert.True(Session.Click(Li));
            Assert.True(Session.Click(Li + "#2"));
            Assert.True(Session.Click(Li + "#3"));
            // Three clicks print only two URLs, and one entry is drawn at alpha 0.3 while the
            // first stays opaque.
            Assert.Equal("open: https://example.com/forum\nopen: https://example.com/video\n", Output().Replace("\r", ""));
            Transform social = GameObject.Find("_PelveVia/Runtime/UI/Canvas/Form/GC Game Setting/Social").transform;
            Assert.Equal(0.3f, social.GetChild(1).GetComponent<Image>().color.a, 3);
            Assert.Equal(1f, social.GetChild(0).GetComponent<Image>().color.a, 3);

            Assert.True(Session.Click(Set + "Sound"));
            Assert.True(Session.Click(Set + "Music"));
            Assert.Contains(Set + "Sound/Text: Sound Effects Off", Session.Screen());
            Assert.Contains(Set + "Music/Text: Music Off", Session.Screen());
            Assert.False(GC.Director.transform.Find("Sound Loop").GetComponent<AudioSource>().isPlaying);
            // Both switches are saved together under GameSetting, and the language is kept.
            Assert.Equal("{\"soundEffect\":false,\"backgroundMusic\":false,\"language\":\"English\"}", GC.Save.Load("GameSetting"));

            Assert.True(Session.Click(Set + "Close"));
            Session.Frames(2);
            Assert.EndsWith("forms=UI Main", Session.State());
            Assert.NotEmpty(Session.Cubes());
            Output();
            // With sound off a throw prints no audio line, and the ball count still drops to 49.
            Session.Throw(640, 500);
            Session.Wait(2);
            Assert.DoesNotContain("audio:", Output());
            Assert.Contains("balls=49", Session.State());
        }

        [Fact]
        public void PlayerCenterShowsTheGuestNameAMissionFinishMade()
        {
            Boot();
            Assert.True(Session.Click("Form/UI Main/Home/Player Btn"));
            Assert.Contains("Form/GC Player Center/Name: No account yet", Session.Screen());
            Assert.True(Session.Click("Form/GC Player Center/Close"));

            EnterMission1();
            Win();
            // The first finish signs in a guest named player plus eight digits, and the name is
            // read from the log.
            string name = Regex.Match(Output(), @"Guest login: (player\d{8})\n").Groups[1].Value;
            Assert.NotEqual("", name);
            Assert.True(Session.Click("Form/UI Mission Finish/Back Btn"));
            Session.Wait(1);
            Assert.True(Session.Click("Form/UI Main/Home/Player Btn"));
            Session.Frames(2);
            Assert.Empty(Session.Cubes());
            Assert.Contains("Form/GC Player Center/Name: " + name, Session.Screen());
            Assert.True(Session.Click("Form/GC Player Center/Close"));
            Session.Frames(2);
            Assert.EndsWith("forms=UI Main", Session.State());
            Assert.NotEmpty(Session.Cubes());
        }

        [Fact]
        public void RankingListsTheScoreALaterFinishSubmitted()
        {
            Boot();
            EnterMission1();
            Win();
            Assert.True(Session.Click("Form/UI Mission Finish/Replay Btn"));
            Session.Wait(1);
            Output();
            Win();
            Match m = Regex.Match(Output(), @"Submit score: score (\S+) (\d+)\n");
            Assert.True(m.Success);
            Assert.Equal(GC.Player.Account.name, m.Groups[1].Value);
            // A lower local score shows the rank order: the submitted score comes first and low 1
            // second.
            GC.LocalScore.Submit("score", "low", 1);

            Assert.True(Session.Click("Form/UI Mission Finish/Back Btn"));
            Session.Wait(1);
            Assert.True(Session.Click("Form/UI Main/Home/Ranking Btn"));
            Session.Frames(2);
            Assert.Contains("Form/GC Ranking/List: 1. " + m.Groups[1].Value + " " + m.Groups[2].Value + "\n2. low 1", Session.Screen());
            Assert.True(Session.Click("Form/GC Ranking/Close"));
            Session.Frames(2);
            Assert.DoesNotContain("GC Ranking", Session.State());
        }

        /// <summary>Breaks the logo with balls until the ring shows, then breaks mission 1's cube.</summary>
        internal static void EnterMission1()
        {
            UnityEngine.Random.InitState(7);
            Session.Wait(4);
            // Makes at most 60 throws. Each one aims at Cube1 if it is present, else at a non-gray
            // Home cube, using the last three fields of that cube's screen line. The wait is the
            // last field / 200 + 0.3 s, so a field of 400 gives 2.3 s.
            for (int i = 0; i < 60 && GameStatus.Status == GameStatusArgs.Home; i++)
            {
                var cubes = Session.Cubes().Select(l => l.Split(' ')).ToList();
                string[] c = cubes.FirstOrDefault(p => p[0] == "Cube1") ?? cubes.FirstOrDefault(p => p[0] == "Home" && p[3] != "Gray");
                // With no target yet, waits half a second and tries again.
                if (c == null) { Session.Wait(0.5f); continue; }
                Session.Throw(float.Parse(c[c.Length - 3]), float.Parse(c[c.Length - 2]));
                Session.Wait(float.Parse(c[c.Length - 1]) / 200 + 0.3f);
            }
            Assert.StartsWith("status=Gaming mission=1", Session.State());
            Assert.True(Session.Click("Form/UI Course/Ok Btn"));
        }

        /// <summary>Sets the run one cube short of its goal with a winning score, then breaks a cube.</summary>
        internal static void Win()
        {
            GameData.NowData now = GameData.Instance.Now;
            now.breakActiveMission = now.ActiveMissionNeedBreakCube;
            now.score = 9000;
            Transform box = CubeEmitter.Instance.cubeContainer;
            // Breaks the first child that carries a Cube, so the finish runs through the normal
            // Breaked path.
            now.Breaked(Enumerable.Range(0, box.childCount).Select(i => box.GetChild(i).GetComponent<Cube>()).First(c => c != null));
            Session.Wait(9);
            Assert.Contains("Form/UI Mission Finish/Back Btn [button]", Session.Screen());
        }
    }
}

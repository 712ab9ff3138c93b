/*
 * Tests how a mission ends. Helpers start mission 1 the way a player would: break the red logo
 * piece, then ring cube 1, then close the course form. They can also force the run to the needed
 * break count, either by throwing at wave cubes or by calling Breaked on a recoloured cube. The
 * tests check win, stars and record against the score, unlocking and saving, the timing of the
 * fade-out and the result form, the result form's buttons, and how the Next button looks after a
 * win, a failure, or on the last mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class MissionFinishTests : GameTest
    {
        /// <summary>
        /// Scene path of the result form, used to find its UI_MIssionFinish component.
        /// </summary>
        const string Form = "_PelveVia/Runtime/UI/Canvas/Form/UI Mission Finish";

        /// <summary>
        /// Finds the cube's line by its name followed by a space and throws at the screen point in
        /// its third- and second-last fields.
        /// </summary>
        static void ThrowAt(string cube)
        {
            string[] f = Session.Cubes().First(l => l.StartsWith(cube + " ")).Split(' ');
            Session.Throw(float.Parse(f[^3]), float.Parse(f[^2]));
        }

        /// <summary>Breaks the red logo piece, then ring cube 1, and closes the course.</summary>
        void StartMission1()
        {
            Boot();
            // Seeded after boot so the thrown-at cubes and waves repeat from run to run.
            UnityEngine.Random.InitState(6);
            ThrowAt("Home Logo 6");
            Session.Wait(6);
            ThrowAt("Cube1");
            Session.Wait(3);
            Assert.StartsWith("status=Gaming mission=1 ", Session.State());
            Session.Click("Form/UI Course/Ok Btn");
        }

        /// <summary>Puts the run at the needed count, then throws at wave cubes until one breaks.</summary>
        static void FinishByBreaking(float score)
        {
            GameData.NowData now = GameData.Instance.Now;
            now.breakActiveMission = now.ActiveMissionNeedBreakCube;
            now.score = score;
            // At most 400 steps of 0.1 s, throwing every fifth step (every 0.5 s) at the first
            // "Cube" line that is not Gray, because gray cubes do not break. The loop stops once
            // the status leaves Gaming, and because the count is already at the needed value, the
            // next break ends the run.
            for (int i = 0; i < 400 && GameStatus.Status == GameStatusArgs.Gaming; i++)
            {
                string c = Session.Cubes().FirstOrDefault(l => l.StartsWith("Cube") && !l.Contains(" Gray "));
                if (c != null && i % 5 == 0) ThrowAt(c.Split(' ')[0]);
                Session.Wait(0.1f);
            }
            Assert.Equal(GameStatusArgs.Mission_Finish, GameStatus.Status);
        }

        /// <summary>
        /// Current children of the cube container, read fresh on each call because cubes are
        /// removed as the run closes.
        /// </summary>
        static Transform[] Cubes()
        {
            Transform box = CubeEmitter.Instance.cubeContainer;
            return Enumerable.Range(0, box.childCount).Select(box.GetChild).ToArray();
        }

        [Fact]
        public void BreakPastTheNeededCountFinishesTheMission()
        {
            StartMission1();
            Output();
            FinishByBreaking(10000);

            GameData.NowData now = GameData.Instance.Now;
            // A score of 10000 plus the finishing break wins with a new record and at least three
            // stars, and the win unlocks mission 2.
            Assert.True(now.isMissionWin && now.isNewRecord && now.gradeStar >= 3);
            Assert.Contains("unlocked=2 forms=UI Main", Session.State());
            Assert.Contains("Guest login: ", Output());
            // After the finish, a throw no longer fires a ball.
            Session.Throw(640, 400);
            Assert.DoesNotContain("audio: Fire", Output());

            // Timing of the close: at 1.5 s the cubes still have colliders, by 2.2 s every
            // collider is gone, and only between 2.2 s and 3.1 s does the result form open.
            Session.Wait(1.5f);
            Assert.NotEmpty(Cubes());
            Assert.All(Cubes(), c => Assert.NotNull(c.GetComponent<BoxCollider>()));
            Session.Wait(0.7f);
            Assert.All(Cubes(), c => Assert.Null(c.GetComponent<BoxCollider>()));
            Assert.EndsWith("forms=UI Main", Session.State());
            Session.Wait(0.9f);
            Assert.EndsWith("forms=UI Main,UI Mission Finish", Session.State());
            Assert.Contains("Form/UI Main/Gaming/Score: " + (int)now.score, Session.Screen());

            int stars = now.gradeStar;
            // Starting again reloads the saved data, so the unlock and the star count must have
            // been written to disk.
            Session.Start();
            Assert.Equal(2, GameData.Instance.Mission.unlockMissionId);
            Assert.Equal(stars, GameData.Instance.Mission.missionStar[1]);
        }

        [Fact]
        public void ResultFormCountsUpGradesAndItsButtonsReplayRecordAndGoHome()
        {
            StartMission1();
            FinishByBreaking(10000);
            GameData.NowData now = GameData.Instance.Now;
            // At 3.15 s the background is partway through its fade and Back is still hidden.
            Session.Wait(3.15f);
            Output();
            var form = GameObject.Find(Form).GetComponent<UI_MIssionFinish>();
            var bg = form.T.Find("Bg").GetComponent<UnityEngine.UI.Image>();
            Assert.InRange(bg.color.a, 0.05f, 0.95f);
            Assert.False(form.btnBack.G.activeSelf);

            Session.Wait(3.6f);
            var screen = Session.Screen();
            Assert.Equal(1, bg.color.a);
            Assert.Contains("Form/UI Mission Finish/Title: Mission Complete", screen);
            Assert.Contains("Form/UI Mission Finish/Table/UI MIssionFinish Td/Count: " + now.breakCubeColor[0], screen);
            Assert.Contains("Form/UI Mission Finish/Table/UI MIssionFinish Td/Score: +" + now.breakCubeColorScore[0], screen);
            Assert.Contains("Form/UI Mission Finish/New Record/Title: New Record", screen);
            // Three stars each play the win sound once and each star gets a Rotate while it spins.
            Assert.Equal(3, Output().Split("audio: Mission Finish Star Win").Length - 1);
            Assert.All(new[] { "Star1", "Star2", "Star3" }, s =>
                Assert.NotNull(form.gradePoint.GetChild(0).Find(s).GetComponent<Rotate>()));
            Assert.False(form.btnBack.G.activeSelf);

            // The four buttons appear about 1.5 s later, and the New Record banner is gone 1.2 s
            // after that.
            Session.Wait(1.5f);
            foreach (string b in new[] { "Back", "Replay", "Next", "Record" })
                Assert.Contains("Form/UI Mission Finish/" + b + " Btn [button]", Session.Screen());
            Session.Wait(1.2f);
            Assert.DoesNotContain("Form/UI Mission Finish/New Record/Title: New Record", Session.Screen());

            Session.Click("Form/UI Mission Finish/Record Btn");
            Assert.Contains("everyplay: playing last recording", Output());

            // Replay restarts mission 1 from score 0 and the course form opens again; the second
            // finish submits the score.
            Session.Click("Form/UI Mission Finish/Replay Btn");
            Assert.StartsWith("status=Gaming mission=1 score=0 ", Session.State());
            Session.Click("Form/UI Course/Ok Btn");
            FinishByBreaking(10000);
            Assert.Contains("Submit score: ", Output());
            // After Back, the home ring shows Cube2 green as the newly unlocked mission, and
            // Cube1's label shows all three stars at full alpha.
            Session.Wait(8.5f);
            Session.Click("Form/UI Mission Finish/Back Btn");
            Session.Wait(3);
            Assert.StartsWith("status=Home mission=0 ", Session.State());
            Assert.Contains(Session.Cubes(), l => l.StartsWith("Cube2 Green "));
            Transform group = GameObject.Find("_PelveVia/Runtime/UI/Canvas/Weiget/Home").transform;
            UI_Mission ui = Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).GetComponent<UI_Mission>())
                .First(m => m.Follow3D.name == "Cube1");
            Assert.True(ui.missionStar.gameObject.activeSelf);
            Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(1, ui.missionStar.Find(i + "").GetComponent<UnityEngine.UI.Image>().color.a));
        }

        /// <summary>Mission 1: rg is 12000; the finishing white cube adds 5.</summary>
        static GameData.NowData FinishAt(int mission, float score)
        {
            GameData.NowData now = GameData.Instance.Now;
            now.mission = mission;
            // No balls are left. The break count sits at the needed value, so the single Breaked
            // call below goes past it and finishes the run; cube 0 is recoloured white with no
            // score of its own.
            now.ballNum = 0;
            now.breakActiveMission = now.ActiveMissionNeedBreakCube;
            now.score = score - 5;
            Cube cube = CubeEmitter.Instance.cubeContainer.GetChild(0).GetComponent<Cube>();
            cube.PhysicData.color = PhysicBoxColor.White;
            cube.PhysicData.score = 0;
            now.Breaked(cube);
            return now;
        }

        /// <summary>
        /// The win flips between 5900 and 6100. From 7300 up to 19300 each step of 2400, a fifth of
        /// rg, adds one star. Only a win raises unlockMissionId from 1 to 2.
        /// </summary>
        [Theory]
        [InlineData(5900, 0, false)]
        [InlineData(6100, 0, true)]
        [InlineData(7300, 1, true)]
        [InlineData(9700, 2, true)]
        [InlineData(12100, 3, true)]
        [InlineData(14500, 4, true)]
        [InlineData(16900, 5, true)]
        [InlineData(19300, 6, true)]
        public void GradeAndWinFollowTheScoreAgainstRg(float score, int stars, bool win)
        {
            Boot();
            GameData.NowData now = FinishAt(1, score);
            Assert.True(now.isFinish);
            Assert.Equal(stars, now.gradeStar);
            Assert.Equal(win, now.isMissionWin);
            Assert.Equal(win ? 2 : 1, GameData.Instance.Mission.unlockMissionId);
        }

        /// <summary>
        /// A win sets the unlock to the mission after the one won, but never lowers it: mission 3
        /// leaves 5, mission 9 lifts 9 to 10, and mission 10 stays at 10.
        /// </summary>
        [Theory]
        [InlineData(3, 5, 5)]
        [InlineData(9, 9, 10)]
        [InlineData(10, 10, 10)]
        public void WinUnlocksTheNextMissionUpToTheLastConfig(int mission, int before, int after)
        {
            Boot();
            GameData.Instance.Mission.unlockMissionId = before;
            FinishAt(mission, 40000);
            Assert.Equal(after, GameData.Instance.Mission.unlockMissionId);
        }

        [Fact]
        public void NewRecordOnlyWhenTheBestIsBeaten()
        {
            Boot();
            Assert.True(FinishAt(1, 9000).isNewRecord);
            // NewGame resets the run but keeps the mission records, so an equal 9000 is not a new
            // record and 9100 is.
            GameData.Instance.NewGame();
            Assert.False(FinishAt(1, 9000).isNewRecord);
            Assert.Equal(9000, GameData.Instance.Mission.missionHighestScore[1]);
            GameData.Instance.NewGame();
            Assert.True(FinishAt(1, 9100).isNewRecord);
        }

        /// <summary>
        /// Opens the form directly with the mission and result set by hand. After a win Next is
        /// shown and enabled, after a failure it is shown with its Disabled skin, and on mission 10
        /// it is hidden; Replay is always shown.
        /// </summary>
        [Theory]
        [InlineData(1, true, true, false)]
        [InlineData(1, false, true, true)]
        [InlineData(10, true, false, false)]
        public void NextButtonIsDisabledAfterAFailureAndHiddenOnTheLastMission(int mission, bool win, bool shown, bool disabled)
        {
            Boot();
            GameData.Instance.Now.mission = mission;
            GameData.Instance.Now.isMissionWin = win;
            GC.UI.Open("UI Mission Finish");
            Session.Wait(3.2f);
            var form = GameObject.Find(Form).GetComponent<UI_MIssionFinish>();
            // The failure title is spelled "MIssion Failed" exactly as the form sets it.
            Assert.Equal(win ? "Mission Complete" : "MIssion Failed", form.titleTxt.text);
            Assert.Equal(shown, form.btnNext.G.activeSelf);
            Assert.Equal(disabled, form.btnNext.IsDisabled);
            Assert.Equal(disabled, form.btnNext.T.Find("Skin/Disabled").gameObject.activeSelf);
            Assert.True(form.btnReplay.G.activeSelf);
        }
    }
}

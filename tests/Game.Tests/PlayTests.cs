/*
 * Plays the game through Session the way a player would: the home logo and guide, the mission
 * ring, throwing and the gun, starting mission 1, waves and scoring, and each colour of cube. Cube
 * lines from Session.Cubes are split on spaces. The name is everything but the last four fields,
 * which are the colour, the screen x and y to throw at, and the distance. Helpers find, count and
 * throw at cubes by those lines. Other helpers place a chosen colour of cube ahead of the emitter,
 * or boot with saved progress so the guide is skipped. Random.InitState seeds keep the layouts the
 * same from run to run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Play;

namespace Game.Tests
{
    /// <summary>Jobs 2-8: home, guide, ring, throwing, starting and playing a mission, colour cubes.</summary>
    public class PlayTests : GameTest
    {
        /// <summary>
        /// Parses with the invariant culture so a decimal point always reads as one.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns the fields of the first line whose name, all but the last four fields, equals
        /// name exactly; null if none.
        /// </summary>
        static string[] Find(string name) => Session.Cubes().Select(l => l.Split(' '))
            .FirstOrDefault(a => string.Join(" ", a.Take(a.Length - 4)) == name);

        /// <summary>
        /// Depth-first search: a node's own component comes before those of its children.
        /// </summary>
        static IEnumerable<T> All<T>(Transform t) => (t.GetComponent<T>() is T c ? new[] { c } : new T[0])
            .Concat(Enumerable.Range(0, t.childCount).SelectMany(i => All<T>(t.GetChild(i))));

        static T[] All<T>() => EngineHost.Roots.SelectMany(g => All<T>(g.transform)).ToArray();

        static int Count(string prefix) => Session.Cubes().Count(l => l.StartsWith(prefix));

        /// <summary>Throws at a cube as a player would, from its line in `cubes`, and waits for the ball.</summary>
        static void ThrowAt(string name) => ThrowAt(Find(name));

        /// <summary>
        /// Throws at the fields' screen x and y, then waits the distance divided by 200, plus 0.2
        /// s. For example, a distance of 100 waits 0.7 s.
        /// </summary>
        static void ThrowAt(string[] a)
        {
            int n = a.Length;
            Session.Throw(F(a[n - 3]), F(a[n - 2]));
            Session.Wait(F(a[n - 1]) / 200 + 0.2f);
        }

        /// <summary>
        /// The newest ball is taken right after the throw, before the wait, so the caller can still
        /// test it after the ball is destroyed, as the black cube does.
        /// </summary>
        static Ball ThrowAt(Cube c)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(c.T.position);
            Session.Throw(p.x, p.y);
            Transform balls = BallEmitter.Instance.container;
            Ball b = balls.GetChild(balls.childCount - 1).GetComponent<Ball>();
            Session.Wait(Vector3.Distance(Camera.main.transform.position, c.T.position) / 200 + 0.2f);
            return b;
        }

        /// <summary>A cube of a colour in front of the camera, made as CubeEmitter.AddCube makes one.</summary>
        static Cube Put(PhysicBoxColor color, float x = 0, float y = -30, float z = 90)
        {
            // Takes a random cube from the active scenery config, sets it breakable with a fixed
            // colour, and puts it z units ahead of the emitter's current Z. It then waits a second
            // so the cube settles in the container.
            Cube c = Scenery.Instance.ActiveConfig.GetRndCube();
            c.FlashInCanBreak = true;
            c.PhysicData.isRndColor = false;
            c.PhysicData.color = color;
            c.G.SetActive(true);
            c.name = "Put " + color;
            c.T.position = new Vector3(x, y, BallEmitter.Instance.Z + z);
            c.T.SetParent(CubeEmitter.Instance.cubeContainer, false);
            Session.Wait(1);
            return c;
        }

        /// <summary>Starts with saved progress (the guide done), as a later run of play does.</summary>
        void BootWithProgress(int unlocked = 1, params int[] stars)
        {
            // The save is edited after one Start and written out; Boot then starts play again and
            // loads it. Stars are stored from mission 1 upward.
            Random.InitState(5);
            Session.Start();
            GameData.GameMission m = GameData.Instance.Mission;
            m.IsActiveGuide = false;
            m.unlockMissionId = unlocked;
            for (int i = 0; i < stars.Length; i++) m.missionStar[i + 1] = stars[i];
            GameData.Instance.Save();
            Boot();
        }

        void StartMission1()
        {
            BootWithProgress();
            ThrowAt("Cube1");
            Session.Click("Form/UI Course/Ok Btn");
        }

        [Fact]
        public void HomeOpensWithLogoMusicSceneryAndTheGuide()
        {
            // On a first run with no save, home plays the entry and tip sounds, shows guide step 1
            // and has the seven-piece logo but no ring cubes. The loop music plays at or below 0.2
            // volume, the scenery has eight objects, and the camera rig sits at home.
            Random.InitState(3);
            Boot();
            string o = Output();
            Assert.Contains("audio: Enter Game", o);
            Assert.Contains("audio: Tips", o);
            Assert.StartsWith("status=Home mission=0", Session.State());
            Assert.Contains("Form/UI Main/Home/Guide/Step1/Text: Throw balls at the logo and break it", Session.Screen());
            Assert.DoesNotContain(Session.Screen(), l => l.StartsWith("Form/UI Main/Gaming"));
            Assert.Equal(7, Count("Home Logo "));
            Assert.Equal(0, Count("Cube1 "));
            AudioSource loop = All<AudioSource>().Single(s => s.clip.name == "Loop");
            Assert.True(loop.loop && loop.volume > 0 && loop.volume <= 0.2f);
            Transform objs = Scenery.Instance.container;
            Assert.Equal(8, objs.childCount);
            Assert.True(objs.GetChild(0).Find("Body").gameObject.activeSelf);
            Assert.Equal(Home.Instance.T.position, GC.Director.Cam.Rig.position);
        }

        [Fact]
        public void BreakingTheLogoOpensTheRingAndPickingMission1EndsTheGuide()
        {
            Random.InitState(3);
            Boot();
            // Breaking four of the seven pieces leaves at most three. Four seconds later the logo
            // is whole again, the ten-cube ring is out and guide step 2 shows; picking Cube1 turns
            // the guide off.
            foreach (int i in new[] { 0, 1, 3, 4 }) ThrowAt("Home Logo " + i);
            Assert.True(Count("Home Logo ") <= 3);
            Output();
            Session.Wait(4);
            Assert.Contains("audio: Tips", Output());
            Assert.Contains("Form/UI Main/Home/Guide/Step2/Text: Break a mission cube to start it", Session.Screen());
            Assert.Equal(7, Count("Home Logo "));
            Assert.Equal(10, Count("Cube"));
            ThrowAt("Cube1");
            Assert.False(GameData.Instance.Mission.IsActiveGuide);
            Assert.DoesNotContain(Session.Screen(), l => l.Contains("/Guide/"));
        }

        [Fact]
        public void RingShowsUnlockedGreenLockedGrayStarsAndTurnsWithoutFiring()
        {
            // Unlocked 3 with 2 stars on mission 1 and 5 on mission 2. Cubes 1 and 2 are white,
            // cube 3 is green, and cubes 4 to 10 are gray.
            BootWithProgress(3, 2, 5);
            Assert.DoesNotContain("audio: Tips", Output());
            Assert.Equal(new[] { "White", "White", "Green", "Gray" }, new[] { 1, 2, 3, 4 }.Select(i => Find("Cube" + i)[1]));
            Assert.Equal(7, Enumerable.Range(4, 7).Count(i => Find("Cube" + i)[1] == "Gray"));
            UI_Mission[] labels = All<UI_Mission>();
            Assert.Equal(10, labels.Length);
            Image Star(int mission, int i) => labels.Single(l => l.Follow3D.name == "Cube" + mission).missionStar.Find(i.ToString()).GetComponent<Image>();
            // For mission 1's two stars, star 2 is lit white and star 3 is dimmed to 0.6 alpha.
            // Mission 2's first star takes the purple colorUI, and a locked mission shows no
            // stars.
            Assert.Equal(Color.white, Star(1, 2).color);
            Assert.Equal(0.6f, Star(1, 3).color.a, 3);
            Assert.Equal(PhysicBoxColor_Setting.Instance.GetLi(PhysicBoxColor.Purple).colorUI, Star(2, 1).color);
            Assert.False(labels.Single(l => l.Follow3D.name == "Cube4").missionStar.gameObject.activeSelf);

            // A locked gray cube plays the gray sound and does not break.
            ThrowAt("Cube4");
            Assert.Contains("audio: Cube Gray", Output());
            Assert.NotNull(Find("Cube4"));

            Transform ring = Home.Instance.menu3D.container;
            float y = ring.eulerAngles.y;
            int balls = GameData.Instance.Now.ballNum;
            // Dragging across the screen turns the ring without firing and without spending a
            // ball.
            Session.Mouse(640, 300);
            Session.Button(true);
            Session.Wait(0.5f);
            Session.Mouse(900, 300);
            Session.Wait(0.5f);
            Session.Button(false);
            Session.Wait(0.3f);
            Assert.NotEqual(y, ring.eulerAngles.y, 1);
            Assert.DoesNotContain("audio: Fire", Output());
            Assert.Equal(balls, GameData.Instance.Now.ballNum);
        }

        /// <summary>
        /// A plain throw fires one ball, and the gun held for one second fires six. The point light
        /// follows the newest ball, turns on with the throw and is off again once the ball has
        /// gone.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 6)]
        public void ThrowAndGunFireBallsThatBreakTheCubeWithTheLightFollowing(bool gun, int fires)
        {
            Random.InitState(3);
            Boot(gun);
            string[] a = Find("Home Logo 0");
            Session.Mouse(F(a[4]), F(a[5]));
            Session.Button(true);
            Session.Wait(gun ? 1 : 0.02f);
            Session.Button(false);
            Session.Frames(1);
            string o = Output();
            Assert.Equal(fires, o.Split("audio: Fire").Length - 1);
            BallFollowLight light = BallEmitter.Instance.pointLight;
            Assert.True(light.G.activeSelf);
            Assert.Same(BallEmitter.Instance.container.GetChild(BallEmitter.Instance.container.childCount - 1).GetComponent<Ball>(), light.FollowBall);
            Session.Wait(1.5f);
            Assert.Null(Find("Home Logo 0"));
            Assert.Contains("audio: Broken", o + Output());
            Session.Wait(3);
            Assert.False(light.G.activeSelf);
        }

        [Fact]
        public void BreakingCube1StartsMission1WithTheHudAndCourse()
        {
            BootWithProgress();
            Assert.Equal(10, All<UI_Mission>().Length);
            ThrowAt("Cube1");
            // Breaking Cube1 starts mission 1 with 50 balls and 200 needed breaks, and opens the
            // course over the HUD. Home buttons, ring labels and the other ring cubes are removed,
            // and recording starts.
            Assert.StartsWith("status=Gaming mission=1 score=0 balls=50 breaks=0/200", Session.State());
            Assert.EndsWith("forms=UI Main,UI Course", Session.State());
            var screen = Session.Screen();
            Assert.Contains("Form/UI Main/Gaming/Balls: 50", screen);
            Assert.DoesNotContain("Form/UI Main/Home/Setting Btn [button]", screen);
            Assert.True(EveryPlayController.Instance.IsActive);
            Assert.Empty(All<UI_Mission>());
            Assert.Null(Find("Cube2"));
        }

        [Fact]
        public void PlayMovesSpawnsWavesScoresAndTheHudFollowsState()
        {
            StartMission1();
            float z = BallEmitter.Instance.Z;
            Session.Wait(0.5f);
            // Waves of five Cube0 cubes come at 0.5 s, 2.5 s and 6.5 s, while the emitter speeds
            // up and moves over 12 forward.
            Assert.Equal(5, Count("Cube0 "));
            Session.Wait(2);
            Assert.Equal(10, Count("Cube0 "));
            Session.Wait(4);
            Assert.Equal(15, Count("Cube0 "));
            Assert.True(BallEmitter.Instance.Z > z + 12 && BallEmitter.Instance.MoveSpeed.z > 2);

            GameData.NowData now = GameData.Instance.Now;
            // Throws at the nearest Cube0, ordering by distance, the last field. This costs one
            // ball and counts at least one break with some score.
            ThrowAt(Session.Cubes().Select(l => l.Split(' ')).Where(a => a[0] == "Cube0").OrderBy(a => F(a[4])).First());
            Assert.Equal(49, now.ballNum);
            Assert.True(now.breakActiveMission >= 1 && now.score > 0);
            Assert.True(CubeEmitter.Instance.fragmentContainer.childCount > 0);

            // The second white cube sits 26 below the first.
            Cube c = Put(PhysicBoxColor.White, 0, -20), below = Put(PhysicBoxColor.White, 0, -46);
            c.PhysicData.isChainReaction = true;
            // A chain-reaction cube adds three times its FinalScore at once when broken. Within
            // four seconds the white cube beneath it breaks too, and one more break is counted.
            float score = now.score, expected = c.FinalScore() * 3;
            c.Break();
            Assert.Equal(score + expected, now.score, 2);
            int breaks = now.breakActiveMission;
            Session.Wait(4);
            Assert.True(below == null);
            Assert.Equal(breaks + 1, now.breakActiveMission);

            Assert.Equal(49, now.ballNum);
            // A cube placed 5 behind the emitter is gone within the one second Put waits, and it
            // takes a ball: 49 becomes 48.
            Assert.True(Put(PhysicBoxColor.White, 0, -30, -5) == null);
            Assert.Equal(48, now.ballNum);

            Session.Wait(0.2f);
            string s = Session.State();
            var screen = Session.Screen();
            Assert.Contains("Form/UI Main/Gaming/Score: " + (int)now.score, screen);
            Assert.Contains("Form/UI Main/Gaming/Balls: " + now.ballNum, screen);
            // The percentage is the break count out of 200 as a whole number. For example, 37
            // breaks show "37/200 <size=18>18%</size>".
            Assert.Contains("Form/UI Main/Gaming/Progress: " + now.breakActiveMission + "/200 <size=18>" + (int)(now.breakActiveMission / 2f) + "%</size>", screen);
            Assert.Contains("Form/UI Main/Gaming/Total: <size=16>Total</size>" + (int)now.score, screen);
            Assert.Contains("score=" + (int)now.score + " balls=" + now.ballNum + " breaks=" + now.breakActiveMission + "/200", s);

            // the finish threshold: the first break above the needed count
            now.breakActiveMission = 200;
            Put(PhysicBoxColor.White).Break();
            Assert.True(now.isFinish);
            Assert.Equal(GameStatusArgs.Mission_Finish, GameStatus.Status);
        }

        [Fact]
        public void ColourCubesGiveBallsDoubleSlowSwallowBombAndCombo()
        {
            StartMission1();
            GameData.NowData now = GameData.Instance.Now;
            Output();

            // Green gives five balls: 50, less the throw at Cube1 and this throw, plus 5, makes
            // 54.
            ThrowAt(Put(PhysicBoxColor.Green));
            Assert.Equal(54, now.ballNum);

            // Yellow shows X2 and starts a combo of 1, which is saved as mission 1's highest
            // combo.
            ThrowAt(Put(PhysicBoxColor.Yellow));
            var screen = Session.Screen();
            Assert.Contains("Form/UI Main/Gaming/Double Tips/Title: X2", screen);
            Assert.Contains("Form/UI Main/Gaming/Color Hits/Title: 1", screen);
            Assert.Contains(screen, l => l.StartsWith("Form/UI Main/Gaming/Color Hits/Score: Hits +"));
            Assert.Contains("audio: Combos Hits 1", Output());
            Assert.Equal(1, GameData.Instance.Mission.missionHighestCombos[1]);

            // Purple gives the ball a score multiplier of 2, cuts the forward speed to about a
            // fifth, brings scoreDoubleBallSum to 4 and raises the combo to 2.
            Cube purple = Put(PhysicBoxColor.Purple);
            float speed = BallEmitter.Instance.MoveSpeed.z;
            Assert.Equal(2f, ThrowAt(purple).BallData.scoreX);
            Assert.InRange(BallEmitter.Instance.MoveSpeed.z, 0.2f * speed, 0.2f * speed + 0.1f);
            Assert.Equal(4, now.scoreDoubleBallSum);
            Assert.Contains("audio: Combos Hits 2", Output());

            // Gray plays its sound but does not break or count.
            Cube gray = Put(PhysicBoxColor.Gray);
            int breaks = now.breakActiveMission;
            ThrowAt(gray);
            Assert.Contains("audio: Cube Gray", Output());
            Assert.True(gray != null);
            Assert.Equal(breaks, now.breakActiveMission);

            // Black swallows the thrown ball and pulls in the white cube 12 to its side, which is
            // gone two seconds later; neither counts as a break.
            Cube white = Put(PhysicBoxColor.White, 12), black = Put(PhysicBoxColor.Black);
            Ball ball = ThrowAt(black);
            Assert.Contains("audio: Cube Black", Output());
            Assert.True(ball == null);
            Session.Wait(2);
            Assert.True(white == null);
            Assert.Equal(breaks, now.breakActiveMission);

            Cube white2 = Put(PhysicBoxColor.White, 12);
            CubeEventArgs how = CubeEventArgs.Break_By_Ball;
            white2.CubeEventLstener += (c, e) => how = e;
            // The red bomb breaks the nearby white cube with fragments, not the ball. It counts at
            // least two breaks and adds an Earthquake to the cameraman.
            ThrowAt(Put(PhysicBoxColor.Red));
            Assert.Contains("audio: Cube Red Bomb", Output());
            Assert.True(white2 == null);
            Assert.Equal(CubeEventArgs.Break_By_Fragment, how);
            Assert.True(now.breakActiveMission >= breaks + 2);
            Assert.NotNull(GC.Director.Cameraman.GetComponent<Earthquake>());
        }
    }
}

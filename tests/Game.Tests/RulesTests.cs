/*
 * Checks the play rules on bare data objects: cube breaks, score doubling, ball use, hit damping,
 * scenery levels and colour combos. Most tests build NowData, PhysicData or BallData directly and
 * call one method. The scenery and combo tests call Boot() first, because they need
 * Scenery.Instance, GameData.Instance and CubeEmitter.Instance from a running game.
 */
using System;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    /// <summary>The rules that play rests on: breaks, doubling, balls, hits, sceneries and combos.</summary>
    public class RulesTests : GameTest
    {
        /// <summary>
        /// Builds a bare Cube on a new GameObject with only its colour and score set, so Breaked
        /// can be tested without a scenery config.
        /// </summary>
        static Cube NewCube(PhysicBoxColor color, float score = 0)
        {
            Cube c = new GameObject("c").AddComponent<Cube>();
            c.PhysicData.color = color;
            c.PhysicData.score = score;
            return c;
        }

        [Theory]
        [InlineData(PhysicBoxColor.White, 5)]
        [InlineData(PhysicBoxColor.Green, 10)]
        [InlineData(PhysicBoxColor.Gray, 10)]
        public void BreakedCountsScoresAndColourScores(PhysicBoxColor color, int perCube)
        {
            var now = new GameData.NowData();
            Cube c = NewCube(color, 7.5f);
            // The same cube is broken twice, so every counter must read 2. The score is 2 × 7.5 =
            // 15 and ballBaseHp ends at 102.
            now.Breaked(c);
            now.Breaked(c);
            Assert.Equal(2, now.breakActiveMission);
            Assert.Equal(2, now.breakTotal);
            Assert.Equal(102, now.ballBaseHp);
            Assert.Equal(15f, now.score);
            Assert.Equal(2, now.breakCubeColor[(int)color]);
            // The colour score grows by a fixed amount per cube that does not depend on the cube's
            // own score: 5 for White and 10 for Green and Gray.
            Assert.Equal(2 * perCube, now.breakCubeColorScore[(int)color]);
        }

        [Theory]
        [InlineData(1, 200)]
        [InlineData(2, 250)]
        [InlineData(5, 300)]
        public void BreakedDoesNotFinishAtTheNeededCount(int mission, int needed)
        {
            // The needed count depends on the mission (1 → 200, 2 → 250, 5 → 300). The counter
            // starts one short of it.
            var now = new GameData.NowData { mission = mission, breakActiveMission = needed - 1 };
            Assert.Equal(needed, now.ActiveMissionNeedBreakCube);
            now.Breaked(NewCube(PhysicBoxColor.White));
            // The break that brings the counter up to the needed count still leaves isFinish
            // false.
            Assert.False(now.isFinish);
        }

        [Fact]
        public void ScoreDoubleStartsAtX2ForFiveBallsAndStacksWhileActive()
        {
            var now = new GameData.NowData();
            Assert.False(now.IsScoreDouble());
            // The first activation sets x2 with 5 balls.
            now.ScoreDoubleActive();
            Assert.Equal(2f, now.scoreDoubleX);
            Assert.Equal(5, now.scoreDoubleBallSum);
            // Activating again while doubling is active adds 1 to the factor and 1 ball, giving x3
            // with 6 balls.
            now.ScoreDoubleActive();
            Assert.Equal(3f, now.scoreDoubleX);
            Assert.Equal(6, now.scoreDoubleBallSum);
            // Each IsScoreDouble call uses up one ball. Six calls return true and the seventh
            // returns false.
            for (int i = 0; i < 6; i++) Assert.True(now.IsScoreDouble());
            Assert.False(now.IsScoreDouble());
            // Once the balls are spent, the next activation starts over at x2 with 5 balls instead
            // of stacking.
            now.ScoreDoubleActive();
            Assert.Equal(2f, now.scoreDoubleX);
            Assert.Equal(5, now.scoreDoubleBallSum);
        }

        [Theory]
        [InlineData(50, 1, 49)]
        [InlineData(2, 3, 0)]
        [InlineData(0, 1, 0)]
        public void BallConsumeStopsAtZero(int balls, int consume, int left)
        {
            var now = new GameData.NowData { ballNum = balls };
            // The ball count is clamped at zero: 2 − 3 and 0 − 1 both leave 0.
            now.BallConsume(consume);
            Assert.Equal(left, now.ballNum);
        }

        [Theory]
        [InlineData(false, 5, 0.8)]
        [InlineData(true, 3, 0.3)]
        public void PhysicDataHitDampsHpAndBreaksOnTheLimit(bool isGroup, int breaksOn, double damping)
        {
            var d = new PhysicData { isGroup = isGroup };
            for (int i = 1; i <= breaksOn; i++)
            {
                Assert.Equal(i == breaksOn, d.Hit());
                Assert.Equal(1000 * Math.Pow(damping, i), d.hp, 3);
            }
        }

        [Fact]
        public void BallDataHitReturnsTrueFromTheHitLimitOn()
        {
            var b = new BallData();
            // The first two hits return false. From the third hit on, every hit returns true while
            // HitCount keeps counting.
            Assert.False(b.Hit());
            Assert.False(b.Hit());
            Assert.True(b.Hit());
            Assert.True(b.Hit());
            Assert.Equal(4, b.HitCount);
        }

        [Fact]
        public void SceneryIdsGiveTheirLevelAndHomeAlwaysUsesConfig0()
        {
            Boot();
            Scenery s = Scenery.Instance;
            // "Home" gives level 0, "MissionN" gives N, and any other id gives 1.
            Assert.Equal(0, s.CheckLevelBySceneryId("Home"));
            Assert.Equal(3, s.CheckLevelBySceneryId("Mission3"));
            Assert.Equal(10, s.CheckLevelBySceneryId("Mission10"));
            Assert.Equal(1, s.CheckLevelBySceneryId("nothing"));
            GameData.Instance.Now.mission = 4;
            // Mission 4 is set, yet configs[0] stays active until the status is Gaming.
            Assert.Same(s.configs[0], s.ActiveConfig);
            GameStatus.Status = GameStatusArgs.Gaming;
            Assert.Same(s.configs[4], s.ActiveConfig);
            // The status goes back to Home, which Boot leaves it in.
            GameStatus.Status = GameStatusArgs.Home;
        }

        [Fact]
        public void ColourCubesByConsecutiveBallsCountACombo()
        {
            Boot();
            GameData.NowData now = GameData.Instance.Now;
            Ball ball = UnityEngine.Object.Instantiate(Scenery.Instance.ActiveConfig.fireBall);
            Cube green = Scenery.Instance.ActiveConfig.GetRndCube();
            green.PhysicData.color = PhysicBoxColor.Green;
            Cube white = Scenery.Instance.ActiveConfig.GetRndCube();
            // Sets the ball's serial number before each break, because combos compare the serials
            // of the balls that break cubes.
            void Hit(Cube c, int sn) { ball.BallData.sn = sn; CubeEmitter.Instance.CubeBreakedByBall(c, ball); }
            // The result is thrown away, so the later Contains checks see only what the hits
            // print.
            Output();

            // A first green hit from ball 5 starts no combo.
            Hit(green, 5);
            Assert.Equal(0, now.colorCombos);
            float score = now.score;
            // Ball 6 follows ball 5, so a second green counts combo 1. The break adds 4/3 of the
            // cube's FinalScore, records 1 as the highest combo for mission index 0 and prints the
            // combo audio line.
            Hit(green, 6);
            Assert.Equal(1, now.colorCombos);
            Assert.Equal(score + 4 / 3f * green.FinalScore(), now.score, 3);
            Assert.Equal(1, GameData.Instance.Mission.missionHighestCombos[0]);
            Assert.Contains("audio: Combos Hits 1 ", Output());
            // The white break leaves the combo at 1 and the last serial at 6.
            Hit(white, 7);
            Assert.Equal(1, now.colorCombos);
            Assert.Equal(6, now.colorCombosLastBallSn);
            // Ball 8 does not follow ball 6, so the green break resets the combo to 0.
            Hit(green, 8);
            Assert.Equal(0, now.colorCombos);

            // The combo is forced to 19, so the next consecutive green (ball 9 after 8) takes it
            // to 20. That value is stored as the mission's highest combo, while the audio line
            // reads 18.
            now.colorCombos = 19;
            Hit(green, 9);
            Assert.Contains("audio: Combos Hits 18 ", Output());
            Assert.Equal(20, GameData.Instance.Mission.missionHighestCombos[0]);
        }
    }
}

/*
 * Tests the diamond pile: a pile with four placement nodes and a gem prefab that has a collider, a
 * rigidbody and a DropDiamondLi. The first test seeds Unity's random generator, checks the drop
 * made on start, the node layout after Size is set, the cap on how many diamonds one AddDiamond
 * call adds, where new gems land, and how the pile turns unless the game is paused. The second
 * test drops gems onto a floor and counts the diamond sounds in the printed output.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class GemTests : GameTest
    {
        /// <summary>
        /// Makes a pile whose gem prefab and four numbered child nodes exist before activation, so
        /// DropDiamonds sees them on its first frame; autoDrop is the number of gems it adds on
        /// start.
        /// </summary>
        static DropDiamonds Pile(int autoDrop)
        {
            GameObject gem = Build.Root("Gem");
            gem.AddComponent<BoxCollider>();
            gem.AddComponent<Rigidbody>();
            gem.AddComponent<DropDiamondLi>();
            GameObject pile = Build.Root("Pile");
            for (int i = 1; i <= 4; i++) Build.Node(i.ToString(), pile.transform);
            DropDiamonds d = pile.AddComponent<DropDiamonds>();
            d.diamondPrefab = Build.Prefab(gem);
            d.autoDrop = autoDrop;
            Build.Activate(pile);
            return d;
        }

        [Fact]
        public void DropsOnStartCapsEachCallAtFiftyPlacesPointsAndSpinsUnlessPaused()
        {
            Random.InitState(8);
            DropDiamonds d = Pile(3);
            Session.Frames(1);
            Assert.Equal(3, d.Total);

            // With Size 4 the four nodes sit at distance 4 on the x and z axes, 25 up, in the
            // order -x, +z, +x, -z.
            d.Size = 4;
            Vector3[] at = { new Vector3(-4, 25, 0), new Vector3(0, 25, 4), new Vector3(4, 25, 0), new Vector3(0, 25, -4) };
            for (int i = 0; i < 4; i++) Assert.Equal(at[i], d.transform.GetChild(i).localPosition);
            // Three gems from start plus a request for 80 gives 53, so a single call adds at most
            // 50; each gem becomes a child after the four nodes.
            d.AddDiamond(80);
            Assert.Equal(53, d.Total);
            Assert.Equal(4 + 53, d.transform.childCount);
            // Starts after the four nodes and the three start gems, so only gems from the capped
            // call are checked: within 2 of the centre on x and z, and between 5 and 35 high.
            for (int i = 4 + 3; i < d.transform.childCount; i++)
            {
                Vector3 p = d.transform.GetChild(i).localPosition;
                Assert.InRange(p.x, -2f, 2f);
                Assert.InRange(p.z, -2f, 2f);
                Assert.InRange(p.y, 5f, 35f);
            }

            float y = d.transform.eulerAngles.y;
            // Thirty frames turn the pile 15 degrees; the same thirty frames with isGamePause set
            // leave the angle where it was.
            Session.Frames(30);
            Assert.Equal(y + 15, d.transform.eulerAngles.y, 2);
            GC_Game.isGamePause = true;
            Session.Frames(30);
            GC_Game.isGamePause = false;
            Assert.Equal(y + 15, d.transform.eulerAngles.y, 2);
        }

        [Fact]
        public void GemPlaysOneDiamondSoundOnItsFirstCollisionOnly()
        {
            Session.Start();
            Build.Box("Floor", null, 100).transform.position = new Vector3(0, -50, 0);
            DropDiamonds d = Pile(0);
            // Clears what startup printed, so only the collision sounds are counted below.
            Output();
            for (int drop = 0; drop < 2; drop++)
            {
                d.AddDiamond(1);
                Transform g = d.transform.GetChild(d.transform.childCount - 1);
                // Each gem is reset to 2 above the pile at rest and falls twice, so a second
                // collision of the same gem is tried.
                for (int fall = 0; fall < 2; fall++)
                {
                    g.localPosition = new Vector3(0, 2, 0);
                    g.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    Session.Wait(1.5f);
                }
                // The second gem falls with sound effects off, so it must add no line either.
                GC.GameSetting.Setting.soundEffect = false;
            }
            // One "audio: Diamond" line with one of five clip numbers and volume 0.5 proves one
            // sound for the first gem over both of its falls.
            Assert.Single(Regex.Matches(Output(), @"audio: Diamond[1-5] 0\.5\n"));
        }
    }
}

/*
 * Checks that a Laser sets its LineRenderer from its own position forward along z, ending at the
 * nearest collider in front of it, or 1000 units on when nothing is that close.
 */
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class LaserTests : GameTest
    {
        /// <summary>
        /// A box at 50 stops the beam at its near face, 49, because the boxes are 2 wide. A box at
        /// 1500 lies past the range, so the beam ends at 1000. The far box 30 behind the near one
        /// checks that the nearest hit wins.
        /// </summary>
        [Theory]
        [InlineData(50f, 49f)]
        [InlineData(1500f, 1000f)]
        public void BeamRunsToTheNearestBoxAheadElseAThousandUnitsOn(float boxZ, float endZ)
        {
            Build.Box("Far", null, 2).transform.position = new Vector3(5, 2, boxZ + 30);
            Build.Box("Near", null, 2).transform.position = new Vector3(5, 2, boxZ);
            GameObject go = Build.Root("Laser");
            go.transform.position = new Vector3(5, 2, 0);
            LineRenderer line = go.AddComponent<LineRenderer>();
            go.AddComponent<Laser>();
            Build.Activate(go);

            Session.Frames(1);
            // Point 1 is the laser's own position and point 0 is the far end.
            Assert.Equal(new Vector3(5, 2, 0), line.GetPosition(1));
            Assert.Equal(new Vector3(5, 2, endZ), line.GetPosition(0));
        }
    }
}

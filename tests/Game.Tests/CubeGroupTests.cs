/*
 * Drives one PhysicBoxGroup through its life. On activation it moves its three cubes into the
 * emitter's cube container and keeps their world positions. It then counts down a random life and
 * destroys itself, after which the cubes escape one after another until they leave the scene.
 * Private fields are read through reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class CubeGroupTests : GameTest
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name leaves GetField with null and the
        /// call throws.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void GroupFreesItsCubesThenMakesThemEscapeApartAndTellsTheEmitter()
        {
            Boot();
            CubeEmitter emitter = CubeEmitter.Instance;
            GameObject group = Build.Root("Group A");
            float z = BallEmitter.Instance.T.position.z + 300;
            group.transform.position = new Vector3(0, 30, z);
            var cubes = new Cube[3];
            for (int i = 0; i < 3; i++)
            {
                cubes[i] = Scenery.Instance.ActiveConfig.GetCubeByIndex(i);
                cubes[i].name = "Group Cube " + i;
                cubes[i].PhysicData.isGroup = true;
                cubes[i].T.SetParent(group.transform, false);
                cubes[i].T.localPosition = new Vector3(i * 10, 0, 0);
            }
            // The fixed seed makes the group's random life, and so every frame count below, the
            // same on each run.
            Random.InitState(8);
            PhysicBoxGroup g = group.AddComponent<PhysicBoxGroup>();
            Build.Activate(group);

            Assert.Equal(0, group.transform.childCount);
            Assert.All(cubes, c => Assert.Same(emitter.cubeContainer, c.T.parent));
            // Cube 2 sat at local x 20 in a group placed at (0, 30, z), so after reparenting it
            // keeps the world position (20, 30, z).
            Assert.Equal(new Vector3(20, 30, z), cubes[2].T.position);
            float life = (float)Field(g, "m_Life");
            Assert.InRange(life, 5f, 10f);

            int n = 0;
            // Counts frames until the group destroys itself, so at 60 frames a second n / 60 is
            // its life in seconds.
            for (; g != null; n++) Session.Frames(1);
            Assert.InRange(n / 60f, life, life + 0.02f);
            Assert.Equal(-1, (int)Field(emitter, "m_GroupSum"));
            foreach (string e in new[] { "TFF", "TTF", "TTT" })
            {
                // The cubes start escaping one at a time in index order, a few frames apart.
                Assert.Equal(e, string.Concat(cubes.Select(c => (bool)Field(c, "m_IsEscaping") ? "T" : "F")));
                Session.Frames(e == "TFF" ? 3 : 2);
            }
            Session.Wait(3);
            Assert.DoesNotContain(Session.Cubes(), l => l.StartsWith("Group Cube"));
        }
    }
}

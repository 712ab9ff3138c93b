/*
 * Tests the static Global helpers on a started session: asset paths and text loading, persistent
 * text, images and screenshots, camera capture, PNG saving, colour parsing, random helpers,
 * world-to-UI conversion, child removal and prefab loading. Expected paths are built from
 * Application.dataPath with the StreamingAssets "0.0.1" folder. Files made by screenshot and PNG
 * tests are deleted at the end.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class GlobalTests : GameTest
    {
        /// <summary>
        /// Client assets resolve under this folder, and localized files under its Localization/en
        /// subfolder.
        /// </summary>
        static readonly string A = Application.dataPath + "/StreamingAssets/0.0.1/";

        [Fact]
        public void TextAndFiles()
        {
            Session.Start();
            Assert.Equal(A + "Country.json", Global.GetClientAssetPath("Country.json"));
            string L = A + "Localization/en/TextList.txt";
            Assert.Equal(L, Global.GetLocalizationAssetPath("TextList.txt"));
            Assert.Equal(File.ReadAllText(A + "PhysicColor.txt"), Global.LoadTxt("PhysicColor.txt"));
            // Passing true to LoadTxt reads from the localized folder instead of the client asset
            // folder.
            Assert.Equal(File.ReadAllText(L), Global.LoadTxt("TextList.txt", true));

            // A missing persistent file reads as an empty string. Saving another file in the same
            // folder does not create it. A shorter save after a longer one leaves only the new
            // text, with no tail of the old one.
            Assert.Equal("", Global.LoadPersistentText("Notes", "a.txt"));
            Global.SavePersistentText("Notes", "b.txt", "x");
            Assert.Equal("", Global.LoadPersistentText("Notes", "a.txt"));
            Global.SavePersistentText("Notes", "a.txt", "héllo world");
            Global.SavePersistentText("Notes", "a.txt", "héllo");
            Assert.Equal("héllo", Global.LoadPersistentText("Notes", "a.txt"));
        }

        [Fact]
        public void ImagesAndScreenshots()
        {
            Session.Start();
            // LoadImg returns a sprite whose texture has the requested width and height, 4 by 2.
            Texture2D img = Global.LoadImg("Image/Sample.png", 4, 2).texture;
            Assert.Equal((4, 2), (img.width, img.height));
            var tex = new Texture2D(3, 5);
            EngineHost.RegisterResource("Icon", tex);
            Assert.Same(tex, Global.LoadResourcesImgToSprite("Icon").texture);

            string shot = Application.dataPath + "/Screenshot/Screenshot_t8.png";
            // The capture is named from the suffix, written under the Screenshot folder, and the
            // texture has the width of the rectangle, 8.
            Assert.Equal(8, Global.CaptureScreenshot(new Rect(0, 0, 8, 4), "t8").width);
            Assert.True(File.Exists(shot));
            File.Delete(shot);

            Camera cam = Build.Node("Cam", null, typeof(Camera)).GetComponent<Camera>();
            Rect r = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            cam.rect = r;
            Texture2D got = null;
            // CaptureCamera is an enumerator and is drained here with MoveNext. While the callback
            // runs the camera renders into a target texture. Afterwards the texture is removed,
            // the 0.5 viewport rect is back and the camera is still active.
            var run = Global.CaptureCamera(cam, new Rect(0, 0, 16, 8), t => { got = t; Assert.NotNull(cam.targetTexture); });
            while (run.MoveNext()) { }
            Assert.Equal((16, 8), (got.width, got.height));
            Assert.Equal(r, cam.rect);
            Assert.Null(cam.targetTexture);
            Assert.True(cam.gameObject.activeSelf);

            // Texture2DSaveToPersistentPng returns the file name and also writes a copy to an
            // "Editor Backup" folder beside the data folder, which the test removes.
            string backup = Path.GetDirectoryName(Application.dataPath) + " Editor Backup";
            Assert.Equal("t8", Global.Texture2DSaveToPersistentPng(got, "t8"));
            Assert.True(File.Exists(backup + "/Image/t8.png"));
            Directory.Delete(backup, true);
        }

        [Fact]
        public void RandomsAndColours()
        {
            // Six hex digits parse to an opaque colour, with or without a leading '#'.
            Assert.Equal(new Color(1, 30 / 255f, 215 / 255f, 1), Global.String2Color("FF1ED7"));
            Assert.Equal(new Color(1, 30 / 255f, 215 / 255f, 1), Global.String2Color("#FF1ED7"));
            Assert.Equal(2f, Global.Lerp(0, 10, 0.2f));
            // When the second bound is lower than the first, the first one is returned.
            Assert.Equal(5, Global.GetRndInt(5, 1));
            // NowSecond counts seconds since 1970 by local clock time and must agree within one
            // second.
            Assert.InRange(Global.NowSecond() - (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds, -1, 1);

            UnityEngine.Random.InitState(8);
            float sum = 0;
            for (int i = 0; i < 1000; i++)
            {
                // The upper bound is excluded: GetRndInt(3, 7) gives 3 to 6.
                Assert.InRange(Global.GetRndInt(3, 7), 3, 6);
                // With a third argument of 2, the mean over 1000 draws from 0 to 100 must land
                // between 20 and 30, well below the middle of the range.
                sum += Global.GetRndInt(0, 100, 2);
                Assert.InRange(Global.GetRndFloat(2, 4, 1.5f), 2f, 4f);
                Color c = Global.GetRndColor(0.5f);
                // GetRndColor(0.5) keeps every channel at or below 0.5.
                Assert.InRange(Math.Max(c.r, Math.Max(c.g, c.b)), 0f, 0.5f);
            }
            Assert.InRange(sum / 1000, 20f, 30f);
        }

        [Fact]
        public void PositionsAndObjects()
        {
            Canvas cv = Build.Ui("Canvas", null, typeof(Canvas)).GetComponent<Canvas>();
            Camera cam = Build.Node("Camera", null, typeof(Camera)).GetComponent<Camera>();
            Transform p = Build.Node("Target", null).transform;
            p.position = new Vector3(0, 2.5f, 10);
            // A target 2.5 up and 10 ahead of a default camera maps to 155 on the canvas y axis.
            // With the last argument true the value is a whole number, and without it the value is
            // 155.88.
            Assert.Equal(new Vector2(0, 155), Global.World2UIPoint(p, cv, cam, true));
            Assert.Equal(155.88f, Global.World2UIPoint(p, cv, cam).y, 1);

            for (int i = 0; i < 3; i++) Build.Node("C" + i, p);
            // DelAllChild deactivates the children at once but they are only gone after the next
            // frame.
            Global.DelAllChild(p);
            Assert.False(p.GetChild(2).gameObject.activeSelf);
            Session.Frames(1);
            Assert.Equal(0, p.childCount);

            EngineHost.RegisterResource("Prefab/Star", Build.Prefab(Build.Root("Star")));
            // GP("Star") finds the prefab registered as "Prefab/Star", the same one G finds by its
            // full path. Both return an instantiated "(Clone)", and G returns null for an unknown
            // path.
            Assert.Equal("Star(Clone)", Global.GP("Star").name);
            Assert.Equal("Star(Clone)", Global.G("Prefab/Star").name);
            Assert.Null(Global.G("None"));
        }
    }
}

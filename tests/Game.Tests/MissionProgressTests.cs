/*
 * Tests the mission progress bar on its own. The bar gets a point prefab, a line and an unlock
 * ray, and is activated with five points spaced 40 apart. It then checks the bar width, where the
 * points are placed, how UnlockMission colours the points and moves the ray, and how Progress sets
 * the line width.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Play;
using PelveVia.UI;

namespace Game.Tests
{
    public class MissionProgressTests : GameTest
    {
        [Fact]
        public void PointsSpreadOverTheBarUnlockLightsThemAndProgressSetsTheLine()
        {
            GameObject point = Build.Root("Point", true);
            point.AddComponent<Image>();
            GameObject bar = Build.Root("Progress", true);
            UI_MissionProgress mp = bar.AddComponent<UI_MissionProgress>();
            mp.missionTotal = 5;
            mp.w = 40;
            mp.missionPointPrefab = (RectTransform)Build.Prefab(point).transform;
            mp.progressLine = (RectTransform)Build.Ui("Line", bar.transform).transform;
            mp.unlockRay = (RectTransform)Build.Ui("Unlock Ray", bar.transform).transform;
            Build.Ui("Ray", mp.unlockRay);
            mp.unlockRay.gameObject.SetActive(false);
            Build.Activate(bar);
            Session.Frames(1);

            // The width spans the gaps between points: (5 - 1) × 40 = 160.
            Assert.Equal(160, ((RectTransform)bar.transform).sizeDelta.x);
            // The line and the unlock ray are the first two children, and the five points follow
            // them at x = 0, 40, 80, 120, 160.
            Assert.Equal(2 + 5, bar.transform.childCount);
            for (int i = 0; i < 5; i++)
                Assert.Equal(new Vector2(i * 40, 0), ((RectTransform)bar.transform.GetChild(2 + i)).anchoredPosition);

            // Points up to and including index 2 turn white and the rest gray. The ray turns on at
            // point 2 (x 80), and its child gets a GC_UIEffect that scales it past 1.5 within ten
            // frames.
            mp.UnlockMission = 2;
            for (int i = 0; i < 5; i++)
                Assert.Equal(i <= 2 ? Color.white : Color.gray, bar.transform.GetChild(2 + i).GetComponent<Image>().color);
            Assert.True(mp.unlockRay.gameObject.activeSelf);
            Assert.Equal(new Vector2(80, 0), mp.unlockRay.anchoredPosition);
            Transform ray = mp.unlockRay.Find("Ray");
            Assert.NotNull(ray.GetComponent<GC_UIEffect>());
            Session.Frames(10);
            Assert.True(ray.localScale.x > 1.5f);

            // Setting the same value again does not move the ray back, so an unchanged value is
            // ignored.
            mp.unlockRay.anchoredPosition = Vector2.zero;
            mp.UnlockMission = 2;
            Assert.Equal(Vector2.zero, mp.unlockRay.anchoredPosition);

            // 0.5 sets the line to 100, which is half of 5 × 40, not half the 160 bar width.
            mp.Progress = 0.5f;
            Assert.Equal(100, mp.progressLine.sizeDelta.x);
        }
    }
}

/*
 * Checks the country data that Session.Start loads and the globe's easing: lookups by two-letter
 * id, the continent order with its ranked Hot list, and how CountryEarth turns its Earth child
 * towards the rotation chosen by its index I.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Play;

namespace Game.Tests
{
    public class CountryTests : GameTest
    {
        [Theory]
        [InlineData("US", "United States")]
        [InlineData("FR", "France")]
        [InlineData("XX", "Unknown")]
        public void GetCountryByIdFindsTheShortNameElseUnknown(string id, string enName)
        {
            Session.Start();
            CountryJSON.CountryLi c = CountryJSON.GetCountryById(id);
            Assert.Equal(enName, c.enName);
            // An unknown id gives a fallback entry whose short name is "Unknown" as well, not the
            // id that was asked for.
            Assert.Equal(enName == "Unknown" ? "Unknown" : id, c.shortName);
        }

        [Fact]
        public void HotContinentComesFirstInRankOrder()
        {
            Session.Start();
            CountryJSON.Continent[] all = CountryJSON.Json.Continents;
            Assert.Equal(new[] { "Hot", "Asia", "Europe", "America", "Oceania" }, all.Select(c => c.continent));
            // Hot holds exactly twenty countries, with hot ranks running 0 to 19 in list order.
            Assert.Equal(Enumerable.Range(0, 20), all[0].countryList.Select(c => c.hot));
            Assert.Equal(new[] { "CN", "US", "JP", "DE" }, all[0].countryList.Take(4).Select(c => c.shortName));
        }

        [Fact]
        public void EarthTurnsTowardsTheChosenRotationAlittleEachUpdate()
        {
            GameObject globe = Build.Root("Globe");
            Transform earth = Build.Node("Earth", globe.transform).transform;
            CountryEarth e = globe.AddComponent<CountryEarth>();
            e.ros = new[] { Quaternion.identity, Quaternion.Euler(0, 90, 0) };
            Build.Activate(globe);

            e.I = 1;
            Session.Frames(1);
            // One frame covers only part of the 90 degrees, so the turn eases in rather than
            // snapping, and 300 more frames bring it within half a degree.
            Assert.InRange(earth.localEulerAngles.y, 1.5f, 5f);
            Session.Frames(300);
            Assert.InRange(earth.localEulerAngles.y, 89.5f, 90f);
        }
    }
}

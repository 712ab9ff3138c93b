/*
 * Restarts the session with Session.Start and checks what survives: mission progress, settings,
 * the local leaderboard, raw save files and nickname generation. Some tests work through the UI
 * with Session.Click. Others write straight through GameData, GC.Save and GC.LocalScore and then
 * read the values back after the restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Play;
using PelveVia.LocalScore;

namespace Game.Tests
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void WonMissionStarsBestComboGuideAndSettingsOutliveARestart()
        {
            Boot();
            FormsTests.EnterMission1();
            // The combo record for mission 1 is set before the win, so that exactly 3 must come
            // back after the restart.
            GameData.Instance.Mission.missionHighestCombos[1] = 3;
            FormsTests.Win();
            GameData.GameMission m = GameData.Instance.Mission;
            int stars = m.missionStar[1];
            float best = m.missionHighestScore[1];
            Assert.True(stars > 0);
            // Goes back to the main screen and toggles sound off in the settings form, so the
            // setting has to be saved when the form closes.
            Assert.True(Session.Click("Form/UI Mission Finish/Back Btn"));
            Assert.True(Session.Click("Form/UI Main/Home/Setting Btn"));
            Assert.True(Session.Click("Form/GC Game Setting/Sound"));
            Assert.True(Session.Click("Form/GC Game Setting/Close"));

            Session.Start();
            // Waits while the restarted game boots up to the home screen before anything is read.
            Session.Wait(8);
            Assert.Contains("GameSetting: sound False, music True, English", Output());
            Assert.Contains("unlocked=2", Session.State());
            Assert.Contains(Session.Cubes(), c => c.StartsWith("Cube2 Green"));
            // The restarted game shows no guide path, which matches IsActiveGuide being false
            // after a win.
            Assert.DoesNotContain(Session.Screen(), l => l.Contains("/Guide/"));
            m = GameData.Instance.Mission;
            // Stars, best score, best combo and the guide flag are compared as one tuple against
            // the values from before the restart.
            Assert.Equal((stars, best, 3, false), (m.missionStar[1], m.missionHighestScore[1], m.missionHighestCombos[1], m.IsActiveGuide));
            string raw = PlayerPrefs.GetString("BallGameGameData");
            // The stored PlayerPrefs string does not contain the field name in plain text. Only
            // decrypting it with GC_Utility.Aes.De and "GameData" shows the JSON field.
            Assert.DoesNotContain("unlockMissionId", raw);
            Assert.Contains("\"unlockMissionId\":2", GC_Utility.Aes.De(raw, "GameData"));
        }

        [Fact]
        public void GameDataRestoresOnlyTheMissionProgress()
        {
            Session.Start();
            GameData gd = GameData.Instance;
            // A fresh start unlocks only mission 1.
            Assert.Equal(1, gd.Mission.unlockMissionId);
            gd.Mission.unlockMissionId = 3;
            gd.Mission.missionHighestScore[2] = 500;
            gd.Now.score = 777;
            gd.Now.breakTotal = 9;
            gd.Config.ballInitHp = 5;
            // Mission progress, current-play values and config are all changed before Save, to
            // show which of them are kept.
            gd.Save();

            Session.Start();
            gd = GameData.Instance;
            Assert.Equal((3, 500f), (gd.Mission.unlockMissionId, gd.Mission.missionHighestScore[2]));
            // Only Mission data is restored. Now comes back as score 0, no breaks, mission 3, 62
            // balls and ballBaseHp 100.
            Assert.Equal((0f, 0, 3, 62, 100.0), (gd.Now.score, gd.Now.breakTotal, gd.Now.mission, gd.Now.ballNum, gd.Now.ballBaseHp));
            // Config is not saved either, so ballInitHp goes back to 100.
            Assert.Equal(100.0, gd.Config.ballInitHp);
        }

        [Theory]
        [InlineData(null, true, true, "English")]
        [InlineData("{}", true, true, "English")]
        [InlineData("{\"soundEffect\":false,\"language\":\"China\"}", false, true, "China")]
        public void SettingsLoadWithDefaultsForWhatIsNotSaved(string saved, bool sound, bool music, string language)
        {
            // With null the key is never written. "{}" and partial JSON show that any field left
            // out falls back to sound on, music on and English.
            if (saved != null) PlayerPrefs.SetString("BallGameGameSetting", saved);
            Session.Start();
            var s = GC.GameSetting.Setting;
            Assert.Equal((sound, music, language), (s.soundEffect, s.backgroundMusic, s.language));
            // "China" maps the localization tag to "cn", and every other language maps it to "en".
            Assert.Equal(language == "China" ? "cn" : "en", GC.Localization.Language.ActivLanguageTag);
        }

        [Fact]
        public void LocalBoardKeepsEachNamesBestBestFirstAcrossARestart()
        {
            Session.Start();
            // Within a tag each name keeps only its best score: a ends with 20 (10 then 20) and b
            // ends with 30 (30 then 5).
            GC.LocalScore.Submit("score", "a", 10);
            GC.LocalScore.Submit("score", "b", 30);
            GC.LocalScore.Submit("score", "a", 20);
            GC.LocalScore.Submit("score", "b", 5);
            GC.LocalScore.Submit("other", "c", 99);

            Session.Start();
            // All three entries are reloaded over both tags, and "score" lists them best first.
            Assert.Contains("LocalScore: 3 entries", Output());
            Assert.Equal(new[] { "b 30", "a 20" }, GC.LocalScore.GetList("score").Select(l => l.name + " " + l.score));
            // With null data the ranking form shows the "score" board numbered from 1. An unknown
            // tag shows a placeholder.
            var form = (PelveVia.Rank.GC_UIRanking)GC.Ranking.OpenRanking(null);
            Assert.Equal("1. b 30\n2. a 20", form.listTxt.text);
            form = (PelveVia.Rank.GC_UIRanking)GC.Ranking.OpenRanking(new GC_RankingData { tag = "none" });
            Assert.Equal("No scores yet", form.listTxt.text);
        }

        [Fact]
        public void SaveManagerKeepsFilesAndClearMakesTheNextStartAFirstRun()
        {
            Session.Start();
            // A missing file loads as an empty string, not as an error.
            Assert.Equal("", GC.Save.Load2File("a.txt"));
            GC.Save.Save2File("a.txt", "{\"x\":\"é\"}");
            // Files go under persistentDataPath/Save, and non-ASCII text reads back unchanged.
            Assert.Equal("{\"x\":\"é\"}", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save", "a.txt")));
            Assert.Equal("{\"x\":\"é\"}", GC.Save.Load2File("a.txt"));
            Assert.Equal("", GC.Save.Load2File("b.txt"));
            GC.Player.GuestLogin();
            GameData.Instance.Mission.unlockMissionId = 3;
            GameData.Instance.Save();

            // Clear removes the account and the GameData save, so the next start is a first run.
            // Files written by Save2File are kept.
            GC.Save.Clear();
            Session.Start();
            Assert.Contains("Player: no account", Output());
            Assert.Equal(1, GameData.Instance.Mission.unlockMissionId);
            Assert.Equal("{\"x\":\"é\"}", GC.Save.Load2File("a.txt"));
        }

        [Fact]
        public void NicknamesArePlayerDigitsOrBuiltFromTheChineseLists()
        {
            Session.Start();
            // Seeds Unity's random generator, so the names drawn in this test repeat from run to
            // run.
            UnityEngine.Random.InitState(3);
            // The default language gives "player" followed by 8 digits.
            Assert.Matches(@"^player\d{8}$", NicknameCreater.GetRndName());

            GC.GameSetting.Setting.language = "China";
            string dir = Path.Combine(Application.dataPath, "StreamingAssets", "0.0.1", "Localization", "cn");
            // Turns a word list into an alternation group. ADJ is split on newlines and the other
            // lists on spaces.
            string L(string n, char sep) => "(" + string.Join("|", File.ReadAllText(Path.Combine(dir, "China_Nickname_" + n + ".txt")).Split(sep)) + ")";
            // A name is ADJ + X1 followed by either SM or X2 + X3. The groups are numbered 1 ADJ,
            // 2 X1, 3 the choice, 4 SM, 5 X2, 6 X3.
            var name = new Regex("^" + L("ADJ", '\n') + L("X1", ' ') + "(" + L("SM", ' ') + "|" + L("X2", ' ') + L("X3", ' ') + ")$");
            var names = Enumerable.Range(0, 50).Select(i => NicknameCreater.GetRndName()).ToList();
            Assert.All(names, n => Assert.Matches(name, n));
            // Among the 50 names both endings appear: group 4 (SM) and group 5 (X2 + X3).
            Assert.Contains(names, n => name.Match(n).Groups[4].Success);
            Assert.Contains(names, n => name.Match(n).Groups[5].Success);

            Output();
            // Trace prints 100 names, one per line, and each must fit the same pattern.
            NicknameCreater.Trace();
            string[] lines = Output().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(100, lines.Length);
            Assert.All(lines, n => Assert.Matches(name, n));
        }
    }
}

/*
 * Drives the on-screen trace panel through its Open, Clear and Close buttons and reads the panel's
 * text from the screen dump. Entries are numbered from the oldest. Clear empties the text but
 * numbering carries on.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Play;

namespace Game.Tests
{
    public class TracerTests : GameTest
    {
        /// <summary>
        /// Path prefix of every element of the trace panel in the screen dump.
        /// </summary>
        const string P = "_PelveVia/Runtime/Trace/Tracer/";

        static string Log()
        {
            // Returns null once the panel is closed, because the text element is then no longer
            // listed.
            return Session.Screen().FirstOrDefault(l => l.StartsWith(P + "Box/Text: "));
        }

        [Fact]
        public void OpenShowsNumberedEntriesNewestFirstClearEmptiesCloseHides()
        {
            Boot();
            Assert.Contains(P + "Open [button]", Session.Screen());

            GC.Trace.Log("hello");
            Assert.True(Session.Click(P + "Open"));
            string log = Log();
            Assert.DoesNotContain(P + "Open [button]", Session.Screen());

            int[] nums = Regex.Matches(log, @"\[ (\d+) \]\n").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            // Entry numbers must run from the count down to 1, so the newest entry is shown first.
            Assert.Equal(Enumerable.Range(1, nums.Length).Reverse(), nums);
            Assert.StartsWith(P + "Box/Text: [ " + nums.Length + " ]\nhello\n<size=14><color=#666666>TracerTests.", log);
            // The oldest entry is "Trace Init" together with its call stack.
            Assert.EndsWith("[ 1 ]\nTrace Init\n<size=14><color=#666666>GC.ComponentInit\nGC.Awake\nEngine.Send\n</color></size>\n", log);

            Session.Click(P + "Box/Clear");
            Assert.Equal(P + "Box/Text: ", Log());
            GC.Trace.Success("ok");
            // After Clear the next entry gets the number after the last one. Success wraps its
            // text in a green colour tag.
            Assert.StartsWith(P + "Box/Text: [ " + (nums.Length + 1) + " ]\n<color=#33cc33>ok</color>\n", Log());

            Session.Click(P + "Box/Close");
            Assert.Null(Log());
            Assert.Contains(P + "Open [button]", Session.Screen());
        }
    }
}

/*
 * Parses the command-line options, starts a Session, then reads commands from standard input until
 * end of input or "quit". Each non-blank line is echoed with a "> " prefix and passed to Run,
 * which maps the first word to a Session call. An unknown word, a missing argument or a number
 * that does not parse makes Run return false, and the usage text is printed instead.
 */
using System;
using System.Globalization;

namespace Play
{
    /// <summary>
    /// The start: builds the intro scene, then runs one typed command a line until quit.
    /// Options: --gun (BallEmitter.isGun), --test-mission N (BallEmitter.testMission).
    /// </summary>
    public static class Program
    {
        const string Usage = "commands: frames N | wait S | mouse X Y | down | up | throw X Y | click PATH | screen | cubes | state | quit";

        public static void Main(string[] args)
        {
            bool isGun = Array.IndexOf(args, "--gun") >= 0;
            int i = Array.IndexOf(args, "--test-mission");
            // The mission number is read only when "--test-mission" has an argument after it;
            // otherwise -1 is passed. A non-numeric value throws here.
            int testMission = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : -1;

            Session.Start(isGun, testMission);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "") continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                if (!Run(line)) Console.WriteLine(Usage);
            }
        }

        static float Num(string s)
        {
            // Invariant culture, so "0.5" parses the same whatever the machine's locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static bool Run(string line)
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (a[0])
                {
                    // The count defaults to 1, and a fractional count is truncated by the int
                    // cast: "frames 2.9" runs 2 frames.
                    case "frames": Session.Frames(a.Length > 1 ? (int)Num(a[1]) : 1); return true;
                    case "wait": Session.Wait(Num(a[1])); return true;
                    case "mouse": Session.Mouse(Num(a[1]), Num(a[2])); return true;
                    case "down": Session.Button(true); return true;
                    case "up": Session.Button(false); return true;
                    case "throw": Session.Throw(Num(a[1]), Num(a[2])); return true;
                    case "click":
                        // The path is everything after "click ", taken from the whole line so that
                        // names containing spaces survive; an unknown path still counts as a valid
                        // command.
                        if (!Session.Click(line.Substring(6).Trim())) Console.WriteLine("no such UI object");
                        return true;
                    case "screen": Session.Screen().ForEach(Console.WriteLine); return true;
                    case "cubes": Session.Cubes().ForEach(Console.WriteLine); return true;
                    case "state": Console.WriteLine(Session.State()); return true;
                }
            }
            catch (FormatException) { }
            catch (IndexOutOfRangeException) { }
            // Reached for unknown commands, and for the FormatException or
            // IndexOutOfRangeException that missing or bad arguments raise.
            return false;
        }
    }
}

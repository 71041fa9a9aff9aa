// Tests the start (example/Program.cs): typed sessions from scene 0 through the menus into the game.
using System;
using System.IO;
using Example;
using Xunit;

namespace Tests
{
    public class StartTests : World
    {
        static string Run(string session)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            var text = new StringWriter();
            Console.SetIn(new StringReader(session));
            Console.SetOut(text);
            try
            {
                Program.Main();
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return text.ToString();
        }

        /// From scene 0 a typed session builds a spell, reaches the game, walks and dodges; its quit
        /// opens the address that "Website On Exit" left for the application's end.
        [Fact]
        public void SessionReachesTheJobsFromSceneZero()
        {
            string s = Run(@"frames 1
click 400 318
frames 1
click 400 78
frames 1
click 166 208
frames 1
click 136 450
frames 1
click 694 78
frames 1
click 664 450
frames 2
gui
click 136 546
frames 1
key W
frames 30
show Player
key Space
frames 10
show Player
quit");
            Assert.Contains("scene 1 loaded", s);
            Assert.Contains("Button (604, 48, 180, 60) \"Spell 0\"", s);
            Assert.Contains("scene 2 loaded", s);
            Assert.Matches(@"\nPlayer \(0\.00, 1\.00, [1-9]\.\d\d\) volume 0\.\d+ playing Step", s);
            Assert.Matches(@"\nPlayer \(0\.00, 1\.[5-9]\d, ", s);
            Assert.EndsWith("> quit\nOpenURL: http://example.com/goodbye", s.Trim().Replace("\r", ""));
        }

        /// Holding the PauseOnKey key pauses the frames asked for; a bad command or number is reported and the rest runs.
        [Fact]
        public void PauseAndBadInput()
        {
            string s = Run(@"scene 2
key P
frames 10
release P
bogus
frames x
frames 5
click 1
quit
frames 3");
            Assert.Contains("paused after 1 of 10 frames", s);
            Assert.Contains("unknown command 'bogus'", s);
            Assert.Contains("bad number 'x'", s);
            Assert.Contains("ran 5 frames", s);
            Assert.Contains("'click' takes 2 argument(s)", s);
            Assert.DoesNotContain("ran 3", s);
        }
    }
}

// The start (it does Unity's part): registers the scenes, then reads commands from standard input that run frames and feed input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Reads one command a line until `quit` or the end of input, then quits as Unity does. Commands:
    /// frames N, key NAME, release NAME, mouse X Y, click X Y, wheel X Y N, scene N, show [NAME], gui, quit.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // Registration comes first so that index 0 already has its builder when the main menu
            // is loaded on the next line.
            Scenes.Register();
            EngineLoop.LoadScene(0);
            Console.WriteLine("scene 0 loaded");

            string line;
            // The loop ends in three ways: end of input (ReadLine returns null), a quit line, or
            // the game asking to quit. Each of them falls through to Application.Quit below.
            while ((line = Console.ReadLine()) != null)
            {
                // A null separator splits on any whitespace, and RemoveEmptyEntries drops the
                // gaps. So "  frames   10 " gives ["frames", "10"], and a blank line gives an
                // empty array.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines whose first word starts with # are skipped without an
                // echo, so a command script may carry its own remarks.
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                // Echoing the trimmed command before its output lets a transcript show which
                // command printed what.
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit")
                {
                    break;
                }

                // An exception from a command, including one thrown by game code during the frames
                // it ran, is printed, and the loop goes on with the next line.
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("failed: " + e.GetType().Name + ": " + e.Message);
                }

                // Checked after every command, because a frame it ran may have called
                // Application.Quit (an Exit button being clicked, for example). Any remaining
                // input is then left unread.
                if (EngineLoop.QuitRequested)
                {
                    Console.WriteLine("Application.Quit was called: exiting");
                    break;
                }
            }
            // The player quit: OnApplicationQuit is sent unless Application.Quit already sent it.
            Application.Quit();
            // The exit code is 0 whether commands failed or not.
            return 0;
        }

        /// <summary>
        /// Dispatches on the first word. Each case checks the argument count and parses the
        /// arguments before acting; when a check fails, only its message is printed and nothing
        /// changes.
        /// </summary>
        static void Run(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    int n;
                    // Count and Int short-circuit, so a missing or bad N prints one message and
                    // runs no frames. Int refuses negatives, so N is 0 or more.
                    if (Count(words, 2) && Int(words[1], out n))
                    {
                        // The level is noted before running so that a scene change made by game
                        // code during those frames can be reported afterwards.
                        int level = Application.loadedLevel;
                        int ran = EngineLoop.RunFrames(n);
                        // The paused form sets the count RunFrames returned against the n asked
                        // for, e.g. "paused after 3 of 10 frames".
                        if (EngineLoop.Paused)
                        {
                            Console.WriteLine("paused after " + ran + " of " + n + " frames");
                        }
                        else
                        {
                            Console.WriteLine("ran " + ran + " frames");
                        }
                        if (Application.loadedLevel != level)
                        {
                            Console.WriteLine("scene " + Application.loadedLevel + " loaded");
                        }
                    }
                    break;
                case "key":
                case "release":
                    KeyCode key;
                    if (Count(words, 2) && Key(words[1], out key))
                    {
                        // One case serves both words: key passes true and release passes false for
                        // the same parsed KeyCode.
                        Input.SetKey(key, words[0] == "key");
                    }
                    break;
                case "mouse":
                case "click":
                    float x, y;
                    if (Count(words, 3) && Float(words[1], out x) && Float(words[2], out y))
                    {
                        // Only mouse flips y, using Screen.height - y. With a screen height of
                        // 600, "mouse 100 50" sets the position (100, 550), so its y counts from
                        // the top. click hands its numbers to Input.Click unchanged.
                        if (words[0] == "click")
                        {
                            Input.Click(x, y);
                        }
                        else
                        {
                            Input.SetMousePosition(x, Screen.height - y);
                        }
                    }
                    break;
                case "wheel":
                    float wheelX, wheelY, lines;
                    if (Count(words, 4) && Float(words[1], out wheelX) && Float(words[2], out wheelY) && Float(words[3], out lines))
                    {
                        Input.Wheel(wheelX, wheelY, lines);
                    }
                    break;
                case "scene":
                    int index;
                    if (Count(words, 2) && Int(words[1], out index))
                    {
                        // Int has already refused negatives, so this check catches indices past
                        // the last scene: with Count 3, "scene 3" prints "no scene 3 (0 to 2)".
                        if (index < 0 || index >= Scenes.Count)
                        {
                            Console.WriteLine("no scene " + index + " (0 to " + (Scenes.Count - 1) + ")");
                        }
                        else
                        {
                            EngineLoop.LoadScene(index);
                            Console.WriteLine("scene " + index + " loaded");
                        }
                    }
                    break;
                case "show":
                    // A missing second word means no filter; any words after the second are
                    // ignored.
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                case "gui":
                    ShowGui();
                    break;
                default:
                    Console.WriteLine("unknown command '" + words[0] + "' (frames N, key NAME, release NAME, mouse X Y, click X Y, wheel X Y N, scene N, show [NAME], gui, quit)");
                    break;
            }
        }

        /// <summary>
        /// Lists the active scene objects (or those whose name holds the filter) with their path, world
        /// position, local scale (when not 1, 1, 1), a camera's rect, a particle system's emission rate,
        /// an audio source's volume and the clip it plays.
        /// </summary>
        static void Show(string filter)
        {
            // Inactive objects are skipped. The filter is a case-insensitive substring test, so
            // "show cam" matches both "Main Camera" and "Effects Camera".
            foreach (GameObject go in EngineLoop.SceneObjects)
            {
                if (!go.activeInHierarchy || (filter != null && go.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0))
                {
                    continue;
                }
                string path = go.name;
                // Walks up through the parents, prepending each name, so the Dust object under
                // Player prints as "Player/Dust".
                for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
                {
                    path = parent.name + "/" + path;
                }
                // What it plays shows whether audio was started (nothing is heard here).
                AudioSource source = go.GetComponent<AudioSource>();
                // Worked out early but appended last, after the volume.
                string playing = source != null && source.isPlaying && source.clip != null ? " playing " + source.clip.name : "";
                var text = new StringBuilder(path + " " + Format(go.transform.position));
                // An exact Equals test, so a block prints its size here while an unscaled object
                // prints nothing extra.
                if (!go.transform.localScale.Equals(Vector3.one))
                {
                    text.Append(" scale " + Format(go.transform.localScale));
                }
                Camera camera = go.GetComponent<Camera>();
                if (camera != null)
                {
                    Rect r = camera.rect;
                    text.Append(string.Format(CultureInfo.InvariantCulture, " rect ({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r.x, r.y, r.width, r.height));
                }
                ParticleSystem particles = go.GetComponent<ParticleSystem>();
                if (particles != null)
                {
                    // "0.##" drops trailing zeros: 10 prints as "10" and 2.5 as "2.5".
                    text.Append(string.Format(CultureInfo.InvariantCulture, " emission {0:0.##}", particles.emissionRate));
                }
                if (source != null)
                {
                    text.Append(string.Format(CultureInfo.InvariantCulture, " volume {0:0.##}", source.volume));
                }
                Console.WriteLine(text + playing);
            }
        }

        /// <summary>Lists what OnGUI drew in the last frame.</summary>
        static void ShowGui()
        {
            foreach (GUI.DrawnItem item in GUI.Drawn)
            {
                var text = new StringBuilder(item.Kind);
                Rect r = item.Rect;
                // "0.#" gives at most one decimal, e.g. 12.25 prints as "12.3" and 40 as "40".
                text.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", r.x, r.y, r.width, r.height));
                if (!string.IsNullOrEmpty(item.Text))
                {
                    text.Append(" \"" + item.Text + "\"");
                }
                if (!string.IsNullOrEmpty(item.TextureName))
                {
                    text.Append(" texture " + item.TextureName);
                }
                Console.WriteLine(text);
            }
        }

        static string Format(Vector3 v)
        {
            // The invariant culture keeps a dot as the decimal point whatever the machine's
            // locale, so (0, 1, 15) prints as "(0.00, 1.00, 15.00)".
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
        }

        static bool Count(string[] words, int count)
        {
            // count includes the command word, so Count(words, 2) means exactly one argument; too
            // few and too many both fail.
            if (words.Length == count)
            {
                return true;
            }
            Console.WriteLine("'" + words[0] + "' takes " + (count - 1) + " argument(s)");
            return false;
        }

        static bool Int(string word, out int value)
        {
            // Text that is not an integer and negative values are refused alike, so frames and
            // scene never receive a negative number.
            if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value >= 0)
            {
                return true;
            }
            Console.WriteLine("bad number '" + word + "'");
            return false;
        }

        static bool Float(string word, out float value)
        {
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, e.g. "-1.5" or
            // "1e2".
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }
            Console.WriteLine("bad number '" + word + "'");
            return false;
        }

        static bool Key(string word, out KeyCode key)
        {
            // Names only: Enum.TryParse would also take "1" as the number of some other key.
            if (!char.IsDigit(word[0]) && word[0] != '-' && Enum.TryParse(word, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
            {
                return true;
            }
            // When the first-character test stops the check early, TryParse never runs, so the out
            // value must be set here before returning.
            key = default(KeyCode);
            Console.WriteLine("unknown key '" + word + "' (KeyCode names: W, Space, Alpha1, Mouse0, ...)");
            return false;
        }
    }
}

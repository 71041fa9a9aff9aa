// Tests spell property lists (defaults, merging, bad definitions), colour maps and the log file.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using UnityEngine;
using Xunit;
using Color = System.Drawing.Color;

namespace Tests
{
    public class PropertyTests : World
    {
        static float Num(PropertyList l, PropertyName n)
        {
            var p = l.Get<PropertyType>(n);
            return p is NumericConverging c ? c.GetValue() : ((NumericAveraging)p).GetValue();
        }

        static PropertyList Load(string xml)
        {
            var d = new XmlDocument();
            d.LoadXml("<properties>" + xml + "</properties>");
            return new PropertyLoader(d.DocumentElement).LoadAllProperties();
        }

        /// An empty list gives every property from the default file; asking for another type gives null.
        [Fact]
        public void EmptyListReturnsEveryDefault()
        {
            var l = new PropertyList();
            foreach (PropertyName n in Enum.GetValues(typeof(PropertyName)))
            {
                Assert.Equal(n, l.Get<PropertyType>(n).GetPropertyName());
            }
            Assert.Equal(10, l.Get<NumericConverging>(PropertyName.DAMAGE).GetValue());
            Assert.Equal(0.3f, l.Get<NumericConverging>(PropertyName.QUANTITY).GetDamp());
            Assert.Equal(3, l.Get<NumericAveraging>(PropertyName.MAX_CASTING_AIM_SPEED).GetValue());
            Assert.Equal(Color.FromArgb(255, 128, 0), l.Get<ColorPalette>(PropertyName.COLOR_PALETTE).Primary);
            Assert.NotNull(l.Get<Audio>(PropertyName.FAIL_AUDIO));
            Assert.Null(l.Get<NumericAveraging>(PropertyName.DAMAGE));
        }

        /// Elements merge as the spell caster merges them: damped sum, mean, palettes mixed in Lab,
        /// the first audio kept; merging the same lists again gives the same result.
        [Fact]
        public void ElementsMergeByTheirTypesAlikeTwice()
        {
            var e = PlayerSave.GetAquiredElements().ToDictionary(x => x.GetName());
            var lists = new[] { "Light", "Arcane", "Fire" }.Select(n => e[n].GetProperties()).ToList();
            for (int i = 0; i < 2; i++)
            {
                var m = PropertyList.MergeElements(lists);
                Assert.Equal(10.5f, Num(m, PropertyName.DAMAGE), 3); // 5 + 10 * 0.5 + 2 * 0.25
                Assert.Equal(1.5f, Num(m, PropertyName.MAX_CONTINUOUS_CAST_TIME), 3); // (2 + 1 default + 1.5) / 3
                // Lab mean of (255,230,120), (160,60,220), (230,70,20); the RGB mean would be (215,120,120).
                Color p = m.Get<ColorPalette>(PropertyName.COLOR_PALETTE).Primary;
                Assert.InRange(p.R, 227, 229);
                Assert.InRange(p.G, 123, 125);
                Assert.InRange(p.B, 125, 127);
                AudioPlayer a = m.Get<Audio>(PropertyName.CONTINUOUS_AUDIO).InitializePlayer();
                Assert.Equal("Continuous", a.GetClip().name);
                Assert.Equal(0.6f, a.Volume, 3);
                Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => Assert.True(s.loop));
            }
        }

        /// A missing or unparsable argument fails naming the property; an unknown name fails to load.
        [Fact]
        public void BadDefinitionsFailNamingTheProperty()
        {
            foreach (var (n, args) in new[]
            {
                ("DAMAGE", "<value>x</value><multi_property_damp>0.5</multi_property_damp>"),
                ("SCALE", ""),
                ("COLOR_PALETTE", "<primary0-255>1, 2</primary0-255><secondary0-255>0, 0, 0</secondary0-255><accent0-255>0, 0, 0</accent0-255>"),
                ("CAST_AUDIO", "<clip_path>Audio/Cast</clip_path><volume>1</volume><looping>false</looping><is_3d>true</is_3d>"),
            })
            {
                var ex = Assert.Throws<TargetInvocationException>(() => Load("<" + n + ">" + args + "</" + n + ">"));
                Assert.StartsWith(n + " - ", Assert.IsType<InvalidPropertyDefinitionException>(ex.InnerException).Message);
            }
            Assert.Throws<PropertyLoadException>(() => Load("<POWER><value>1</value></POWER>"));
        }

        /// ReplaceColors recolours exactly the opaque pure red, green and blue pixels of the projectile's colour map.
        [Fact]
        public void ReplaceColorsRecoloursOnlyPureRedGreenBlue()
        {
            var map = new Bitmap(new MemoryStream(Resources.Load<TextAsset>(Config.GetString("spells/projectile/color_map")).bytes));
            map.SetPixel(1, 1, Color.FromArgb(128, 255, 0, 0));
            map.SetPixel(3, 3, Color.FromArgb(254, 0, 0));
            Color p = Color.FromArgb(1, 2, 3), s = Color.FromArgb(4, 5, 6), a = Color.FromArgb(7, 8, 9);
            var after = new ColorPalette(PropertyName.COLOR_PALETTE, p, s, a).ReplaceColors(map);
            // Map rows: red red green green (twice), then blue blue grey grey (twice).
            Assert.Equal(new[] { p, p, s, s, a, a, Color.FromArgb(40, 40, 40), Color.FromArgb(128, 255, 0, 0), Color.FromArgb(254, 0, 0) }.Select(c => c.ToArgb()),
                new[] { (0, 0), (1, 0), (2, 0), (3, 1), (0, 2), (1, 3), (2, 2), (1, 1), (3, 3) }.Select(xy => after.GetPixel(xy.Item1, xy.Item2).ToArgb()));
        }

        /// Debug messages made after the game scene's UnityDebugCatcher started reach game.log by severity.
        [Fact]
        public void DebugMessagesReachTheLogFile()
        {
            Debug.Log("too early");
            EngineLoop.LoadScene(2);
            Frames(1);
            Debug.Log("note");
            Debug.LogWarning("careful");
            Debug.LogError("broken");
            Debug.LogException(new Exception("thrown"));
            string log = File.ReadAllText("game.log");
            Assert.Contains("[INFO] > note", log);
            Assert.Contains("[WARNING] > careful", log);
            Assert.Contains("[ERROR] > broken", log);
            Assert.Contains("[ERROR] > System.Exception: thrown", log);
            Assert.DoesNotContain("too early", log);
        }
    }
}

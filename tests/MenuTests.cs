// Tests the main menu (scene 0) and spell building (scene 1) as a player clicks them.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Behaviours.UI;
using Assets.Scripts.Other.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : World
    {
        static Rect At(string what, int n = 0)
        {
            return GUI.Drawn.Where(d => d.Text == what || d.TextureName == what).ElementAt(n).Rect;
        }

        static bool Shows(string text)
        {
            return GUI.Drawn.Any(d => d.Text == text);
        }

        static void Click(string text, int n = 0)
        {
            Rect r = At(text, n);
            Input.Click(r.center.x, r.center.y);
            Frames(2);
        }

        static void Add(string element)
        {
            Click(element);
            Click("Add >");
        }

        // Icons and names drawn inside the named list, top to bottom.
        static string[] List(string name)
        {
            Rect r = GameObject.Find(name).GetComponent<GUITransform>().GetPixelRect();
            return GUI.Drawn.Where(d => r.Contains(d.Rect.position)).Select(d => d.Text ?? d.TextureName).ToArray();
        }

        static void Is(float x, float y, float w, float h, Rect r)
        {
            Assert.Equal(new Rect(x, y, w, h).ToString(), r.ToString());
        }

        static void Open(int scene)
        {
            EngineLoop.LoadScene(scene);
            Frames(1);
        }

        static void Save(int slot, params string[] names)
        {
            PlayerSave.WriteSpell(slot, names.Select(n => PlayerSave.GetAquiredElements().First(e => e.GetName() == n)).ToArray());
        }

        /// Main menu: every control is drawn where its GUITransform puts it for the screen size.
        [Fact]
        public void ControlsAreDrawnAtTheirPlace()
        {
            Screen.SetResolution(1000, 500, false);
            Open(0);
            Click("Credits");
            Is(250, 25, 500, 450, At("Panel Background"));
            Is(300, 5, 400, 30, At("Spell Game"));
            Is(20, 10, 100, 50, At("Icon"));
            Is(350, 90, 300, 30, At("Play"));
            Is(300, 470, 400, 25, At("Made with a stand-in engine"));
            foreach (GUITransform t in UnityEngine.Object.FindObjectsOfType<GUITransform>())
            {
                Assert.Contains(GUI.Drawn, d => d.Rect.ToString() == t.GetPixelRect().ToString());
            }
        }

        /// Main menu: each button does its action on a click.
        [Fact]
        public void ButtonsDoTheirActions()
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Open(0);
                AudioSource sound = GameObject.Find("Sound").audio;
                Assert.False(sound.isPlaying);
                Click("Sound");
                Assert.True(sound.isPlaying);
                Click("Message");
                Is(300, 520, 200, 30, At("Hello from the menu"));
                Frames(40);
                Assert.True(Shows("Hello from the menu"));
                Frames(40);
                Assert.False(Shows("Hello from the menu"));
                Click("Credits");
                Assert.True(Shows("Made with a stand-in engine"));
                Assert.Single(GUI.Drawn, d => d.TextureName == "Icon");

                Click("Website");
                Assert.Equal("OpenURL: http://example.com/", output.ToString().Trim());
                Click("Website On Exit");
                Click("Build Spells");
                Assert.NotNull(GameObject.Find("Spell Build Manager"));
                Click("Menu");
                Assert.DoesNotContain("goodbye", output.ToString());
                Click("Exit");
                Assert.True(EngineLoop.QuitRequested);
                Assert.Equal("OpenURL: http://example.com/\nOpenURL: http://example.com/goodbye", output.ToString().Trim().Replace("\r", ""));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// Main menu: the background spans the screen's width and the effects camera's rect matches it.
        [Fact]
        public void BackgroundFillsTheWidthAndEffectsCameraMatches()
        {
            Open(0);
            Camera cam = GameObject.Find("Main Camera").camera;
            Transform bg = GameObject.Find("Background").transform;
            Vector3 a = cam.WorldToScreenPoint(bg.TransformPoint(new Vector3(-0.5f, -0.5f, 0)));
            Vector3 b = cam.WorldToScreenPoint(bg.TransformPoint(new Vector3(0.5f, 0.5f, 0)));
            // The 1024 x 512 texture across the 800 x 600 screen: 400 px high.
            Assert.Equal(800, Math.Abs(b.x - a.x), 2);
            Assert.Equal(400, Math.Abs(b.y - a.y), 2);
            Is(0, 1 / 6f, 1, 2 / 3f, GameObject.Find("Effects Camera").camera.rect);
        }

        /// Main menu: moving the mouse onto and off a button fires its enter and exit actions once each.
        [Fact]
        public void HoverFiresEnterAndExitOnce()
        {
            Open(0);
            AudioSource enter = GameObject.Find("Hover Me").audio;
            Rect r = At("Hover Me");
            Input.SetMousePosition(r.center.x, Screen.height - r.center.y);
            Frames(2);
            Assert.True(enter.isPlaying);
            Assert.False(Shows("The mouse left"));
            Frames(30);
            Assert.False(enter.isPlaying);
            Input.SetMousePosition(5, 5);
            Frames(2);
            Assert.True(Shows("The mouse left"));
            Assert.False(enter.isPlaying);
            Frames(80);
            Assert.False(Shows("The mouse left"));
        }

        /// Spell building: the elements are listed with their icons.
        [Fact]
        public void ElementsAreListed()
        {
            Open(1);
            Assert.Equal(new[] { "Projectile", "Arcane", "Beam", "Light", "Flamethrower", "Fire", "Shield", "Ice", "Mortar", "Earth" }, List("Elements"));
        }

        /// Spell building: Add and Remove move the selected element between the lists; no selection, no move.
        [Fact]
        public void AddAndRemoveMoveTheSelectedElement()
        {
            Open(1);
            Click("Add >");
            Assert.Empty(List("Build"));
            Add("Fire");
            Add("Ice");
            Assert.Equal(new[] { "Flamethrower", "Fire", "Shield", "Ice" }, List("Build"));
            Click("< Remove");
            Assert.Equal(4, List("Build").Length);
            Click("Fire", 1);
            Click("< Remove");
            Assert.Equal(new[] { "Shield", "Ice", "Highlight" }, List("Build"));
        }

        /// Spell building: Make Spell saves the build list into the selected slot, shows "Spell N" and empties the build list.
        [Fact]
        public void MakeSpellSavesIntoTheSelectedSlot()
        {
            Open(1);
            Add("Fire");
            Add("Earth");
            Click("Empty Slot", 2);
            Click("Make Spell");
            Assert.Equal(new[] { 2 }, PlayerSave.GetSpells().Keys);
            Assert.Equal(new[] { "Fire", "Earth" }, PlayerSave.GetSpells()[2].Select(e => e.GetName()));
            Assert.Equal(new[] { "2", "Spell 2", "Highlight", "3" }, List("Spells").Skip(4).Take(4));
            Assert.Empty(List("Build"));
        }

        /// Spell building: with no build list or no slot selected Make Spell saves nothing.
        [Fact]
        public void MakeSpellWithoutBuildOrSlotSavesNothing()
        {
            Open(1);
            Click("Empty Slot");
            Click("Make Spell");
            Open(1);
            Add("Fire");
            Click("Make Spell");
            Assert.False(File.Exists("spells.xml"));
            Assert.Equal(new[] { "Flamethrower", "Fire" }, List("Build"));
        }

        /// Spell building: Edit Spell brings the elements back, leaves an empty slot and unsaves the spell.
        [Fact]
        public void EditSpellBringsItBack()
        {
            Save(1, "Light", "Earth");
            Save(3, "Arcane");
            Open(1);
            Click("Spell 1");
            Click("Edit Spell");
            Assert.Equal(new[] { "Beam", "Light", "Mortar", "Earth" }, List("Build"));
            Assert.Equal(new[] { "1", "Empty Slot", "Highlight" }, List("Spells").Skip(2).Take(3));
            Assert.Equal(new[] { 3 }, PlayerSave.GetSpells().Keys);
        }

        /// Spell building: a new start shows the saved spells in their slots.
        [Fact]
        public void SavedSpellsShowInTheirSlots()
        {
            Save(0, "Fire");
            Save(3, "Ice", "Arcane");
            Open(1);
            Assert.Equal(new[] { "0", "Spell 0", "1", "Empty Slot", "2", "Empty Slot", "3", "Spell 3", "4", "Empty Slot" }, List("Spells"));
        }
    }
}

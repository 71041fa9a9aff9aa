// Tests the spells cast in the start's game scene through PlayerSpellCaster, and the decal burns.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells.Factories;
using Edelweiss.DecalSystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class SpellTests : World
    {
        /// <summary>Saves the spells (element names joined by '+') in slots 0, 1, ... and loads the game.</summary>
        static void Game(params string[] spells)
        {
            List<Element> all = PlayerSave.GetAquiredElements();
            for (int i = 0; i < spells.Length; i++)
            {
                PlayerSave.WriteSpell(i, spells[i].Split('+').Select(n => all.First(e => e.GetName() == n)).ToArray());
            }
            EngineLoop.LoadScene(2);
            Frames(1);
        }

        static T[] Live<T>() where T : Object
        {
            return Object.FindObjectsOfType<T>();
        }

        static bool On(string name)
        {
            return EngineLoop.SceneObjects.Any(g => g.name == name && g.activeInHierarchy);
        }

        static void Near(Vector3 expected, Vector3 actual, float within = 0.3f)
        {
            Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual);
        }

        static Transform Find(string name)
        {
            return GameObject.Find(name).transform;
        }

        static FlamethrowerController[] Flaming()
        {
            return Live<FlamethrowerController>().Where(f => f.particleSystem.isPlaying).ToArray();
        }

        // Projectile: flies from the player, explodes where it hits (the target) or at its range, leaves a burn.
        [Fact]
        public void ProjectileFliesExplodesAndBurns()
        {
            Game("Arcane");
            Hold(KeyCode.Mouse0, 1);
            Frames(4);
            Vector3 shot = Live<ShotController>().Single().transform.position;
            // The shot wears the recoloured colour map (4 x 4), read back through its file URL.
            Assert.Equal(4, Live<ShotController>().Single().renderer.material.mainTexture.width);
            Assert.InRange(shot.z, 1f, 3f);
            Near(new Vector3(0, 1, shot.z), shot);
            Frames(25);
            Assert.Empty(Live<ShotController>());
            Vector3 boom = Live<ExploderController>().Single().transform.position;
            Assert.InRange(boom.z, 9.5f, 10f);
            Assert.Contains(EngineLoop.SceneObjects, g => g.name == "Burn(Clone)" && g.activeSelf && Vector3.Distance(g.transform.position, boom) < 1.5f);

            Find("Crosshair").position = new Vector3(15, 1, 15);
            Hold(KeyCode.Mouse0, 1);
            Frames(52);
            Assert.Contains(Live<ExploderController>(), e => Vector3.Distance(e.transform.position, new Vector3(14.14f, 1, 14.14f)) < 0.5f);
        }

        // Beam: charges and grows, hits the target and turns its burner on, stops when the button is released.
        [Fact]
        public void BeamChargesStrikesAndStops()
        {
            Game("Arcane", "Light");
            Hold(KeyCode.Alpha2, 1);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(10);
            Transform beam = EngineLoop.SceneObjects.Single(g => g.name == "Beam(Clone)" && g.activeSelf).transform;
            LineRenderer inner = beam.Find("InnerBeam").GetComponent<LineRenderer>();
            float width = inner.startWidth;
            Assert.Equal(9.5f, beam.localScale.z, 2);
            Assert.False(On("Sparks"));
            Frames(20);
            Assert.True(inner.startWidth > width);
            Assert.False(On("Sparks"));
            Frames(10);
            Assert.True(On("Sparks"));
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
            Assert.False(On("Beam(Clone)"));
            Assert.False(On("Sparks"));

            // The pool's beams, stopped while striking, strike again when handed out once more.
            for (int i = 0; i < 2; i++)
            {
                Frames(50);
                Hold(KeyCode.Mouse0, 45);
                Assert.True(On("Sparks"));
            }
        }

        // Flamethrower: flames from the player while the button is held.
        [Fact]
        public void FlamethrowerFlamesWhileHeld()
        {
            Game("Fire");
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(10);
            Find("Player").position = new Vector3(3, 1, 0);
            Frames(5);
            Near(new Vector3(3, 1, 0), Flaming().Single().transform.position);
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
            Assert.Empty(Flaming());
        }

        // Shield: Ice brings three, one in front of the player and two beside it on the ground; they expire.
        [Fact]
        public void ShieldsStandAroundThePlayerAndExpire()
        {
            Game("Ice");
            Hold(KeyCode.Mouse0, 1);
            Frames(1);
            Vector3[] shields = Live<ShieldController>().Select(s => s.transform.position).OrderBy(p => p.x).ToArray();
            Assert.Equal(3, shields.Length);
            Near(new Vector3(-1.73f, 0, 1), shields[0]);
            Near(new Vector3(0, 0, 2), shields[1]);
            Near(new Vector3(1.73f, 0, 1), shields[2]);
            Frames(60);
            Assert.Empty(Live<ShieldController>());
        }

        // Mortar: flies further the longer it charged, bounces and explodes.
        [Fact]
        public void MortarFliesFurtherWithChargeBouncesAndExplodes()
        {
            Game("Earth");
            Find("Crosshair").position = new Vector3(15, 1, 0);
            float[] reach = new float[2];
            for (int i = 0; i < 2; i++)
            {
                Hold(KeyCode.Mouse0, 15 * (i + 1));
                Frames(1);
                bool bounced = false;
                for (int f = 0; f < 100 && On("Mortar(Clone)"); f++)
                {
                    Frames(1);
                    bounced |= GameObject.Find("Ricochet").audio.isPlaying;
                }
                Assert.True(bounced);
                Assert.False(On("Mortar(Clone)"));
                reach[i] = Live<ExploderController>().Single().transform.position.x;
                Frames(30);
            }
            Assert.True(reach[1] > reach[0] * 1.5f, reach[0] + " " + reach[1]);
        }

        // Automatic child casts skip the child's cooldown: a mortar casts its child shot at each of its three bounces, none refused.
        [Fact]
        public void MortarCastsItsChildAtEveryBounce()
        {
            Game("Earth+Arcane");
            Hold(KeyCode.Mouse0, 30);
            Frames(1);
            var last = new Dictionary<ShotController, Vector3>();
            int shots = 0;
            for (int f = 0; f < 150 && On("Mortar(Clone)"); f++)
            {
                Frames(1);
                Assert.DoesNotContain(EngineLoop.SceneObjects, g => g.name == "Fail" && g.audio.isPlaying);
                foreach (ShotController shot in Live<ShotController>())
                {
                    // A shot begins when it is new, or when the pool hands it out again elsewhere.
                    Vector3 before;
                    if (!last.TryGetValue(shot, out before) || Vector3.Distance(before, shot.transform.position) > 1f)
                    {
                        shots++;
                    }
                    last[shot] = shot.transform.position;
                }
            }
            Assert.False(On("Mortar(Clone)"));
            Assert.Equal(3, shots);
        }

        // Two elements: the child (a flamethrower) is cast where the projectile strikes.
        [Fact]
        public void ChildIsCastWhereTheFirstStrikes()
        {
            Game("Arcane+Fire");
            Hold(KeyCode.Mouse0, 1);
            Frames(5);
            Assert.Empty(Flaming());
            Frames(12);
            Vector3 flame = Flaming().Single().transform.position;
            Assert.InRange(flame.z, 9.5f, 10.2f);
            Near(new Vector3(0, 1, flame.z), flame);
        }

        // Beam cast: movement is held back and dodging refused until the beam ends.
        [Fact]
        public void BeamSlowsMovementAndRefusesDodge()
        {
            Game("Light");
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(2);
            Hold(KeyCode.W, 10);
            Hold(KeyCode.Space, 10);
            Near(new Vector3(0, 1, 0), Find("Player").position, 0.05f);
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
            Hold(KeyCode.Space, 10);
            Assert.True(Find("Player").position.y > 1.5f);
        }

        // ComplexBurnFactory: a projector on the decals object for a surface below, oldest dropped past the maximum, none over nothing.
        [Fact]
        public void ComplexBurnsProjectOntoTheSurfaceBelow()
        {
            EngineLoop.LoadScene(2);
            var factory = new ComplexBurnFactory(new GameObject("Decals", typeof(DS_Decals)), Vector3.one, 0.1f, 60, 2);
            DS_Decals decals = GameObject.Find("Decals(Clone)").GetComponent<DS_Decals>();
            factory.MakeBurn(new Vector3(30, 1, 0));
            factory.MakeBurn(new Vector3(1, 1, 0));
            Assert.Equal(1f, decals.Projectors.Single().Position.x);
            factory.MakeBurn(new Vector3(2, 1, 0));
            factory.MakeBurn(new Vector3(3, 1, 0));
            Assert.Equal(new[] { 2f, 3f }, decals.Projectors.Select(p => p.Position.x));
            Assert.Same(GameObject.Find("Ground").GetComponent<MeshCollider>().sharedMesh, decals.Projectors[0].Meshes.Single().Mesh);
        }
    }
}

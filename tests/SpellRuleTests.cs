// Tests the rules the spells rest on: the pool's reuse of its objects, and a spell's cooldown and overheating.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class SpellRuleTests : World
    {
        class Item : Poolable
        {
            public bool On;
            public int Deactivations;

            public void Activate(Vector3 position, Vector3 direction)
            {
                On = true;
            }

            public void Deactivate()
            {
                On = false;
                Deactivations++;
            }

            public bool IsActive()
            {
                return On;
            }

            public void SetParent(Transform t)
            {
            }
        }

        // Pool: idle objects first in the order added, then the oldest active one; finished ones come back on the pool's update.
        [Fact]
        public void PoolReusesIdleThenOldestAndTakesBackFinished()
        {
            EngineLoop.LoadScene(2);
            Frames(1);
            var pool = new Pool<Item>(TimeInterval.TENTH_OF_SECOND, true, "Test");
            Item a = new Item(), b = new Item();
            pool.AddObject(a);
            pool.AddObject(b);
            Assert.Same(a, pool.LoadObject(Vector3.zero, Vector3.forward));
            Assert.Same(b, pool.LoadObject(Vector3.zero, Vector3.forward));
            Assert.Same(a, pool.LoadObject(Vector3.zero, Vector3.forward));
            Assert.True(a.On);
            Assert.Equal(2, a.Deactivations);

            b.On = false;
            Frames(6);
            Assert.Equal(2, b.Deactivations);
            Assert.Same(b, pool.LoadObject(Vector3.zero, Vector3.forward));
            Assert.True(a.On);
        }

        // Cooldown and overheat of a spell made as the caster makes it (a flamethrower).
        [Fact]
        public void CooldownRefusesAndOverheatEndsTheCast()
        {
            EngineLoop.LoadScene(2);
            Frames(1);
            Element fire = PlayerSave.GetAquiredElements().First(e => e.GetName() == "Fire");
            Spell spell = new SpellGenerator("Flamethrower", PropertyList.MergeElements(new List<PropertyList> { fire.GetProperties() }),
                GameObject.Find("Player").GetComponent<PhysicalEffects>(), 1).GenerateSpell(null);
            AudioSource fail = GameObject.Find("Fail").audio;
            System.Func<int> flames = () => Object.FindObjectsOfType<FlamethrowerController>().Count(f => f.IsActive());
            System.Action<int> cast = n =>
            {
                for (int i = 0; i < n; i++)
                {
                    Frames(1);
                    spell.ContinuousCast(Vector3.up, Vector3.forward);
                }
            };

            // The first cast passes; the cooldown (1 s) counts from the last continuous cast.
            spell.CastBegin(Vector3.up, Vector3.forward);
            cast(10);
            Assert.Equal(1, flames());
            spell.CastEnd();
            Assert.Equal(0, flames());
            Frames(45);
            spell.CastBegin(Vector3.up, Vector3.forward);
            Assert.Equal(0, flames());
            Assert.True(fail.isPlaying);
            Frames(15);
            spell.CastBegin(Vector3.up, Vector3.forward);
            Assert.Equal(1, flames());

            // 1.5 s of continuous casting ends the cast by itself; ending it again does nothing.
            cast(70);
            Assert.Equal(1, flames());
            cast(10);
            Assert.Equal(0, flames());
            spell.CastEnd();
        }
    }
}

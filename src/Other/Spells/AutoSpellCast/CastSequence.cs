using System.Collections.Generic;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;

namespace Assets.Scripts.Other.Spells.AutoSpellCast {
    /// <summary>
    /// Casts a spell on its own, the way a player holding the cast button would: Execute begins
    /// the cast without the spell's cooldown check (ForceCastBegin, as BeamManager begins its strike
    /// child), then the spell is cast continuously every frame for the sequence's time, at the
    /// position and direction Execute was given, and then the cast ends.
    /// 
    /// A sequence runs one cast at a time; Execute during a run ends that run first. The frames
    /// come from the CoroutineStarter's FRAME worker, which the sequence joins when it is made.
    /// </summary>
    public class CastSequence : Updatable {
        private readonly float castTime;
        private readonly int maxRuns;
        // Oldest run first.
        private List<Run> runs;

        protected CastSequence(float castTime, int maxRuns) {
            this.castTime = castTime;
            this.maxRuns = Mathf.Max(1, maxRuns);
            runs = new List<Run>();
            CoroutineStarter.GetInstance().AddToCoroutine(this, TimeInterval.FRAME);
        }

        /// <summary>
        /// A sequence that casts continuously for time seconds after each begin.
        /// </summary>
        public static CastSequence MakeStandardSequence(float time) {
            return new CastSequence(time, 1);
        }

        /// <summary>
        /// Begins casting spell at position towards direction. When the sequence already runs as
        /// many casts as it may, the oldest one is ended to make room.
        /// </summary>
        public void Execute(Spell spell, Vector3 position, Vector3 direction) {
            if (runs.Count >= maxRuns) {
                EndRun(runs[0]);
            }
            runs.Add(new Run(spell, position, direction, Time.time));
            spell.ForceCastBegin(position, direction);
        }

        /// <summary>
        /// Casts every running spell once more, and ends the runs whose time is over.
        /// </summary>
        public void Update(UpdateEvent updateEvent) {
            // A copy, since ending a run changes the list.
            foreach (Run run in runs.ToArray()) {
                if (Time.time - run.StartTime >= castTime) {
                    EndRun(run);
                } else {
                    run.Spell.ContinuousCast(run.Position, run.Direction);
                }
            }
        }

        private void EndRun(Run run) {
            runs.Remove(run);
            run.Spell.CastEnd();
        }

        /// <summary>
        /// One cast of a sequence: what is cast, where, and since when.
        /// </summary>
        private class Run {
            public readonly Spell Spell;
            public readonly Vector3 Position;
            public readonly Vector3 Direction;
            public readonly float StartTime;

            public Run(Spell spell, Vector3 position, Vector3 direction, float startTime) {
                Spell = spell;
                Position = position;
                Direction = direction;
                StartTime = startTime;
            }
        }
    }
}

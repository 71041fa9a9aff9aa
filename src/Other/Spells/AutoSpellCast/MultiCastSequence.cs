namespace Assets.Scripts.Other.Spells.AutoSpellCast {
    /// <summary>
    /// A CastSequence that runs up to a given number of casts at once, each for the sequence's
    /// time from its own Execute. A further Execute ends the oldest run first.
    /// </summary>
    public class MultiCastSequence : CastSequence {
        protected MultiCastSequence(float castTime, int maxRuns) : base(castTime, maxRuns) {
        }

        /// <summary>
        /// A sequence that casts continuously for time seconds after each begin, with up to
        /// maxRuns casts running at once.
        /// </summary>
        public static MultiCastSequence MakeStandardSequence(float time, int maxRuns) {
            return new MultiCastSequence(time, maxRuns);
        }
    }
}

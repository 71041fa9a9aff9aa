/*
 * Holds the casting lifecycle shared by spells: the constructor reads audio, colour and numeric
 * settings from a property list, then CastBegin or ForceCastBegin, ContinuousCast each frame, and
 * CastEnd do common bookkeeping before calling a protected hook that subclasses override. A
 * cooldown, timeBetweenCasts measured from timeOfLastCast, gates CastBegin, and heat built up in
 * ContinuousCast ends the cast once it reaches maxContinuousCastTime. Spells with no parent also
 * drive the shared PhysicalEffects, limiting aim and movement while casting. Subclasses can create
 * child spells from the child generator.
 */
using UnityEngine;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using Assets.Scripts.Behaviours.Character;

namespace Assets.Scripts.Other.Spells {
    /// <summary>
    /// Base class for spells that can be generated
    /// </summary>
    public abstract class Spell : Poolable {
        protected ColorPalette colorPalette;
        protected AudioPlayer castAudio;
        protected AudioPlayer ricochetAudio;
        protected AudioPlayer failAudio;
        protected AudioPlayer hitAudio;
        protected AudioPlayer chargeAudio;
        protected AudioPlayer continuousAudio;

        protected float heal;
        protected float damage;
        protected float scale;
        protected float velocity;
        protected float accuracy;
        protected int quantity;
        protected float range;
        protected float maxCastingAimSpeed;
        protected float castingMoveSpeedMultiplier;
        protected float castingRotateSpeedMultiplier;
        protected float chargeTime;
        protected float timeBetweenCasts;
        protected float maxContinuousCastTime;
        protected Spell parent;
        protected LayerMask layerMask;
        protected Color iconColor;

        protected bool useLights;

        /// <summary>
        /// Seconds of continuous casting since the last cast began, compared against
        /// maxContinuousCastTime.
        /// </summary>
        protected float heat;
        /// <summary>
        /// Set once the heat limit ends a cast, so CastEnd runs only once per overheat instead of
        /// every frame.
        /// </summary>
        protected bool overheated;
        protected bool continuousAudioStarted;
        protected float timeOfLastCast;
        /// <summary>
        /// Number of cast begins not yet matched by CastEnd; ContinuousCast and CastEnd do nothing
        /// while it is zero.
        /// </summary>
        private int castBegins;
        private SpellGenerator childGenerator;
        /// <summary>
        /// Last aim direction used, which MoveTowards starts from next frame when physical effects
        /// are on.
        /// </summary>
        private Vector3 previousDirection;
        private PhysicalEffects pEffects;
        private bool physicalEffectsEnabled;



        public Spell(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask layerMask) {
            this.parent = parent;
            this.childGenerator = childGenerator;

            // Only spells with no parent use lights; child spells never do.
            useLights = parent == null;

            colorPalette = pList.Get<ColorPalette>(Property.PropertyName.COLOR_PALETTE);
            castAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.CAST_AUDIO).InitializePlayer();
            ricochetAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.RICOCHET_AUDIO).InitializePlayer();
            failAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.FAIL_AUDIO).InitializePlayer();
            hitAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.HIT_AUDIO).InitializePlayer();
            continuousAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.CONTINUOUS_AUDIO).InitializePlayer();
            chargeAudio = pList.Get<Property.PropertyTypes.Audio>(Property.PropertyName.CHARGE_AUDIO).InitializePlayer();
            damage = pList.Get<NumericConverging>(Property.PropertyName.DAMAGE).GetValue();
            heal = pList.Get<NumericConverging>(Property.PropertyName.HEAL).GetValue();
            velocity = pList.Get<NumericConverging>(Property.PropertyName.VELOCITY).GetValue();
            // Mathf.RoundToInt rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            quantity = Mathf.RoundToInt(pList.Get<NumericConverging>(Property.PropertyName.QUANTITY).GetValue());
            range = pList.Get<NumericConverging>(Property.PropertyName.RANGE).GetValue();
            chargeTime = pList.Get<NumericConverging>(Property.PropertyName.CHARGE_TIME).GetValue();
            timeBetweenCasts = pList.Get<NumericConverging>(Property.PropertyName.TIME_BETWEEN_CASTS).GetValue();

            maxCastingAimSpeed = pList.Get<NumericAveraging>(Property.PropertyName.MAX_CASTING_AIM_SPEED).GetValue();
            castingMoveSpeedMultiplier = pList.Get<NumericAveraging>(Property.PropertyName.CASTING_MOVE_SPEED_MULTIPLIER).GetValue();
            castingRotateSpeedMultiplier = pList.Get<NumericAveraging>(Property.PropertyName.CASTING_ROTATE_SPEED_MULTIPLIER).GetValue();
            scale = pList.Get<NumericAveraging>(Property.PropertyName.SCALE).GetValue();
            maxContinuousCastTime = pList.Get<NumericAveraging>(Property.PropertyName.MAX_CONTINUOUS_CAST_TIME).GetValue();
            accuracy = pList.Get<NumericAveraging>(Property.PropertyName.ACCURACY).GetValue();

            Color primaryUnity = Colors.ColorTools.SystemToUnity(colorPalette.Primary);
            iconColor = Colors.ColorTools.ChangeLightness(primaryUnity, 0.2f);

            // Starting one cooldown in the past lets the first cast pass: with timeBetweenCasts 2
            // at time 0, 0 - (-2) = 2 is not below 2.
            timeOfLastCast = -timeBetweenCasts;
            IsCastingComplete = true;

            this.pEffects = pEffects;
            this.layerMask = layerMask;
        }

        /// <summary>
        /// Flag that determines if reset is safe
        /// </summary>
        public bool IsCastingComplete {get; private set;}
        /// <summary>
        /// Cast begins and initializes any necessary information. Fails if time between casts has not been exceeded.
        /// </summary>
        public void CastBegin(Vector3 position, Vector3 direction) {
            // A cast attempted during cooldown plays the fail sound and marks the spell
            // overheated, with heat set above the limit.
            if (Time.time - timeOfLastCast < timeBetweenCasts) {
                failAudio.Play(position);
                heat = maxContinuousCastTime + 1;
                overheated = true;
                return;
            }
            ForceCastBegin(position, direction);
        }
        public void ContinuousCast(Vector3 position, Vector3 direction) {
            if (castBegins <= 0) return;
            // Once heat reaches the limit the cast ends by itself; the overheated flag stops
            // CastEnd from being called again on later frames.
            if (heat >= maxContinuousCastTime) {
                if (overheated == false) {
                    overheated = true;
                    CastEnd();
                }
                return;
            }

            // Heat grows by frame time, so a 3 second limit at 60 frames per second ends the cast
            // after about 180 frames.
            heat += Time.deltaTime;
            // The continuous sound starts only after the cast sound has finished, and only once
            // per cast.
            if (!continuousAudioStarted && !castAudio.IsPlaying()) {
                continuousAudio.Play(position);
                continuousAudioStarted = true;
            }

            if (physicalEffectsEnabled) {
                // Slowly move to target direction
                direction = Vector3.MoveTowards(previousDirection, direction, pEffects.AimMaxDifference * Time.deltaTime);
                direction.Normalize();
            }
            previousDirection = direction;
            // Note time of last cast
            timeOfLastCast = Time.time;
            ContinuousCastProtected(position, direction);
        }
        public void CastEnd() {
			// A CastEnd with no open cast begin is ignored, so extra calls do not drive the
			// counter negative.
			if (castBegins <= 0) return;
            castBegins--;
            EndPhysicalEffects();
            continuousAudio.Stop();
            continuousAudioStarted = false;
            IsCastingComplete = true;
            CastEndProtected();
		}

        /// <summary>
        /// Update removable spell
        /// </summary>
        public void Update() {
            UpdateProtected();
        }
        /// <summary>
        /// Update removable spell late
        /// </summary>
        public void LateUpdate() {
            LateUpdateProtected();
        }
        public Color GetIconColor() {
            return iconColor;
        }
        public abstract Texture2D GetIcon();

        /// <summary>
        /// Begins a cast without the cooldown check, resetting heat and the overheated flag.
        /// </summary>
        public void ForceCastBegin(Vector3 position, Vector3 direction) { 
            castBegins++;
            StartPhysicalEffects();
            previousDirection = direction;
            castAudio.Play(position);
            overheated = false;
            heat = 0;
            IsCastingComplete = false;
            CastBeginProtected(position, direction);
        }

        protected virtual void CastBeginProtected(Vector3 position, Vector3 direction) {}
        protected virtual void ContinuousCastProtected(Vector3 position, Vector3 direction) {}
        protected virtual void CastEndProtected() {}
        protected virtual void UpdateProtected() { }
        protected virtual void LateUpdateProtected() { }

        /// <summary>Reads a bitmap, replaces the colors with those in the color map, and then returns the texture that 
	    /// can be assigned to a material</summary>
        protected Texture LoadColorMappedTexture(string mapPath, ColorPalette palette) {
            var theTextAsset = Resources.Load(mapPath) as TextAsset;
            if (theTextAsset == null) throw new System.NullReferenceException("Unable to load " + mapPath);
            using (var stream = new System.IO.MemoryStream(theTextAsset.bytes))
            using (var bitmap = new System.Drawing.Bitmap(stream)) {
                // ReplaceColors recolours the bitmap in place, so disposing bitmap disposes map.
                var map = palette.ReplaceColors(bitmap);
                // The replaced bitmap is written to colormap.png in the working directory and read
                // back as a texture from that file's absolute URL, once the read has finished.
                map.Save("colormap.png");
                using (WWW www = new WWW(new System.Uri(System.IO.Path.GetFullPath("colormap.png")).AbsoluteUri)) {
                    // Blocks the calling thread in a busy loop until the file read completes.
                    while (!www.isDone) { }
                    return www.texture;
                }
            }
        }

        /// <summary>
        /// Returns null when this spell has no child generator. The overrides go on the shared
        /// child generator and are added only if missing, so the values from the first call stay in
        /// place for every later call.
        /// </summary>
        protected Spell GenerateChild(float newTimeBetweenCasts, float newMaxContinuousCastTime){
            if (childGenerator == null) return null;
            if (!childGenerator.HasOverride(Property.PropertyName.TIME_BETWEEN_CASTS))
                childGenerator.AddOverride(new NumericConverging(Property.PropertyName.TIME_BETWEEN_CASTS, newTimeBetweenCasts, .7f));
            if (!childGenerator.HasOverride(Property.PropertyName.MAX_CONTINUOUS_CAST_TIME))
                childGenerator.AddOverride(new NumericAveraging(Property.PropertyName.MAX_CONTINUOUS_CAST_TIME, newMaxContinuousCastTime));
            return childGenerator.GenerateSpell(this);
        }

        /// <summary>
        /// Passes the child generator's own base values as the overrides, unless overrides were
        /// already set by an earlier call.
        /// </summary>
        protected Spell GenerateChild() {
            var properties = childGenerator.GetProperties();
            var timeBetweenCasts = properties.Get<NumericConverging>(Property.PropertyName.TIME_BETWEEN_CASTS).GetValue();
            var maxContinuousCastTime = properties.Get<NumericAveraging>(Property.PropertyName.MAX_CONTINUOUS_CAST_TIME).GetValue();
            return GenerateChild(timeBetweenCasts, maxContinuousCastTime);
        }

        protected bool IsFertile() {
            return childGenerator != null;
        }

        protected void StartPhysicalEffects() {
            // Only a spell with no parent changes the shared PhysicalEffects; child spells leave
            // them as their parent set them.
            if (parent != null) return;
            physicalEffectsEnabled = true;
            pEffects.AimMaxDifference = maxCastingAimSpeed;
            pEffects.VelocityMultiplier = castingMoveSpeedMultiplier;
            pEffects.RotationSpeedMultiplier = castingRotateSpeedMultiplier;
        }

        protected void EndPhysicalEffects() {
            if (parent != null) return;
            physicalEffectsEnabled = false;
            // An infinite aim difference lets MoveTowards reach the target in one step, and
            // multipliers of 1 restore normal movement.
            pEffects.AimMaxDifference = float.PositiveInfinity;
            pEffects.VelocityMultiplier = 1;
            pEffects.RotationSpeedMultiplier = 1;
        }

        public void Activate(Vector3 position, Vector3 direction) {

        }

        public bool IsActive() {
            // True from ForceCastBegin until CastEnd marks casting complete.
            return !IsCastingComplete;
        }

        public void Deactivate() {

        }

        public void SetParent(Transform t) { }
    }
}

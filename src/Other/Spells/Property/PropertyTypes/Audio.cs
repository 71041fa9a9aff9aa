/*
 * Describes a sound by its clip, volume, optional 3D distance range and looping flag, and creates
 * configured players for it. A definition comes either from direct values or from a string
 * argument map, with numbers parsed in the invariant culture. InitializePlayer builds a new
 * GameObject with an AudioSource under a per-property parent. That parent sits in a scene
 * hierarchy shared by all instances through static fields. The method returns an AudioPlayer
 * wrapping the object, and the AudioPlayer moves, plays, stops and adjusts that source.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

using Assets.Scripts.Behaviours.Utilities;

namespace Assets.Scripts.Other.Spells.Property.PropertyTypes
{
	class Audio : PropertyType
	{

		private const string CLIP_PATH_ARG = "clip_path";
		private const string VOLUME_ARG = "volume";
		private const string IS_3D_ARG = "is_3d";
		private const string MIN_DIST_ARG = "minimum_distance";
		private const string MAX_DIST_ARG = "maximum_distance";
		private const string LOOPING_ARG = "looping";

		/// <summary>
		/// Both statics are created together in EnsureParenting and hold one child object per
		/// PropertyName.
		/// </summary>
		private static GameObject parent;
		private static Dictionary<PropertyName, GameObject> specificParents;
		private PropertyName property;

		private string clipPath;
		private float volume;
		private bool is3D;
		private float minDist;
		private float maxDist;

		private AudioClip clip;

		/// <summary>
		/// Null means unset, and ConfigureSource treats it as false.
		/// </summary>
		public bool? Looping { private get; set; }

		public Audio(PropertyName p, string clipPath, float volume)
		{
			this.property = p;
			this.clipPath = clipPath;
			this.volume = volume;

			clip = Resources.Load (clipPath) as AudioClip;
		}

		public Audio(PropertyName p, string clipPath, float volume, float minDist, float maxDist)
		{
			this.property = p;
			this.clipPath = clipPath;
			this.volume = volume;

			this.is3D = true;
			this.minDist = minDist;
			this.maxDist = maxDist;

			clip = Resources.Load (clipPath) as AudioClip;
			if (clip == null) {
				Debug.LogError (clipPath + " is invalid");
			}
		}

		public Audio(PropertyName p, Dictionary<string, string> args)
		{
			this.property = p;

			try 
			{
				clipPath = args[CLIP_PATH_ARG];
				// The invariant culture makes "0.5" parse the same under every locale.
				volume = float.Parse(args[VOLUME_ARG], CultureInfo.InvariantCulture);
				this.Looping = bool.Parse(args[LOOPING_ARG]);

				this.is3D = bool.Parse(args[IS_3D_ARG]);

				// Distance keys are read only when is_3d is true; otherwise both distances stay 0.
				if (is3D)
				{
					minDist = float.Parse(args[MIN_DIST_ARG], CultureInfo.InvariantCulture);
					maxDist = float.Parse(args[MAX_DIST_ARG], CultureInfo.InvariantCulture);
				}

				clip = Resources.Load (clipPath) as AudioClip;
				if (clip == null)
				{
					throw new Exception(clipPath + " is invalid");
				}
			}
			catch(Exception e)
			{
				// Any failure above leads here: a missing key, a bad number or boolean, or a clip
				// that does not load. It is reported with the expected keys next to the given
				// arguments and the original message.
				Dictionary<string, string> exepected = new Dictionary<string, string> ();
				exepected.Add (CLIP_PATH_ARG, "string");
				exepected.Add (VOLUME_ARG, "float");
				exepected.Add (IS_3D_ARG, "bool");
				exepected.Add (MIN_DIST_ARG, "3d?: float");
				exepected.Add (MAX_DIST_ARG, "3d?: float");
				throw new InvalidPropertyDefinitionException (property, exepected, args, e.Message);
			}
		}

		public AudioPlayer InitializePlayer()
		{
			EnsureParenting ();

			// Each call adds a new GameObject named after the clip, so callers keep and reuse the
			// returned player.
			GameObject soundPlayer = new GameObject (clip.name);
			soundPlayer.transform.parent = specificParents [property].transform; //Aesthetics

			AudioSource source = soundPlayer.AddComponent<AudioSource> ();

			ConfigureSource (source);

			return new AudioPlayer(soundPlayer);
		}

		private void EnsureParenting()
		{
			// Unity's null comparison is also true after the parent is destroyed, so the parent
			// and the dictionary are rebuilt together.
			if (parent == null) 
			{
				parent = new GameObject ("Audio Spell Properties");
				specificParents = new Dictionary<PropertyName, GameObject> ();
				parent.transform.parent = GlobalParent.GetGlobalParent (); //Aesthetics
			}

			if (!specificParents.ContainsKey (property)) 
			{
				GameObject specificParent = new GameObject (property.ToString ());
				specificParent.transform.parent = parent.transform; //Aesthetics
				specificParents.Add (property, specificParent);
			}
		}

		private void ConfigureSource(AudioSource source)
		{
			source.clip = this.clip;
			source.volume = this.volume;
			source.loop = Looping.HasValue && Looping.Value;

			if (is3D) 
			{
				// A panLevel of 1 makes the source fully positional, while 0 plays it flat
				// whatever its position.
				source.panLevel = 1.0f;

				source.minDistance = minDist;
				source.maxDistance = maxDist;
			} 
			else 
			{
				source.panLevel = 0.0f;
			}
		}

		public PropertyType Merge (List<PropertyType> properties)
		{
			PropertyType result;

			if (is3D)
			{
				// The result copies this instance's clip path, volume, 3D settings and looping
				// flag, and the constructor loads the clip again from its path.
				result = new Audio (this.property, this.clipPath, this.volume, this.minDist, this.maxDist);
			} 
			else 
			{
				result = new Audio (this.property, this.clipPath, this.volume);
			}

			(result as Audio).Looping = this.Looping;

			return result;
		}

		public PropertyName GetPropertyName ()
		{
			return property;
		}
	}

	public class AudioPlayer
	{
		private Transform transform;
		private AudioSource source;

		private float originalVolume;

		public AudioPlayer(GameObject go)
		{
			transform = go.transform;
			source = go.GetComponent<AudioSource> ();

			if (source == null) 
			{
				Debug.LogError ("No AudioSource found in component");
				return;
			}

			// Stored so ResetVolume can restore the configured level after Volume has been
			// changed.
			originalVolume = source.volume;
		}

		public float Volume
		{
			set
			{
				source.volume = value;
			}

			get { return source.volume; }
		}

		public void Play(Vector3 position)
		{
			// The source is moved before it plays, because a 3D source's loudness and panning
			// depend on its position.
			transform.position = position;
			source.Play ();
		}

		public void Stop()
		{
			source.Stop ();
		}

		public void ResetVolume()
		{
			source.volume = originalVolume;
		}

		public bool IsPlaying ()
		{
			return source.isPlaying;
		}

		public AudioClip GetClip ()
		{
			return source.clip;
		}
	}
}

using System.Collections.Generic;
using System;
using UnityEngine;
using System.Drawing;
using Assets.Scripts.Other.Colors;

namespace Assets.Scripts.Other.Spells.Property.PropertyTypes
{
	/// <summary>
	/// Holds 3 colors for using as part of a game object's particle color scheme
	/// </summary>
	public class ColorPalette : PropertyType
	{
		private const string PRIMARY_ARG = "primary0-255";
		private const string SECONDARY_ARG = "secondary0-255";
		private const string ACCENT_ARG = "accent0-255";

		private PropertyName property;

		/// <summary>
		/// Mask colours. A map pixel is replaced only on an exact match with one of these,
		/// including full alpha 255.
		/// </summary>
		private readonly System.Drawing.Color PRIMARY_MAP = System.Drawing.Color.FromArgb (255, 0, 0); //Red
		private readonly System.Drawing.Color SECONDARY_MAP = System.Drawing.Color.FromArgb (0, 255, 0); //Green
		private readonly System.Drawing.Color ACCENT_MAP = System.Drawing.Color.FromArgb (0, 0, 255); //Blue

		public ColorPalette(PropertyName p, UnityEngine.Color primary, UnityEngine.Color secondary, UnityEngine.Color accent)
		{
			this.property = p;
			this.Primary = ColorTools.UnityToSystem (primary);
			this.Secondary = ColorTools.UnityToSystem (secondary);
			this.Accent = ColorTools.UnityToSystem (accent);
		}

		public ColorPalette(PropertyName p, System.Drawing.Color primary, System.Drawing.Color secondary, System.Drawing.Color accent)
		{
			this.property = p;
			this.Primary = primary;
			this.Secondary = secondary;
			this.Accent = accent;
		}

		public ColorPalette(PropertyName p, Dictionary<string, string> args)
		{
			this.property = p;

			try {
				Primary = ColorTools.ParseSystemColor255(args[PRIMARY_ARG]);
				Secondary = ColorTools.ParseSystemColor255(args[SECONDARY_ARG]);
				Accent = ColorTools.ParseSystemColor255(args[ACCENT_ARG]);
			} catch(Exception e)
			{
				Dictionary<string, string> exepected = new Dictionary<string, string> ();
				exepected.Add ("primary0-255(red, grees, blue)", "Color(int, int, int)");
				exepected.Add ("secondary0-255(red, grees, blue)", "Color(int, int, int)");
				exepected.Add ("accent0-255(red, grees, blue)", "Color(int, int, int)");
				throw new InvalidPropertyDefinitionException (property, exepected, args, e.Message);
			}
		}

		/// <summary>
		/// The main mask color for the color pallete
		/// </summary>
		public System.Drawing.Color Primary { get; private set; }
		/// <summary>
		/// The secondary mask color for the color pallete
		/// </summary>
		public System.Drawing.Color Secondary { get; private set; }
		/// <summary>
		/// The accent mask color for the color pallete
		/// </summary>
		public System.Drawing.Color Accent { get; private set; }

		/// <summary>
		/// Replaces the color of the given map with three colors. Since these colors need to be replaced quickly, the map is checked against exactly matched RGB sequences rather than taking comparison logic into account (such as if the colour is 'close to' a target map colour).
		/// </summary>
		public System.Drawing.Bitmap ReplaceColors (System.Drawing.Bitmap map)
		{
			// Changes the given bitmap in place and returns the same instance. Example: an opaque
			// (255, 0, 0) pixel becomes Primary, while (254, 0, 0) is left unchanged.
			for (int x = 0; x < map.Width; x++) 
			{
				for (int y = 0; y < map.Height; y++) 
				{
					System.Drawing.Color color = map.GetPixel (x, y);
					// System.Drawing.Color equality also compares name and known-colour state.
					// Pixels from GetPixel and these FromArgb values are both unnamed, so only
					// ARGB decides.
					if (color == PRIMARY_MAP) 
					{
						color = Primary;
					} 
					else if (color == SECONDARY_MAP) 
					{
						color = Secondary;
					} 
					else 
					{
						if (color == ACCENT_MAP)
						{
							color = Accent;
						}
					}
					map.SetPixel (x, y, color);
				}
			}
			return map;
		}

		/// <summary>
		/// Mixes the color of the given collection of ColorPallete with itself.
		/// </summary>
		public PropertyType Merge(List<PropertyType> properties)
		{
			// Index 0 holds this palette, so each array has one slot per input plus one. Every
			// entry of properties must be a ColorPalette, or the foreach cast throws
			// InvalidCastException.
			int i = 1;

			System.Drawing.Color[] pri = new System.Drawing.Color[properties.Count + 1];
			System.Drawing.Color[] sec = new System.Drawing.Color[properties.Count + 1];
			System.Drawing.Color[] acc = new System.Drawing.Color[properties.Count + 1];

			pri [0] = this.Primary;
			sec [0] = this.Secondary;
			acc [0] = this.Accent;

			foreach (ColorPalette cp in properties) 
			{
				pri [i] = cp.Primary;
				sec [i] = cp.Secondary;
				acc [i] = cp.Accent;

				i++;
			}

			System.Drawing.Color primary = MixColor (pri);
			System.Drawing.Color secondary = MixColor (sec);
			System.Drawing.Color accent = MixColor (acc);

			return new ColorPalette (this.property, primary, secondary, accent);
		}

		public PropertyName GetPropertyName ()
		{
			return property;
		}

		private System.Drawing.Color MixColor(System.Drawing.Color[] colors)
		{
			// Colours are mixed in Lab space: RGB is converted to XYZ and then Lab, mixed, and
			// converted back to RGB.
			ColorLab100[] converted = new ColorLab100[colors.Length];
			for (int i = 0; i < colors.Length; i++) 
			{
				converted [i] = ColorTools.SystemToColorRGB255 (colors [i]).ToXYZ100 ().ToLab100 ();
			}

			ColorLab100 mixed = ColorLab100.Mix (converted);

			return mixed.ToXYZ255 ().ToRGB255 ().ToSystemColor();
		}
	}
}

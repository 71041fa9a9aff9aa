using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Other.Colors {
	/// <summary>
	/// Conversions between Unity colours (0–1 floats), System.Drawing colours (0–255 bytes) and the
	/// colour classes of this folder.
	/// </summary>
	public static class ColorTools {

		public static Color SystemToUnity (System.Drawing.Color color) {
			return new Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
		}

		/// <summary>
		/// Each channel is scaled to 0–255, rounded and clamped.
		/// </summary>
		public static System.Drawing.Color UnityToSystem (Color color) {
			return System.Drawing.Color.FromArgb(ToByte(color.a), ToByte(color.r), ToByte(color.g), ToByte(color.b));
		}

		/// <summary>
		/// Shifts the HSL lightness of the colour by amount (0.2 lightens, -0.2 darkens), clamped
		/// to 0–1. Hue, saturation and alpha are kept.
		/// </summary>
		public static Color ChangeLightness (Color color, float amount) {
			HSLColor hsl = HSLColor.FromRGBA(color);
			float lightness = Mathf.Clamp01(hsl.L + amount);
			return new HSLColor(hsl.H, hsl.S, lightness, hsl.A).ToRGBA();
		}

		/// <summary>
		/// Parses "r, g, b" with whole numbers from 0 to 255, optionally inside brackets or
		/// parentheses: "(255, 128, 0)". Throws on anything else.
		/// </summary>
		public static System.Drawing.Color ParseSystemColor255 (string text) {
			string[] parts = text.Trim(' ', '(', ')', '[', ']').Split(',');
			if (parts.Length != 3) {
				throw new FormatException("Expected a colour as 'r, g, b', got '" + text + "'");
			}
			// FromArgb throws for a channel outside 0–255.
			return System.Drawing.Color.FromArgb(ParseChannel(parts[0]), ParseChannel(parts[1]), ParseChannel(parts[2]));
		}

		public static ColorRGB255 SystemToColorRGB255 (System.Drawing.Color color) {
			return new ColorRGB255(color.R, color.G, color.B);
		}

		private static int ParseChannel (string channel) {
			return int.Parse(channel.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		private static int ToByte (float channel) {
			return Mathf.Clamp(Mathf.RoundToInt(channel * 255), 0, 255);
		}
	}
}

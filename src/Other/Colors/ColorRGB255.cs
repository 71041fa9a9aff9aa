using UnityEngine;

namespace Assets.Scripts.Other.Colors {
	/// <summary>
	/// An sRGB colour with red, green and blue on a 0–255 scale, held as floats.
	/// </summary>
	public class ColorRGB255 {

		public ColorRGB255 (float r, float g, float b) {
			R = r;
			G = g;
			B = b;
		}

		public float R { get; private set; }
		public float G { get; private set; }
		public float B { get; private set; }

		/// <summary>
		/// The inverse of ColorXYZ100.ToRGB255: the sRGB curve is undone, then the inverse of its
		/// matrix is applied, and the result scaled to 0–100. White (255, 255, 255) gives about
		/// (95.05, 100, 108.9).
		/// </summary>
		public ColorXYZ100 ToXYZ100 () {
			var r = Linearize(R / 255);
			var g = Linearize(G / 255);
			var b = Linearize(B / 255);

			var x = r * 0.4123955890f + g * 0.3575834308f + b * 0.1804926474f;
			var y = r * 0.2125862308f + g * 0.7151703037f + b * 0.0722004986f;
			var z = r * 0.0192972155f + g * 0.1191838646f + b * 0.9504971251f;

			return new ColorXYZ100(x * 100, y * 100, z * 100);
		}

		/// <summary>
		/// Rounds each channel to the nearest whole number and clamps it to 0–255. Alpha is 255.
		/// </summary>
		public System.Drawing.Color ToSystemColor () {
			return System.Drawing.Color.FromArgb(ToByte(R), ToByte(G), ToByte(B));
		}

		private static float Linearize (float c) {
			// 0.04045 is where the linear part of the sRGB curve (below 0.0031308 linear) meets
			// the power part.
			if (c > 0.04045f) {
				return Mathf.Pow((c + 0.055f) / 1.055f, 2.4f);
			}
			return c / 12.92f;
		}

		private static int ToByte (float channel) {
			return Mathf.Clamp(Mathf.RoundToInt(channel), 0, 255);
		}
	}
}

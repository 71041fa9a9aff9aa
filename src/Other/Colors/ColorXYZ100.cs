/*
 * Holds CIE XYZ values on a 0–100 scale and converts them either to 0–255 sRGB or to CIELAB, both
 * relative to the D65 white point.
 */
using Assets.Scripts.Other.Colors;
using UnityEngine;

namespace Assets.Scripts.Other.Colors {
	public class ColorXYZ100 : IColor {

		public ColorXYZ100 (float x, float y, float z) {
			X = x;
			Y = y;
			Z = z;
		}

		public float X { get; private set; }
		public float Y { get; private set; }
		public float Z { get; private set; }

		public ColorRGB255 ToRGB255 () {
			var x = X / 100;
			var y = Y / 100;
			var z = Z / 100;
			// The sRGB matrix: XYZ (95.047, 100, 108.883) gives r, g and b of about 1, which is
			// white.
			var r = x * 3.2406f + y * -1.5372f + z * -0.4986f;
			var g = x * -0.9689f + y * 1.8758f + z * 0.0415f;
			var b = x * 0.0557f + y * -0.2040f + z * 1.0570f;

			// sRGB gamma, where 0.41666666 is 1/2.4. Values at or below 0.0031308, negatives
			// included, take the linear branch, so Pow never gets a negative base.
			if (r > 0.0031308f) {
				r = 1.055f * (Mathf.Pow(r, 0.41666666f)) - 0.055f;
			} else {
				r = 12.92f * r;
			}

			if (g > 0.0031308f) {
				g = 1.055f * (Mathf.Pow(g, 0.41666666f)) - 0.055f;
			} else {
				g = 12.92f * g;
			}

			if (b > 0.0031308f) {
				b = 1.055f * (Mathf.Pow(b, 0.41666666f)) - 0.055f;
			} else {
				b = 12.92f * b;
			}

			// Out-of-gamut channels are clamped only here, after scaling to 0–255.
			var sr = Mathf.Clamp(r * 255, 0, 255);
			var sg = Mathf.Clamp(g * 255, 0, 255);
			var sb = Mathf.Clamp(b * 255, 0, 255);

			return new ColorRGB255(sr, sg, sb);
		}

		public ColorLab100 ToLab100 () {
			// Dividing by the D65 white makes that white give L 100, a 0 and b 0.
			var x = X / 95.047f;
			var y = Y / 100;
			var z = Z / 108.883f;

			if (x > 0.008856f) {
				x = Mathf.Pow(x, 0.33333334f);
			} else {
				x = (7.787f * x) + 16f / 116;
			}

			if (y > 0.008856f) {
				y = Mathf.Pow(y, 0.33333334f);
			} else {
				y = (7.787f * y) + 16f / 116;
			}

			if (z > 0.008856f) {
				z = Mathf.Pow(z, 0.33333334f);
			} else {
				z = (7.787f * z) + 16f / 116;
			}

			float l = (116 * y) - 16;
			float a = 500 * (x - y);
			float b = 200 * (y - z);

			return new ColorLab100(l, a, b);
		}

	}
}

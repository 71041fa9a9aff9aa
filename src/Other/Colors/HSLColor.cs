using UnityEngine;

namespace Assets.Scripts.Other.Colors {
	/// <summary>
	/// A colour as hue (0–360 degrees), saturation and lightness (both 0–1), with alpha (0–1).
	/// </summary>
	public class HSLColor {

		public HSLColor (float h, float s, float l, float a) {
			H = h;
			S = s;
			L = l;
			A = a;
		}

		public float H { get; private set; }
		public float S { get; private set; }
		public float L { get; private set; }
		public float A { get; private set; }

		/// <summary>
		/// Converts an RGBA colour. A grey has hue 0 and saturation 0.
		/// </summary>
		public static HSLColor FromRGBA (Color color) {
			float r = color.r;
			float g = color.g;
			float b = color.b;

			float max = Mathf.Max(r, Mathf.Max(g, b));
			float min = Mathf.Min(r, Mathf.Min(g, b));
			float delta = max - min;

			float l = (max + min) / 2;
			float h = 0;
			float s = 0;

			if (delta > 0) {
				s = delta / (1 - Mathf.Abs(2 * l - 1));

				if (max == r) {
					h = 60 * (((g - b) / delta) % 6);
				} else if (max == g) {
					h = 60 * (((b - r) / delta) + 2);
				} else {
					h = 60 * (((r - g) / delta) + 4);
				}

				if (h < 0) {
					h += 360;
				}
			}

			return new HSLColor(h, Mathf.Clamp01(s), l, color.a);
		}

		/// <summary>
		/// Converts back to an RGBA colour.
		/// </summary>
		public Color ToRGBA () {
			float c = (1 - Mathf.Abs(2 * L - 1)) * S;
			float hPrime = (H % 360) / 60;
			float x = c * (1 - Mathf.Abs(hPrime % 2 - 1));
			float m = L - c / 2;

			float r = 0;
			float g = 0;
			float b = 0;

			if (hPrime < 1) {
				r = c; g = x;
			} else if (hPrime < 2) {
				r = x; g = c;
			} else if (hPrime < 3) {
				g = c; b = x;
			} else if (hPrime < 4) {
				g = x; b = c;
			} else if (hPrime < 5) {
				r = x; b = c;
			} else {
				r = c; b = x;
			}

			return new Color(r + m, g + m, b + m, A);
		}

		/// <summary>
		/// The same hue, lightness and alpha at full saturation.
		/// </summary>
		public Color VividColor () {
			return new HSLColor(H, 1, L, A).ToRGBA();
		}
	}
}

using System;
using UnityEngine;

namespace Assets.Scripts.Other.Colors {
	/// <summary>
	/// A CIE L*a*b* colour: lightness L from 0 to 100, and the opponent axes A (green to red) and
	/// B (blue to yellow). The reference white is D65 (95.047, 100, 108.883).
	/// </summary>
	public class ColorLab100 {

		public ColorLab100 (float l, float a, float b) {
			L = l;
			A = a;
			B = b;
		}

		public float L { get; private set; }
		public float A { get; private set; }
		public float B { get; private set; }

		/// <summary>
		/// The mean of the given colours, component by component. Needs at least one colour.
		/// </summary>
		public static ColorLab100 Mix (ColorLab100[] colors) {
			if (colors == null || colors.Length == 0) {
				throw new ArgumentException("At least one colour is needed to mix");
			}

			float l = 0;
			float a = 0;
			float b = 0;

			foreach (ColorLab100 color in colors) {
				l += color.L;
				a += color.A;
				b += color.B;
			}

			return new ColorLab100(l / colors.Length, a / colors.Length, b / colors.Length);
		}

		/// <summary>
		/// The inverse of ColorXYZ100.ToLab100, with the same reference white: L 100, A 0, B 0
		/// gives (95.047, 100, 108.883).
		/// </summary>
		public ColorXYZ100 ToXYZ255 () {
			var fy = (L + 16) / 116;
			var fx = fy + A / 500;
			var fz = fy - B / 200;

			return new ColorXYZ100(Unpivot(fx) * 95.047f, Unpivot(fy) * 100, Unpivot(fz) * 108.883f);
		}

		private static float Unpivot (float f) {
			// Undoes the cube root above 0.008856 and the linear part 7.787 * t + 16 / 116 below
			// it; the two parts meet at f of about 0.2069.
			var cube = f * f * f;
			if (cube > 0.008856f) {
				return cube;
			}
			return (f - 16f / 116) / 7.787f;
		}
	}
}

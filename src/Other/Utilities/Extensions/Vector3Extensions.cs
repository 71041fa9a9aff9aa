using UnityEngine;

namespace Assets.Scripts.Other.Utilities.Extensions
{
	public static class Vector3Extensions
	{
		/// <summary>
		/// Turns the vector by a random angle that grows as accuracy falls: an accuracy of 1 keeps
		/// the direction, 0.5 turns it by up to 90 degrees, 0 may point it anywhere. The result has
		/// the length of the original vector.
		/// </summary>
		/// <param name="direction">The vector to turn</param>
		/// <param name="accuracy">From 0 (any direction) to 1 (no change); clamped to that range</param>
		public static Vector3 RandomizeDirection(this Vector3 direction, float accuracy)
		{
			float length = direction.magnitude;
			if (length <= 0)
			{
				return direction;
			}
			accuracy = Mathf.Clamp(accuracy, 0f, 1f);
			if (accuracy >= 1)
			{
				return direction;
			}

			Vector3 forward = direction / length;
			// Two unit vectors at right angles to forward and to each other; the helper axis is
			// swapped when forward lies (nearly) along it.
			Vector3 helper = Mathf.Abs(forward.y) < 0.99f ? Vector3.up : Vector3.right;
			Vector3 side = Vector3.Cross(helper, forward).normalized;
			Vector3 up = Vector3.Cross(forward, side);

			// The cosine of the turn is drawn evenly between that of the widest allowed turn and 1,
			// which spreads the results evenly over the allowed cap of the sphere.
			float maxAngle = (1 - accuracy) * Mathf.PI;
			float cosTurn = Random.Range(Mathf.Cos(maxAngle), 1f);
			float sinTurn = Mathf.Sqrt(Mathf.Max(0f, 1 - cosTurn * cosTurn));
			float around = Random.Range(0f, 2 * Mathf.PI);

			Vector3 turned = forward * cosTurn + (side * Mathf.Cos(around) + up * Mathf.Sin(around)) * sinTurn;
			return turned * length;
		}

		/// <summary>
		/// Multiplies each axis of the vector by the same axis of other, in place; for example
		/// (1, 2, 3) by (2, 0.5, 1) becomes (2, 1, 3).
		/// </summary>
		public static void MultiplyAxis(ref this Vector3 vector, Vector3 other)
		{
			vector.x *= other.x;
			vector.y *= other.y;
			vector.z *= other.z;
		}
	}
}

using UnityEngine;

namespace Assets.Scripts.Other.Utilities
{
    public static class GameMath
    {
        /// <summary>
        /// Given a circle of the radius, centered at (0, 0), and a point, determine the intersections of that circle with a circle of radius arcDistance centered at that point.
        /// </summary>
        /// <param name="radius">The radius of the circle that centered at the orign</param>
        /// <param name="point">A point from which to place a curve at <paramref name="arcDistance"/></param>
        /// <param name="arcDistance">The distance from a point you with to place a circular arc</param>
        /// <returns>The pair of intersection points</returns>
        public static Vector2[] GetCircleIntersections(float radius, Vector2 point, float arcDistance)
        {
            var x2 = point.x;
            var y2 = point.y;
            var d = Sqrt(Sq(x2) + Sq(y2));

            // Circles too far apart to touch; a coincident centre (d of 0) also divides by zero
            // further down.
            if ((d > radius + arcDistance))
            {
                // No intersection points as the circles do not intersect
                return null;
            }

            if ((d < Abs(radius - arcDistance)))
            {
                // No intersection as one circle is contained within the other
                return null;
            }

            // a is the distance from the origin to the chord midpoint along the line to point;
            // radius 5, point (6,0), arcDistance 5 gives a of 3 and h of 4, so (3,-4) and (3,4).
            var a = (Sq(radius) - Sq(arcDistance) + Sq(d)) / (2 * d);
            var h = Sqrt(Sq(radius) - Sq(a));

            var x0 = a * x2 / d;
            var y0 = a * y2 / d;

            // Offsets by h perpendicular to the centre line; tangent circles give h of 0 and two
            // equal points.
            var x3 = x0 + h * y2 / d;
            var x4 = x0 - h * y2 / d;

            var y3 = y0 - h * x2 / d;
            var y4 = y0 + h * x2 / d;

            var pos1 = new Vector2(x3, y3);
            var pos2 = new Vector2(x4, y4);

            return new Vector2[] { pos1, pos2 };
        }

        private static float Sq(float val)
        {
            return Mathf.Pow(val, 2);
        }

        private static float Sqrt(float val)
        {
            return Mathf.Sqrt(val);
        }

        private static float Abs(float val)
        {
            return Mathf.Abs(val);
        }
    }
}

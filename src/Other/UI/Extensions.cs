/*
 * Maps an Anchor compass point to a position inside a rectangle sized by the given origin vector,
 * or by the screen's pixel size by default, with (0,0) as the north-west corner and y growing
 * toward the south.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Other.UI
{
    public static class Extensions
    {
        public static Vector2 Position(this Anchor e)
        {
            return Position(e, new Vector2(Screen.width, Screen.height));
        }

        /// <summary>
        /// origin is read as width and height, not as an offset; for example, origin (800,600) with
        /// EAST gives (800,300).
        /// </summary>
        public static Vector2 Position(this Anchor e, Vector2 origin)
        {
            var width = origin.x;
            var height = origin.y;

            switch (e)
            {
                case Anchor.CENTRE:
                    return new Vector2(width / 2, height / 2);
                case Anchor.NORTH:
                    return new Vector2(width / 2, 0);
                case Anchor.NORTH_EAST:
                    return new Vector2(width, 0);
                case Anchor.EAST:
                    return new Vector2(width, height / 2);
                case Anchor.SOUTH_EAST:
                    return new Vector2(width, height);
                case Anchor.SOUTH:
                    return new Vector2(width / 2, height);
                case Anchor.SOUTH_WEST:
                    return new Vector2(0, height);
                case Anchor.WEST:
                    return new Vector2(0, height / 2);
                case Anchor.NORTH_WEST:
                    return new Vector2(0, 0);
                // Any value not listed, such as an undefined integer cast to Anchor, throws.
                default:
                    throw new ArgumentOutOfRangeException("e");
            }
        }
    }
}

using UnityEngine;

namespace Assets.Scripts.Other.Utilities.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Recursively find a child Transform
		/// </summary>
		/// <param name="target">The transform component of the object to search</param>
		/// <param name="name"> The name of the child</param>
		/// <returns> A transform component of the child if found. Null otherwise</returns>
		public static Transform SearchChildren(this Transform target, string name)
		{
			// Checks the target itself before its children, so a parent sharing the name wins over
			// its descendants.
			if (target.name == name)
			{
				return target;
			}

			// Depth-first in child order; with duplicate names the first match in that order is
			// returned.
			for (var i = 0; i < target.childCount; i++)
			{
				var result = target.GetChild(i).SearchChildren(name);
				if (result != null)
				{
					return result;
				}
			}

			return null;
		}
	}
}

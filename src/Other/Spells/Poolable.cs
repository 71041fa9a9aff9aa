using UnityEngine;

namespace Assets.Scripts.Other.Spells {
    /// <summary>
    /// An object that a Pool hands out and takes back. The pool activates it at a position and
    /// direction, asks it whether it is still in use, and deactivates it once it is not.
    /// </summary>
    public interface Poolable {
        /// <summary>
        /// Puts the object to use at the given position, facing the given direction.
        /// </summary>
        void Activate(Vector3 position, Vector3 direction);
        /// <summary>
        /// Takes the object out of use; it waits in the pool until the next Activate.
        /// </summary>
        void Deactivate();
        /// <summary>
        /// True while the object is still in use.
        /// </summary>
        bool IsActive();
        /// <summary>
        /// Places the object under the given transform in the hierarchy.
        /// </summary>
        void SetParent(Transform t);
    }
}

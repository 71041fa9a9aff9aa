// Stand-in for UnityEngine's Component and Behaviour (Unity is not available here): a part of a GameObject that forwards lookups to it.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject ownerObject;

        public GameObject gameObject
        {
            get { return ownerObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(ownerObject, null) ? null : ownerObject.transform; }
        }

        public override string name
        {
            get { return ReferenceEquals(ownerObject, null) ? base.name : ownerObject.name; }
            set
            {
                if (ReferenceEquals(ownerObject, null))
                {
                    base.name = value;
                }
                else
                {
                    ownerObject.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return ownerObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return ownerObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return ownerObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return ownerObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        /// <summary>Called by the loop once a frame, before Update, for enabled engine components on active scene objects.</summary>
        internal virtual void EngineStep(float deltaTime)
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}

// Stand-in for UnityEngine's GameObject (Unity is not available here): a named list of components with a Transform, activity flags and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        readonly Transform transformComponent;
        bool active = true;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>A scene object, or (prefabAsset) an asset that is never in the scene and gets no messages.</summary>
        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            IsPrefabAsset = prefabAsset;
            transformComponent = new Transform();
            transformComponent.ownerObject = this;
            components.Add(transformComponent);
            if (!prefabAsset)
            {
                EngineLoop.SceneList.Add(this);
            }
        }

        /// <summary>Stand-in only: true for objects loaded by Resources (not in the scene, no messages).</summary>
        public bool IsPrefabAsset { get; internal set; }

        public Transform transform
        {
            get { return transformComponent; }
        }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !active)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        internal List<Component> ComponentList
        {
            get { return components; }
        }

        /// <summary>Sets the flag without sending anything (for clones under construction).</summary>
        internal void SetActiveFlag(bool value)
        {
            active = value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            // Unity also sends OnEnable or OnDisable on this change, but RefreshActivation here
            // only runs pending Awakes or stops coroutines.
            EngineLoop.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the [RequireComponent] types first (when missing), then the component; Awake runs now if the object is active in the scene.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a concrete Component type");
            }
            if (componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: " + name + " already has a Transform");
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in require.Types)
                {
                    if (required == null || GetComponent(required) != null)
                    {
                        continue;
                    }
                    if (required.IsAbstract)
                    {
                        Debug.LogError(componentType.Name + " requires the abstract " + required.Name + "; nothing was added for it");
                        continue;
                    }
                    AddComponent(required);
                }
            }
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
            component.ownerObject = this;
            components.Add(component);
            // Only Awake runs here, while Unity follows it with OnEnable when the new behaviour is
            // enabled and its object active.
            EngineLoop.AwakeIfReady(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>The first T on this object or a descendant (depth first), active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            var found = new List<T>();
            CollectInChildren(found, false, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive, false);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in transformComponent.Children)
            {
                child.gameObject.CollectInChildren(found, includeInactive, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        /// <summary>An active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.SceneList)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                // A name containing '/' is compared whole here, while Unity's Find reads it as a
                // path through the hierarchy.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the named method (any visibility, base classes too) on every MonoBehaviour of this active scene object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (IsPrefabAsset || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!IsNull(mb))
                {
                    Messages.Call(mb, methodName, value, true);
                }
            }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        internal override void DestroyNow()
        {
            if (IsPrefabAsset)
            {
                Debug.LogError("Destroying assets is not permitted (" + name + ")");
                return;
            }
            transformComponent.DetachFromParent();
            DestroyTree();
        }

        void DestroyTree()
        {
            foreach (Transform child in transformComponent.Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            // Components are only flagged and their coroutines stopped, with no OnDisable or
            // OnDestroy sent, though Unity calls both when an object is destroyed.
            foreach (Component c in components)
            {
                c.isDestroyed = true;
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
            }
            isDestroyed = true;
            EngineLoop.SceneList.Remove(this);
        }
    }
}

// Stand-in for Unity's Object.Instantiate (Unity is not available here): copies a GameObject hierarchy into the scene, re-creating its components and pointing references inside it at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Scripts' components get their public fields of types Unity serializes copied
    /// (arrays and List&lt;T&gt; as new containers);
    /// the engine's own components (types of this assembly) get all their instance fields copied.
    /// A reference to an object or component inside the copied hierarchy is replaced by its copy.
    /// </summary>
    internal static class Cloner
    {
        const int MaxDepth = 7;

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be cloned in this stub. Unity also takes a component and
            // returns the copy's matching component.
            GameObject source = (GameObject)original;

            var map = new Dictionary<object, object>(new ReferenceComparer());
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            EngineLoop.RefreshActivation(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, false);
            copy.SetActiveFlag(source.activeSelf);
            copy.layer = source.layer;
            if (parent != null)
            {
                copy.transform.AttachTo(parent.transform);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.ComponentList)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component created;
                try
                {
                    created = (Component)Activator.CreateInstance(component.GetType(), true);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
                created.ownerObject = copy;
                copy.ComponentList.Add(created);
                map[component] = created;
                pairs.Add(new KeyValuePair<Component, Component>(component, created));
            }
            foreach (Transform child in source.transform.Children)
            {
                CopyTree(child.gameObject, copy, map, pairs);
            }
            return copy;
        }

        static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            if (source is Behaviour behaviour)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (engine)
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map, true, 0));
                    }
                    else if (IsSerializedField(field))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map, false, 0));
                    }
                }
            }
        }

        /// <summary>The fields Unity would serialize: public, not readonly or [NonSerialized], of a serializable type.</summary>
        static bool IsSerializedField(FieldInfo field)
        {
            // In this stub, script fields that are private with [SerializeField], or of a
            // [Serializable] class or struct, keep their constructor values. Unity copies both.
            return field.IsPublic
                && !field.IsInitOnly
                && !field.IsNotSerialized
                && IsSerializableType(field.FieldType, 0);
        }

        static bool IsSerializableType(Type type, int depth)
        {
            if (depth > MaxDepth)
            {
                return false;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsEngineType(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), depth + 1);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0], depth + 1);
            }
            return false;
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool engine, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, engine, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    copy.Add(CopyValue(element, map, engine, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }
}

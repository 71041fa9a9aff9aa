// Stand-in for Unity's script messages (Unity is not available here): finds Awake, Update, OnGUI... by name on a MonoBehaviour (any visibility, base classes too) and calls it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>The first method with that name and no parameter (or, with maxParameters 1, at most one), from the type up to (not including) MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name, int maxParameters)
        {
            Dictionary<string, MethodInfo> methods;
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                cache[type] = methods;
            }
            string key = maxParameters + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the message if the behaviour has it: a frame message (no argument) only a method without
        /// parameters, SendMessage also one with a parameter. An exception from the script is logged and
        /// swallowed, as Unity does.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name, object argument = null, bool withArgument = false)
        {
            MethodInfo method = Find(behaviour.GetType(), name, withArgument ? 1 : 0);
            if (method == null)
            {
                return;
            }
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }
    }
}

// Stand-in for Unity's prefab assets (Unity is not available here): reads the plain text prefab description (see the team contract) into a GameObject asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Format: one object per line ("Name position=x,y,z euler=x,y,z scale=x,y,z layer=n active=true"),
    /// children indented two spaces deeper, components as "+ Type field=value ..." one level under their
    /// object, '#' comment lines. The root object takes the file's name, as Unity names a prefab after its file.
    /// </summary>
    internal static class PrefabLoader
    {
        sealed class Token
        {
            public string Text;
            public bool Quoted;
        }

        sealed class Assignment
        {
            public Component Target;
            public string Member;
            public Token Value;
            public int Line;
        }

        sealed class Context
        {
            public string File;
            public string AssetName;
            public GameObject Root;
            public readonly List<GameObject> Objects = new List<GameObject>();
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string assetName)
        {
            var context = new Context { File = file, AssetName = assetName };
            var path = new List<GameObject>();
            var autoAdded = new HashSet<Component>();
            var assignments = new List<Assignment>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                int lineNumber = i + 1;
                string line = lines[i].TrimEnd();
                string trimmed = line.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                string indent = line.Substring(0, line.Length - trimmed.Length);
                if (indent.Contains("\t") || indent.Length % 2 != 0)
                {
                    throw Error(file, lineNumber, "indent with two spaces per level (no tabs)");
                }
                int level = indent.Length / 2;
                List<Token> tokens = Tokenize(trimmed, file, lineNumber);

                if (tokens[0].Text == "+" && !tokens[0].Quoted)
                {
                    if (level < 1 || level - 1 >= path.Count)
                    {
                        throw Error(file, lineNumber, "a component line must be one level under its object");
                    }
                    if (tokens.Count < 2)
                    {
                        throw Error(file, lineNumber, "the component type is missing after '+'");
                    }
                    Type type = FindComponentType(tokens[1].Text, file, lineNumber);
                    Component component = AddComponent(path[level - 1], type, autoAdded);
                    for (int t = 2; t < tokens.Count; t++)
                    {
                        string key;
                        Token value;
                        SplitSetting(tokens[t], file, lineNumber, out key, out value);
                        assignments.Add(new Assignment { Target = component, Member = key, Value = value, Line = lineNumber });
                    }
                    continue;
                }

                if (level > path.Count)
                {
                    throw Error(file, lineNumber, "an object indented more than one level under its parent");
                }
                if (level == 0 && context.Root != null)
                {
                    throw Error(file, lineNumber, "a second root object (a prefab has one root)");
                }
                var go = new GameObject(tokens[0].Text, true);
                if (level == 0)
                {
                    context.Root = go;
                }
                else
                {
                    go.transform.AttachTo(path[level - 1].transform);
                }
                path.RemoveRange(level, path.Count - level);
                path.Add(go);
                context.Objects.Add(go);
                for (int t = 1; t < tokens.Count; t++)
                {
                    ApplyObjectSetting(go, tokens[t], context, lineNumber);
                }
            }
            if (context.Root == null)
            {
                throw Error(file, 0, "no object");
            }
            foreach (Assignment assignment in assignments)
            {
                Assign(assignment, context);
            }
            context.Root.name = assetName;
            return context.Root;
        }

        static Exception Error(string file, int line, string message, Exception inner = null)
        {
            return new InvalidDataException("Prefab description " + file + ", line " + line + ": " + message, inner);
        }

        static List<Token> Tokenize(string text, string file, int line)
        {
            var tokens = new List<Token>();
            var current = new StringBuilder();
            bool inQuotes = false;
            bool quoted = false;
            bool any = false;
            foreach (char ch in text)
            {
                if (ch == '"')
                {
                    inQuotes = !inQuotes;
                    quoted = true;
                    any = true;
                }
                else if (char.IsWhiteSpace(ch) && !inQuotes)
                {
                    if (any)
                    {
                        tokens.Add(new Token { Text = current.ToString(), Quoted = quoted });
                    }
                    current.Clear();
                    quoted = false;
                    any = false;
                }
                else
                {
                    current.Append(ch);
                    any = true;
                }
            }
            if (inQuotes)
            {
                throw Error(file, line, "a quote is not closed");
            }
            if (any)
            {
                tokens.Add(new Token { Text = current.ToString(), Quoted = quoted });
            }
            return tokens;
        }

        static void SplitSetting(Token token, string file, int line, out string key, out Token value)
        {
            int equals = token.Text.IndexOf('=');
            if (equals <= 0)
            {
                throw Error(file, line, "expected name=value, found '" + token.Text + "'");
            }
            key = token.Text.Substring(0, equals);
            value = new Token { Text = token.Text.Substring(equals + 1), Quoted = token.Quoted };
        }

        static void ApplyObjectSetting(GameObject go, Token token, Context context, int line)
        {
            string key;
            Token value;
            SplitSetting(token, context.File, line, out key, out value);
            try
            {
                switch (key)
                {
                    case "position":
                        go.transform.localPosition = (Vector3)ParseValue(value, typeof(Vector3), context);
                        break;
                    case "euler":
                        go.transform.localEulerAngles = (Vector3)ParseValue(value, typeof(Vector3), context);
                        break;
                    case "scale":
                        go.transform.localScale = (Vector3)ParseValue(value, typeof(Vector3), context);
                        break;
                    case "layer":
                        go.layer = (int)ParseValue(value, typeof(int), context);
                        break;
                    case "active":
                        go.SetActiveFlag((bool)ParseValue(value, typeof(bool), context));
                        break;
                    default:
                        throw new FormatException("unknown object setting '" + key + "' (position, euler, scale, layer, active)");
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                throw Error(context.File, line, "object '" + go.name + "': " + e.Message, e);
            }
        }

        /// <summary>AddComponent, except that a component a RequireComponent already added (and no '+' line named yet) is reused.</summary>
        static Component AddComponent(GameObject owner, Type type, HashSet<Component> autoAdded)
        {
            if (type == typeof(Transform))
            {
                return owner.transform;
            }
            foreach (Component existing in owner.ComponentList)
            {
                if (existing.GetType() == type && autoAdded.Remove(existing))
                {
                    return existing;
                }
            }
            var before = new HashSet<Component>(owner.ComponentList);
            Component added = owner.AddComponent(type);
            foreach (Component c in owner.ComponentList)
            {
                if (!before.Contains(c) && !ReferenceEquals(c, added))
                {
                    autoAdded.Add(c);
                }
            }
            return added;
        }

        /// <summary>A Component type by full or short name in the loaded assemblies; UnityEngine's own types win a clash.</summary>
        static Type FindComponentType(string name, string file, int line)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly engine = typeof(Component).Assembly;
            var assemblies = new List<Assembly> { engine };
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != engine)
                {
                    assemblies.Add(assembly);
                }
            }
            var shortMatches = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in TypesOf(assembly))
                {
                    if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        continue;
                    }
                    string fullName = type.FullName.Replace('+', '.');
                    if (fullName == name)
                    {
                        typeCache[name] = type;
                        return type;
                    }
                    if (type.Name == name)
                    {
                        shortMatches.Add(type);
                    }
                }
            }
            if (shortMatches.Count == 0)
            {
                throw Error(file, line, "unknown component type '" + name + "'");
            }
            found = shortMatches[0];
            if (found.Assembly != engine && shortMatches.Count > 1)
            {
                var names = new List<string>();
                foreach (Type type in shortMatches)
                {
                    names.Add(type.FullName);
                }
                throw Error(file, line, "component type '" + name + "' is ambiguous (" + string.Join(", ", names) + "); use the full name");
            }
            typeCache[name] = found;
            return found;
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                var loaded = new List<Type>();
                foreach (Type type in e.Types)
                {
                    if (type != null)
                    {
                        loaded.Add(type);
                    }
                }
                return loaded;
            }
            catch (NotSupportedException)
            {
                return new Type[0];
            }
        }

        static void Assign(Assignment assignment, Context context)
        {
            Type componentType = assignment.Target.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = componentType; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(assignment.Member, flags);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                {
                    field.SetValue(assignment.Target, Parse(assignment, field.FieldType, context));
                    return;
                }
                PropertyInfo property = t.GetProperty(assignment.Member, flags);
                if (property != null && property.GetIndexParameters().Length == 0 && property.GetSetMethod(true) != null)
                {
                    property.GetSetMethod(true).Invoke(assignment.Target, new[] { Parse(assignment, property.PropertyType, context) });
                    return;
                }
            }
            throw Error(context.File, assignment.Line, componentType.FullName + " has no public field or settable property '" + assignment.Member + "'");
        }

        static object Parse(Assignment assignment, Type type, Context context)
        {
            try
            {
                return ParseValue(assignment.Value, type, context);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                throw Error(context.File, assignment.Line, assignment.Target.GetType().Name + "." + assignment.Member + ": " + e.Message, e);
            }
        }

        static readonly Type[] CommaValued = { typeof(Vector2), typeof(Vector3), typeof(Vector4), typeof(Quaternion), typeof(Color) };

        static object ParseValue(Token token, Type type, Context context)
        {
            string raw = token.Text;
            if (type == typeof(string))
            {
                return raw;
            }
            if (!type.IsValueType && raw == "null" && !token.Quoted)
            {
                return null;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                char separator = raw.IndexOf(';') >= 0 || Array.IndexOf(CommaValued, elementType) >= 0 ? ';' : ',';
                string[] parts = raw.Length == 0 ? new string[0] : raw.Split(separator);
                IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object element = ParseValue(new Token { Text = parts[i].Trim(), Quoted = token.Quoted }, elementType, context);
                    if (type.IsArray)
                    {
                        list[i] = element;
                    }
                    else
                    {
                        list.Add(element);
                    }
                }
                return list;
            }
            if (raw.StartsWith("res:"))
            {
                string path = raw.Substring(4);
                Object asset = Resources.Load(path, typeof(Object).IsAssignableFrom(type) ? type : typeof(Object));
                if (asset == null)
                {
                    throw new FormatException("no " + type.Name + " at Resources path '" + path + "'");
                }
                return asset;
            }
            if (raw.StartsWith("@"))
            {
                return ResolveReference(raw.Substring(1), type, context);
            }
            if (type == typeof(Mesh) && raw == "cube")
            {
                return Mesh.CreateCube();
            }
            if (type == typeof(bool))
            {
                return bool.Parse(raw);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
            if (Array.IndexOf(CommaValued, type) >= 0)
            {
                return ParseVectorLike(raw, type);
            }
            foreach (Type source in new[] { typeof(int), typeof(float) })
            {
                MethodInfo conversion = type.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, null, new[] { source }, null);
                if (conversion != null && conversion.ReturnType == type)
                {
                    return conversion.Invoke(null, new[] { Convert.ChangeType(raw, source, CultureInfo.InvariantCulture) });
                }
            }
            throw new FormatException("cannot read a " + type.Name + " from '" + raw + "'");
        }

        static object ParseVectorLike(string raw, Type type)
        {
            string[] parts = raw.Split(',');
            var f = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                f[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector2) && f.Length == 2)
            {
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3) && f.Length == 3)
            {
                return new Vector3(f[0], f[1], f[2]);
            }
            if (type == typeof(Vector4) && f.Length == 4)
            {
                return new Vector4(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Quaternion) && f.Length == 3)
            {
                return Quaternion.Euler(f[0], f[1], f[2]);
            }
            if (type == typeof(Quaternion) && f.Length == 4)
            {
                return new Quaternion(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Color) && (f.Length == 3 || f.Length == 4))
            {
                return new Color(f[0], f[1], f[2], f.Length == 4 ? f[3] : 1f);
            }
            throw new FormatException("wrong number of components in '" + raw + "' for a " + type.Name);
        }

        static object ResolveReference(string objectName, Type type, Context context)
        {
            GameObject target = null;
            foreach (GameObject go in context.Objects)
            {
                if (go.name == objectName)
                {
                    target = go;
                    break;
                }
            }
            if (target == null && objectName == context.AssetName)
            {
                target = context.Root;
            }
            if (target == null)
            {
                throw new FormatException("no object named '" + objectName + "' in this prefab");
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return target;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component component = target.GetComponent(type);
                if (component == null)
                {
                    throw new FormatException("object '" + objectName + "' has no " + type.Name);
                }
                return component;
            }
            throw new FormatException("an @object reference cannot fill a " + type.Name);
        }
    }
}

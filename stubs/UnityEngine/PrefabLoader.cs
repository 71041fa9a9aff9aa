// Stand-in for Unity's prefab assets (Unity is not available here): reads the plain text prefab description into a GameObject asset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Format: one object per line ("Name position=x,y,z scale=x,y,z layer=n"), children indented
    /// two spaces deeper, components as "+ Type field=value ..." one level under their object, '#'
    /// comment lines. Values: numbers, true/false, enum names, x,y[,z] vectors, r,g,b[,a] colours,
    /// "@Name" for an object of the same prefab (or its component of the field's type), "cube" for a
    /// unit cube mesh. The root object takes the file's name, as Unity names a prefab after its file.
    /// </summary>
    internal static class PrefabLoader
    {
        internal static GameObject Load(string file, string assetName)
        {
            var path = new List<GameObject>();
            var objects = new List<GameObject>();
            // Field values are set once every object exists, so "@Name" can point forward.
            var assignments = new List<Action>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string trimmed = lines[i].Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                int level = (lines[i].Length - lines[i].TrimStart().Length) / 2;
                string[] tokens = trimmed.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string where = file + ", line " + (i + 1) + ": ";

                if (tokens[0] == "+")
                {
                    GameObject owner = path[level - 1];
                    Type type = FindComponentType(tokens[1], where);
                    Component component = owner.GetComponent(type) ?? owner.AddComponent(type);
                    foreach (string setting in tokens.Skip(2))
                    {
                        string[] pair = setting.Split(new[] { '=' }, 2);
                        assignments.Add(() => Assign(component, pair[0], pair[1], objects, where));
                    }
                    continue;
                }

                var go = new GameObject(tokens[0], true);
                if (level > 0)
                {
                    go.transform.AttachTo(path[level - 1].transform);
                }
                path.RemoveRange(level, path.Count - level);
                path.Add(go);
                objects.Add(go);
                foreach (string setting in tokens.Skip(1))
                {
                    string[] pair = setting.Split(new[] { '=' }, 2);
                    switch (pair[0])
                    {
                        case "position":
                            go.transform.localPosition = (Vector3)Parse(pair[1], typeof(Vector3), objects);
                            break;
                        case "scale":
                            go.transform.localScale = (Vector3)Parse(pair[1], typeof(Vector3), objects);
                            break;
                        case "layer":
                            go.layer = int.Parse(pair[1], CultureInfo.InvariantCulture);
                            break;
                        default:
                            throw new InvalidDataException(where + "unknown object setting '" + pair[0] + "'");
                    }
                }
            }
            foreach (Action assign in assignments)
            {
                assign();
            }
            objects[0].name = assetName;
            return objects[0];
        }

        /// <summary>A Component type by full or short name in the loaded assemblies; UnityEngine's own types first.</summary>
        static Type FindComponentType(string name, string where)
        {
            Assembly engine = typeof(Component).Assembly;
            foreach (Assembly assembly in new[] { engine }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != engine)))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                Type found = types.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name));
                if (found != null)
                {
                    return found;
                }
            }
            throw new InvalidDataException(where + "unknown component type '" + name + "'");
        }

        static void Assign(Component target, string member, string value, List<GameObject> objects, string where)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = target.GetType().GetField(member, flags);
            if (field != null && field.IsPublic)
            {
                field.SetValue(target, Parse(value, field.FieldType, objects));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(member, flags);
            if (property != null && property.GetSetMethod(true) != null)
            {
                property.GetSetMethod(true).Invoke(target, new[] { Parse(value, property.PropertyType, objects) });
                return;
            }
            throw new InvalidDataException(where + target.GetType().FullName + " has no field or settable property '" + member + "'");
        }

        static object Parse(string raw, Type type, List<GameObject> objects)
        {
            if (raw.StartsWith("@"))
            {
                GameObject target = objects.First(go => go.name == raw.Substring(1));
                return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
            }
            if (type == typeof(Mesh) && raw == "cube")
            {
                return Mesh.CreateCube();
            }
            if (type == typeof(string))
            {
                return raw;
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
            float[] f = raw.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2))
            {
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(f[0], f[1], f[2]);
            }
            if (type == typeof(Color))
            {
                return new Color(f[0], f[1], f[2], f.Length == 4 ? f[3] : 1f);
            }
            throw new InvalidDataException("cannot read a " + type.Name + " from '" + raw + "'");
        }
    }
}

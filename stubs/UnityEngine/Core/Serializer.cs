// Stand-in for the Unity engine (UnityEngine): the serialized-field rules used by Instantiate and by settings assets. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields of serializable types, over the whole class chain.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && Serializable(f.FieldType)));
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays such as int[][] and nested lists such as List<List<int>> pass these
            // two checks here, unlike Unity, which does not serialize a container whose elements
            // are themselves arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable && t.Assembly != typeof(object).Assembly;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(CopyValue(x, map, depth + 1));
                return r;
            }
            if (depth > 10) return null;
            var n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        // Settings assets: a JSON value as Unity would have serialized it.
        internal static object FromJson(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var path = (string)token;
                return string.IsNullOrEmpty(path) ? null : Resources.Load(path, type);
            }
            if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            if (type.IsPrimitive || type == typeof(string)) return token.ToObject(type);
            if (type.IsArray)
            {
                var items = ((JArray)token).Select(x => FromJson(x, type.GetElementType())).ToArray();
                var r = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) r.SetValue(items[i], i);
                return r;
            }
            if (IsList(type))
            {
                var r = (IList)Activator.CreateInstance(type);
                foreach (var x in (JArray)token) r.Add(FromJson(x, type.GetGenericArguments()[0]));
                return r;
            }
            var obj = Activator.CreateInstance(type, true);
            Fill(obj, (JObject)token);
            return obj;
        }

        internal static void Fill(object obj, JObject json)
        {
            foreach (var f in Fields(obj.GetType()))
                if (json.TryGetValue(f.Name, out var v)) f.SetValue(obj, FromJson(v, f.FieldType));
        }
    }
}

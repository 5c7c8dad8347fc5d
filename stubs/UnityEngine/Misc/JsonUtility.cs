// Stand-in for the Unity engine's JsonUtility (UnityEngine.JSONSerializeModule).
//
// Unity's serialization rules, by reflection over fields: public instance fields and [SerializeField]
// non-public ones (base classes first), not static/const/readonly/[NonSerialized]; field types:
// primitives, enums (as numbers), string, [Serializable] classes and structs (and the engine's plain
// structs such as Vector3/Color), one-dimensional arrays and List<T> of those. Properties, dictionaries,
// nested collections, interfaces and references to engine objects are skipped. The top-level value must
// be a class or struct. ToJson writes null strings as "", null lists/arrays as [] and null nested objects
// with their default fields; pretty output is indented by 4 spaces. FromJson only sets the keys present.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            if (!IsObjectType(t)) throw new ArgumentException("JSON must represent an object type.");
            using (var ms = new MemoryStream())
            {
                var opts = new JsonWriterOptions
                {
                    Indented = prettyPrint, IndentSize = 4,
                    Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                };
                using (var w = new Utf8JsonWriter(ms, opts)) WriteObject(w, obj, t, 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (!IsObjectType(type)) throw new ArgumentException("JSON must represent an object type.");
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var node = Parse(json);
            var target = NewInstance(type);
            Populate(target, type, node);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            var t = objectToOverwrite.GetType();
            if (t.IsValueType) throw new ArgumentException("Cannot overwrite a boxed struct; use FromJson.");
            Populate(objectToOverwrite, t, Parse(json));
        }

        // ---------------- reflection ----------------

        private static bool IsObjectType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsPointer || t.IsAbstract || t.IsInterface) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return t.IsClass || t.IsValueType;
        }

        private static FieldInfo[] Fields(Type t)
        {
            lock (FieldCache)
            {
                FieldInfo[] cached;
                if (FieldCache.TryGetValue(t, out cached)) return cached;
            }
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType) && b != typeof(Object); b = b.BaseType) chain.Insert(0, b);
            var res = new List<FieldInfo>();
            var names = new HashSet<string>();
            foreach (var c in chain)
            {
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is still how a field opts out of Unity's serializer
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
#pragma warning restore SYSLIB0050
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) || f.Name.IndexOf('<') >= 0) continue; // auto-property backing fields
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && !IsEngineStruct(c)) continue;
                    if (!IsSerializableField(f.FieldType)) continue;
                    if (!names.Add(JsonName(f))) continue;
                    res.Add(f);
                }
            }
            var arr = res.ToArray();
            lock (FieldCache) FieldCache[t] = arr;
            return arr;
        }

        private static bool IsSerializableField(Type t)
        {
            if (IsCollection(t))
            {
                var e = ElementType(t);
                return !IsCollection(e) && IsSerializableValue(e);
            }
            return IsSerializableValue(t);
        }

        private static bool IsSerializableValue(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            // In this stub, a field that holds an engine object reference is dropped from both
            // writing and reading, unlike Unity's JsonUtility, which records such a reference by
            // the referenced object's instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return false; // engine object references: not written here
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t == typeof(object) || t.IsGenericTypeDefinition) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
            if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
            // the engine's own plain structs (Vector2/3, Color, Rect, Quaternion...)
            return IsEngineStruct(t);
        }

        // Engine structs are serialized natively in Unity: all their fields count, under Unity's names.
        private static bool IsEngineStruct(Type t)
        {
            return t.IsValueType && t.Namespace == "UnityEngine" && t.Assembly == typeof(JsonUtility).Assembly;
        }

        private static string JsonName(FieldInfo f)
        {
            if (!IsEngineStruct(f.DeclaringType) || !f.Name.StartsWith("m_", StringComparison.Ordinal)) return f.Name;
            switch (f.Name)
            {
                case "m_XMin": return "x";
                case "m_YMin": return "y";
                default: return char.ToLowerInvariant(f.Name[2]) + f.Name.Substring(3);
            }
        }

        private static bool IsCollection(Type t)
        {
            return (t.IsArray && t.GetArrayRank() == 1) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        private static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(t); // no parameterless constructor: fields stay default
        }

        // ---------------- writing ----------------

        private const int MaxDepth = 10; // Unity stops at 10 levels of nested serializable classes

        private static void WriteObject(Utf8JsonWriter w, object obj, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (var f in Fields(t))
                {
                    w.WritePropertyName(JsonName(f));
                    WriteValue(w, obj == null ? null : f.GetValue(obj), f.FieldType, depth);
                }
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
            if (t == typeof(double)) { WriteDouble(w, (double)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (IsCollection(t))
            {
                var et = ElementType(t);
                w.WriteStartArray();
                if (v != null)
                    foreach (var e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null && !t.IsValueType) v = NewInstance(t); // Unity has no null for nested serializable classes
            WriteObject(w, v, t, depth + 1);
        }

        private static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) { w.WriteRawValue(f > 0 ? "Infinity" : f < 0 ? "-Infinity" : "NaN", true); return; }
            w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture).Replace("E+", "e+").Replace("E-", "e-"), true);
        }

        private static void WriteDouble(Utf8JsonWriter w, double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteRawValue(d > 0 ? "Infinity" : d < 0 ? "-Infinity" : "NaN", true); return; }
            w.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture).Replace("E+", "e+").Replace("E-", "e-"), true);
        }

        // ---------------- reading ----------------

        private static JsonNode Parse(string json)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (!(node is JsonObject)) throw new ArgumentException("JSON must represent an object type.");
            return node;
        }

        private static void Populate(object target, Type t, JsonNode node)
        {
            var obj = node as JsonObject;
            if (obj == null) return;
            foreach (var f in Fields(t))
            {
                JsonNode value;
                if (!obj.TryGetPropertyValue(JsonName(f), out value)) continue;
                bool ok;
                var current = f.GetValue(target);
                var read = ReadValue(value, f.FieldType, current, out ok);
                if (ok) f.SetValue(target, read);
            }
        }

        private static object ReadValue(JsonNode node, Type t, object current, out bool ok)
        {
            ok = true;
            if (IsCollection(t))
            {
                var arr = node as JsonArray;
                if (arr == null) { ok = node == null; return ok ? (t.IsArray ? Array.CreateInstance(ElementType(t), 0) : Activator.CreateInstance(t)) : null; }
                var et = ElementType(t);
                var items = new List<object>();
                foreach (var item in arr)
                {
                    bool itemOk;
                    var v = ReadValue(item, et, null, out itemOk);
                    items.Add(itemOk ? v : (et.IsValueType ? Activator.CreateInstance(et) : null));
                }
                if (t.IsArray)
                {
                    var res = Array.CreateInstance(et, items.Count);
                    for (int k = 0; k < items.Count; k++) res.SetValue(items[k], k);
                    return res;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var i in items) list.Add(i);
                return list;
            }
            if (t == typeof(string))
            {
                if (node == null) return null;
                var val = node as JsonValue;
                if (val == null) { ok = false; return null; }
                string s;
                if (val.TryGetValue(out s)) return s;
                return val.ToJsonString(); // a number or bool read into a string field: its text
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                var val = node as JsonValue;
                if (val == null) { ok = false; return null; }
                return ReadPrimitive(val, t, out ok);
            }
            // nested serializable class or struct
            if (!(node is JsonObject)) { ok = false; return null; }
            var target = current ?? NewInstance(t);
            Populate(target, t, node);
            return target;
        }

        private static object ReadPrimitive(JsonValue val, Type t, out bool ok)
        {
            ok = true;
            var baseType = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
            var kind = val.GetValueKind();
            if (baseType == typeof(bool))
            {
                if (kind == JsonValueKind.True) return true;
                if (kind == JsonValueKind.False) return false;
                if (kind == JsonValueKind.Number) return val.GetValue<double>() != 0;
                string sb;
                if (val.TryGetValue(out sb) && bool.TryParse(sb, out var b)) return b;
                ok = false; return null;
            }
            double d;
            if (kind == JsonValueKind.Number)
            {
                decimal dec;
                if (baseType != typeof(float) && baseType != typeof(double) && val.TryGetValue(out dec))
                    return ToIntegral(dec, t, baseType, out ok);
                d = val.GetValue<double>();
            }
            else if (kind == JsonValueKind.String)
            {
                var s = val.GetValue<string>();
                if (s == "NaN") d = double.NaN;
                else if (s == "Infinity") d = double.PositiveInfinity;
                else if (s == "-Infinity") d = double.NegativeInfinity;
                else if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { ok = false; return null; }
            }
            else if (kind == JsonValueKind.True || kind == JsonValueKind.False) d = kind == JsonValueKind.True ? 1 : 0;
            else { ok = false; return null; }
            if (baseType == typeof(float)) return (float)d;
            if (baseType == typeof(double)) return d;
            if (double.IsNaN(d) || double.IsInfinity(d)) { ok = false; return null; }
            return ToIntegral((decimal)Math.Truncate(d), t, baseType, out ok);
        }

        private static object ToIntegral(decimal dec, Type t, Type baseType, out bool ok)
        {
            ok = true;
            try
            {
                dec = decimal.Truncate(dec);
                object v = baseType == typeof(char) ? (object)(char)(ushort)dec : Convert.ChangeType(dec, baseType, CultureInfo.InvariantCulture);
                return t.IsEnum ? Enum.ToObject(t, v) : v;
            }
            catch (OverflowException)
            {
                ok = false;
                return null;
            }
        }
    }
}

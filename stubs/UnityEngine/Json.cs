// Stand-in for the Unity engine: JsonUtility, over the fields Unity serializes (public or
// [SerializeField], not properties): arrays, lists, nested [Serializable] classes and structs, enums
// as numbers, Color and vectors. References to engine objects are skipped (written as nothing,
// left as they are on reading). Built on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || obj is string || t.IsArray || obj is IList) return "{}";
            using MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions
            {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                SkipValidation = true
            };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                WriteObject(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static bool Skipped(Type t)
        {
            // Fields holding engine objects are left out here; Unity writes each one as an object
            // holding its instance id.
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Skipped(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Skipped(t.GetGenericArguments()[0]);
            return false;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Cloner.InstanceFields(obj.GetType()))
            {
                if (!Cloner.IsSerialized(f) || Skipped(f.FieldType)) continue;
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
                return;
            }
            if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
                return;
            }
            if (t == typeof(float))
            {
                w.WriteRawValue(FormatReal((float)v), true);
                return;
            }
            if (t.IsEnum)
            {
                w.WriteRawValue(Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture).ToString(), true);
                return;
            }
            if (t.IsPrimitive)
            {
                w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture), true);
                return;
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v) WriteValue(w, item, element, depth);
                }
                w.WriteEndArray();
                return;
            }
            if (v == null) v = Cloner.New(t);
            WriteObject(w, v, depth);
        }

        // Unity writes floats in their shortest exact form, with ".0" on whole numbers.
        static string FormatReal(float f)
        {
            string text = f.ToString("R", CultureInfo.InvariantCulture);
            if (float.IsNaN(f) || float.IsInfinity(f)) return text;
            if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0 && text.IndexOf('e') < 0) text += ".0";
            return text;
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object obj = Cloner.New(type);
            ReadInto(obj, Parse(json), 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            ReadInto(objectToOverwrite, Parse(json), 0);
        }

        static JsonObject Parse(string json)
        {
            JsonNode node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            if (node is JsonObject o) return o;
            throw new ArgumentException("JSON parse error: The document root must be an object.");
        }

        static void ReadInto(object target, JsonObject json, int depth)
        {
            foreach (FieldInfo f in Cloner.InstanceFields(target.GetType()))
            {
                if (!Cloner.IsSerialized(f) || Skipped(f.FieldType)) continue;
                if (!json.TryGetPropertyValue(f.Name, out JsonNode node) || node == null) continue;
                if (TryRead(node, f.FieldType, f.GetValue(target), depth + 1, out object value)) f.SetValue(target, value);
            }
        }

        static bool TryRead(JsonNode node, Type t, object existing, int depth, out object value)
        {
            value = existing;
            if (node == null || depth > MaxDepth) return false;
            JsonValueKind kind = node.GetValueKind();
            try
            {
                if (t == typeof(string))
                {
                    value = kind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (kind == JsonValueKind.True || kind == JsonValueKind.False) value = node.GetValue<bool>();
                    else if (kind == JsonValueKind.Number) value = double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture) != 0;
                    else if (kind == JsonValueKind.String) value = bool.Parse(node.GetValue<string>());
                    else return false;
                    return true;
                }
                if (t.IsEnum)
                {
                    if (kind == JsonValueKind.Number) value = Enum.ToObject(t, long.Parse(node.ToJsonString(), CultureInfo.InvariantCulture));
                    else if (kind == JsonValueKind.String) value = Enum.Parse(t, node.GetValue<string>(), true);
                    else return false;
                    return true;
                }
                if (t.IsPrimitive)
                {
                    string text = kind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
                    if (kind == JsonValueKind.True || kind == JsonValueKind.False) text = kind == JsonValueKind.True ? "1" : "0";
                    value = ParseNumber(text, t);
                    return true;
                }
                if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (!(node is JsonArray array)) return false;
                    Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JsonNode item in array)
                    {
                        items.Add(TryRead(item, element, null, depth, out object v) ? v : (element.IsValueType ? Activator.CreateInstance(element) : null));
                    }
                    if (!t.IsArray)
                    {
                        value = items;
                        return true;
                    }
                    Array result = Array.CreateInstance(element, items.Count);
                    items.CopyTo(result, 0);
                    value = result;
                    return true;
                }
                if (!(node is JsonObject obj)) return false;
                object target = existing ?? Cloner.New(t);
                ReadInto(target, obj, depth);
                value = target;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidOperationException || e is ArgumentException)
            {
                return false;
            }
        }

        static object ParseNumber(string text, Type t)
        {
            if (t == typeof(float)) return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            decimal d = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ChangeType(decimal.Truncate(d), t, CultureInfo.InvariantCulture);
        }
    }
}

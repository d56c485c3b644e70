// Stand-in for the Unity engine: JsonUtility, handed on to Newtonsoft.Json with Unity's rules:
// instance fields that are public or [SerializeField] (not readonly, not [NonSerialized]), no
// properties; field types limited to primitives, strings, enums, Unity structs (Vector2/3, Color...),
// [Serializable] classes/structs and one-level arrays/lists of those. Dictionaries, DateTime,
// engine objects and other System types are skipped. byte[] is a JSON array of numbers, null strings
// and lists are written as "" and [], and lists are replaced (not appended) on overwrite.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            Converters = { new ByteArrayConverter() }
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Whether Unity's serializer writes a field of this type.
        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum)
            {
                return true;
            }
            Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (e != null)
            {
                return !e.IsArray && !IsList(e) && Supported(e);
            }
            // Fields holding a UnityEngine.Object are dropped in this stub, while Unity's
            // JsonUtility writes them as an object carrying the instance ID.
            if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
            {
                return false;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Base class fields first, as Unity writes them; engine classes contribute none, and
                // neither does a plain base class without [Serializable].
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && !(t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                {
                    if (t != objectType && !typeof(Object).IsAssignableFrom(t) && !t.IsDefined(typeof(SerializableAttribute), false))
                    {
                        continue;
                    }
                    List<MemberInfo> declared = new List<MemberInfo>();
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Supported(f.FieldType))
                        {
                            declared.Add(f);
                        }
                    }
                    members.InsertRange(0, declared);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.ValueProvider = new NullAsEmpty(p.ValueProvider, p.PropertyType);
                return p;
            }
        }

        // Writes null strings, arrays and lists as empty ones, as Unity does.
        class NullAsEmpty : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public NullAsEmpty(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                if (v != null)
                {
                    return v;
                }
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                // A null field of a serializable class type stays null here and is written as JSON
                // null, while Unity's serializer has no null for such classes and writes an
                // instance with default values.
                return IsList(type) ? Activator.CreateInstance(type) : null;
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }

        class ByteArrayConverter : JsonConverter<byte[]>
        {
            public override void WriteJson(JsonWriter writer, byte[] value, JsonSerializer serializer)
            {
                writer.WriteStartArray();
                foreach (byte b in value)
                {
                    writer.WriteValue(b);
                }
                writer.WriteEndArray();
            }

            public override byte[] ReadJson(JsonReader reader, Type objectType, byte[] existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return Array.ConvertAll(JToken.Load(reader).ToObject<int[]>(), i => (byte)i);
            }
        }
    }
}

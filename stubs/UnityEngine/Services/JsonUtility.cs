// Stand-in for UnityEngine.JsonUtility: Unity's serialization rules on top of Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver()
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // A top-level array or list becomes a JSON array here, while Unity's ToJson gives an
            // empty object for it.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, _settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Newtonsoft also reads a top-level array or primitive here, which Unity's FromJson
            // refuses.
            object result = JsonConvert.DeserializeObject(json, type, _settings);
            FillNulls(result, 0);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, _settings);
            FillNulls(objectToOverwrite, 0);
        }

        // Unity's serializer never leaves strings, lists or nested serializable objects null.
        private static void FillNulls(object obj, int depth)
        {
            if (obj == null || depth > 7 || !IsObject(obj.GetType())) return;
            foreach (FieldInfo field in UnityFields(obj.GetType()))
            {
                object value = field.GetValue(obj);
                if (value == null)
                {
                    if (field.FieldType == typeof(string)) value = "";
                    else if (field.FieldType.IsArray) value = Array.CreateInstance(field.FieldType.GetElementType(), 0);
                    else value = CreateObject(field.FieldType);
                }
                if (value is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = list[i];
                        FillNulls(item, depth + 1);
                        list[i] = item;
                    }
                }
                else
                {
                    FillNulls(value, depth + 1);
                }
                field.SetValue(obj, value);
            }
        }

        private static object CreateObject(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsObject(Type type)
        {
            return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray && !IsList(type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static IEnumerable<FieldInfo> UnityFields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType, true)));
            }
            return fields;
        }

        private static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (type.IsArray) return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            if (IsList(type)) return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
            // Object-derived fields are left out here, while Unity's JsonUtility writes them as an
            // instanceID reference.
            if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return false;
            if (type.Namespace == "UnityEngine" && type.IsValueType) return true;
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return UnityFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                if (!IsObject(objectType)) return base.CreateContract(objectType);
                JsonObjectContract contract = CreateObjectContract(objectType);
                contract.DefaultCreator = () => CreateObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }
}

// Loads the game's data assets (ScriptableObjects such as LevelInfo, TrainingData, TutorialData,
// TiendaSettings) from the JSON files under the Resources folder that ships with src, as Unity
// loads them from its asset files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class GameAssets
{
    /// <summary>Finds a reference to something that is not a data asset (a prefab, a sprite) by the name the data gives; the Host may set it.</summary>
    public static Func<Type, string, UnityEngine.Object> Resolve = (type, name) => null;

    private static readonly Dictionary<string, ScriptableObject> _loaded = new Dictionary<string, ScriptableObject>();
    private static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new UnityFieldsResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Converters = { new AssetConverter() },
    });

    public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    /// <summary>
    /// GameManager.levelData from Resources/Data/Levels.json: index 0 the arcade training, then levels
    /// 1..100 (index = world * 5 + level). The arcade level sits in world 20, past the campaign's 20
    /// worlds, so PlayerData stores no stars for it.
    /// </summary>
    public static List<LevelInfo> LoadLevels()
    {
        List<LevelInfo> levels = new List<LevelInfo>();
        foreach (JToken level in JObject.Parse(File.ReadAllText(Path.Combine(Root, "Data", "Levels.json")))["levels"])
            levels.Add((LevelInfo)FromJson(typeof(LevelInfo), "Level" + levels.Count, level));
        return levels;
    }

    /// <summary>The asset in Resources/&lt;path&gt;.json, e.g. "Data/TiendaSettings"; loaded once and shared, as Unity shares an asset.</summary>
    public static T Load<T>(string path) where T : ScriptableObject
    {
        return (T)Load(typeof(T), path);
    }

    public static ScriptableObject Load(Type type, string path)
    {
        if (!_loaded.TryGetValue(path, out ScriptableObject asset))
        {
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
            {
                Debug.Log("GameAssets: no asset " + file);
                return null;
            }
            asset = FromJson(type, Path.GetFileName(path), JToken.Parse(File.ReadAllText(file)));
            _loaded[path] = asset;
        }
        return asset;
    }

    private static ScriptableObject FromJson(Type type, string name, JToken json)
    {
        ScriptableObject asset = ScriptableObject.CreateInstance(type);
        asset.name = name;
        using (JsonReader reader = json.CreateReader())
            _serializer.Populate(reader, asset);
        return asset;
    }

    // Unity's rules: public fields and [SerializeField] private ones, no properties; a type with no
    // parameterless constructor is made without running one.
    private class UnityFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type type)
        {
            List<MemberInfo> fields = new List<MemberInfo>();
            for (Type t = type; t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        fields.Add(f);
                }
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = property.Writable = true;
            return property;
        }

        protected override JsonObjectContract CreateObjectContract(Type type)
        {
            JsonObjectContract contract = base.CreateObjectContract(type);
            if (contract.DefaultCreator == null && !type.IsAbstract)
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
            return contract;
        }
    }

    // An asset field holds the asset inline (an object) or its path under Resources/Data (a string);
    // any other engine object is found by name through Resolve.
    private class AssetConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
                return null;
            if (!typeof(ScriptableObject).IsAssignableFrom(objectType))
                return Resolve(objectType, (string)token);
            if (token.Type == JTokenType.String)
                return Load(objectType, "Data/" + (string)token);
            return FromJson(objectType, objectType.Name, token);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}

// Stand-in for BayatGames.SaveGameFree.SaveGame: saves objects as (optionally encoded) JSON files under the data folder.
using System;
using System.IO;
using System.Text;
using BayatGames.SaveGameFree.Encoders;
using BayatGames.SaveGameFree.Serializers;
using BayatGames.SaveGameFree.Types;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public delegate void SaveHandler(object obj, string identifier, bool encode, string password,
        ISaveGameSerializer serializer, ISaveGameEncoder encoder, Encoding encoding, SaveGamePath path);

    public delegate void LoadHandler(object loadedObj, string identifier, bool encode, string password,
        ISaveGameSerializer serializer, ISaveGameEncoder encoder, Encoding encoding, SaveGamePath path);

    public static class SaveGame
    {
        public static event SaveHandler OnSaved;
        public static event LoadHandler OnLoaded;

        public static bool Encode { get; set; }
        public static string EncodePassword { get; set; } = "goalkeeper-save";
        public static ISaveGameEncoder Encoder { get; set; } = new SaveGameSimpleEncoder();
        public static ISaveGameSerializer Serializer { get; set; } = new SaveGameJsonSerializer();
        public static Encoding DefaultEncoding { get; set; } = new UTF8Encoding(false);
        public static SaveGamePath SavePath { get; set; } = SaveGamePath.PersistentDataPath;

        public static void Save<T>(string identifier, T obj)
        {
            string path = FilePath(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string text = Serializer.Serialize(obj);
            File.WriteAllText(path, Encode ? Encoder.Encode(text, EncodePassword) : text, DefaultEncoding);
            if (OnSaved != null) OnSaved(obj, identifier, Encode, EncodePassword, Serializer, Encoder, DefaultEncoding, SavePath);
        }

        /// default(T) when nothing was saved under the identifier.
        public static T Load<T>(string identifier)
        {
            if (!Exists(identifier)) return default(T);
            string text = File.ReadAllText(FilePath(identifier), DefaultEncoding);
            T result = Serializer.Deserialize<T>(Encode ? Encoder.Decode(text, EncodePassword) : text);
            if (OnLoaded != null) OnLoaded(result, identifier, Encode, EncodePassword, Serializer, Encoder, DefaultEncoding, SavePath);
            return result;
        }

        public static bool Exists(string identifier)
        {
            return File.Exists(FilePath(identifier));
        }

        private static string FilePath(string identifier)
        {
            string root = SavePath == SaveGamePath.DataPath ? AppContext.BaseDirectory : Application.persistentDataPath;
            return Path.Combine(root, identifier);
        }
    }
}

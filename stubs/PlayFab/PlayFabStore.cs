// Stand-in for the PlayFab service's records: accounts, their data and statistics, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    internal class PlayFabAccount
    {
        public string PlayFabId;
        public string DisplayName;
        public List<string> CustomIds = new List<string>();
        public List<string> AndroidDeviceIds = new List<string>();
        public List<string> IOSDeviceIds = new List<string>();
        public List<string> FacebookIds = new List<string>();
        public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
    }

    internal class PlayFabStore
    {
        public const string StoreVariable = "PLAYFAB_STORE";
        public const string TitleDataVariable = "PLAYFAB_TITLE_DATA";

        public List<PlayFabAccount> Accounts = new List<PlayFabAccount>();

        /// PLAYFAB_STORE names the file; by default ./playfab-store.json in the current directory,
        /// shared by every data folder (device) started from there.
        public static string StorePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(StoreVariable);
                return Path.GetFullPath(string.IsNullOrEmpty(path) ? "playfab-store.json" : path);
            }
        }

        /// PLAYFAB_TITLE_DATA names the file; by default PlayFab/TitleData.json beside the program.
        public static string TitleDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(TitleDataVariable);
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PlayFab", "TitleData.json") : path;
            }
        }

        public static PlayFabStore Load()
        {
            string path = StorePath;
            return File.Exists(path) ? JsonConvert.DeserializeObject<PlayFabStore>(File.ReadAllText(path)) : new PlayFabStore();
        }

        public void Save()
        {
            string path = StorePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public static Dictionary<string, string> LoadTitleData()
        {
            string path = TitleDataPath;
            // A missing title data file gives an empty dictionary rather than an error.
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public PlayFabAccount Find(string playFabId)
        {
            return Accounts.Find(a => a.PlayFabId == playFabId);
        }

        public PlayFabAccount Create()
        {
            // The ID is the first 16 hex digits of a new GUID in upper case. Create only adds the
            // account in memory, so Save must follow for it to reach the file.
            var account = new PlayFabAccount { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
            Accounts.Add(account);
            return account;
        }
    }

    internal class PlayFabStoreException : Exception
    {
        public readonly PlayFabErrorCode Code;

        public PlayFabStoreException(PlayFabErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }
}

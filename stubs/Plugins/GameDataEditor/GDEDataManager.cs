// Stand-in for the Game Data Editor runtime (GDEDataManager): reads Resources/<name>.json with
// LitJson into plain records (key -> Dictionary<string, object> naming its schema in "_gdeSchema").
// A field the game changes is saved in PlayerPrefs ("<key>_<field>") and laid over its record on
// every later load (see DictionaryExtensions.TryGetCustom).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>A game data class the runtime fills from one record.</summary>
    public interface IGDEData
    {
        void LoadFromDict(string key, Dictionary<string, object> dict);
    }

    public static class GDEDataManager
    {
        public const string SchemaField = "_gdeSchema";
        static readonly List<string> fileOrder = new List<string>();

        public static Dictionary<string, object> DataDictionary { get; private set; } = new Dictionary<string, object>();

        public static void Init(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json");
            JsonData root = JsonMapper.ToObject(File.ReadAllText(path));
            DataDictionary = new Dictionary<string, object>();
            fileOrder.Clear();
            foreach (KeyValuePair<string, JsonData> record in root)
            {
                DataDictionary[record.Key] = Plain(record.Value);
                fileOrder.Add(record.Key);
            }
        }

        public static void GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = new List<string>();
            foreach (string key in fileOrder)
                if (DataDictionary.TryGetValue(key, out object record) && record is Dictionary<string, object> fields
                    && fields.Get<string>(SchemaField) == schema)
                    keys.Add(key);
        }

        /// <summary>Saves a changed field of a record; TryGetCustom applies it on every later load.</summary>
        public static void Set(string key, string field, object value)
        {
            PlayerPrefs.SetString(PrefKey(key, field), Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal static string PrefKey(string key, string field) => key + "_" + field;

        static object Plain(JsonData json)
        {
            if (json == null) return null;
            if (json.IsObject)
            {
                var dict = new Dictionary<string, object>();
                foreach (KeyValuePair<string, JsonData> field in json) dict[field.Key] = Plain(field.Value);
                return dict;
            }
            if (json.IsArray)
            {
                var list = new List<object>();
                for (int i = 0; i < json.Count; i++) list.Add(Plain(json[i]));
                return list;
            }
            if (json.IsString) return (string)json;
            if (json.IsBoolean) return (bool)json;
            if (json.IsDouble) return (double)json;
            if (json.IsLong) return (long)json;
            return (int)json;
        }
    }
}

// Stand-in for the Game Data Editor runtime (DictionaryExtensions): loads a record of
// GDEDataManager.DataDictionary into a new game data object, with the saved changes applied.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameDataEditor
{
    public static class DictionaryExtensions
    {
        /// <summary>Loads record <paramref name="key"/> into a new T; false and null when there is none.</summary>
        public static bool TryGetCustom<T>(this Dictionary<string, object> data, string key, out T result)
            where T : class, IGDEData, new()
        {
            result = null;
            if (data == null || key == null || !data.TryGetValue(key, out object value)
                || !(value is Dictionary<string, object> record))
                return false;
            var fields = new Dictionary<string, object>(record);
            foreach (string field in record.Keys)
            {
                string saved = PlayerPrefs.GetString(GDEDataManager.PrefKey(key, field), null);
                if (saved != null) fields[field] = saved;
            }
            result = new T();
            result.LoadFromDict(key, fields);
            return true;
        }

        /// <summary>A field of a record converted to T (default when missing).</summary>
        public static T Get<T>(this Dictionary<string, object> record, string field)
        {
            if (!record.TryGetValue(field, out object value) || value == null) return default;
            if (value is T same) return same;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Holds one car record read from a dictionary by LoadFromDict, and writes each change of unlock
 * state or equipped part straight back through GDEDataManager.Set under this record's Key.
 * Equipped parts and fly stunts are stored as keys and resolved through
 * GDEDataManager.DataDictionary.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A CarData record. isunlock and the equipped parts (saved as the part's key) are saved when set.</summary>
    public class GDECarDataData : IGDEData
    {
        public string Key, name, cnname, needMedalType;
        public float speed, stabilize, nos;
        public int price, needMedal;
        public List<GDEFlyStuntData> flyStunt;
        bool _isunlock;
        GDECarPartsData _nowEngine, _nowNosParts, _nowTyre, _nowColor;

        /// <summary>
        /// Key must already be set, since every setter saves under it; LoadFromDict assigns it
        /// first.
        /// </summary>
        public bool isunlock { get { return _isunlock; } set { _isunlock = value; GDEDataManager.Set(Key, "isunlock", value); } }
        public GDECarPartsData nowEngine { get { return _nowEngine; } set { _nowEngine = value; SavePart("nowEngine", value); } }
        public GDECarPartsData nowNosParts { get { return _nowNosParts; } set { _nowNosParts = value; SavePart("nowNosParts", value); } }
        public GDECarPartsData nowTyre { get { return _nowTyre; } set { _nowTyre = value; SavePart("nowTyre", value); } }
        public GDECarPartsData nowColor { get { return _nowColor; } set { _nowColor = value; SavePart("nowColor", value); } }

        void SavePart(string field, GDECarPartsData part)
        {
            // A null part is saved as an empty string rather than a part key.
            GDEDataManager.Set(Key, field, part == null ? "" : part.Key);
        }

        static GDECarPartsData Part(Dictionary<string, object> d, string field)
        {
            GDECarPartsData part;
            // The lookup's success flag is ignored; the part returned is whatever TryGetCustom
            // puts in its out argument.
            GDEDataManager.DataDictionary.TryGetCustom(d.Get<string>(field), out part);
            return part;
        }

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            Key = key;
            name = d.Get<string>("name"); cnname = d.Get<string>("cnname"); needMedalType = d.Get<string>("needMedalType");
            speed = d.Get<float>("speed"); stabilize = d.Get<float>("stabilize"); nos = d.Get<float>("nos");
            price = d.Get<int>("price"); needMedal = d.Get<int>("needMedal");
            // Backing fields are filled directly, so loading triggers no save.
            _isunlock = d.Get<bool>("isunlock");
            _nowEngine = Part(d, "nowEngine"); _nowNosParts = Part(d, "nowNosParts");
            _nowTyre = Part(d, "nowTyre"); _nowColor = Part(d, "nowColor");
            flyStunt = new List<GDEFlyStuntData>();
            // A missing stunt list loads as empty, and a key with no matching FlyStunt record is
            // skipped, so flyStunt may hold fewer entries than the saved list.
            foreach (object stuntKey in d.Get<List<object>>("flyStunt") ?? new List<object>())
            {
                GDEFlyStuntData stunt;
                if (GDEDataManager.DataDictionary.TryGetCustom((string)stuntKey, out stunt)) flyStunt.Add(stunt);
            }
        }
    }
}

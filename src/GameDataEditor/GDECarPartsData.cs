/*
 * Holds one car part record loaded by LoadFromDict; of its values only isunlock has a save path,
 * written through GDEDataManager.Set under Key whenever it is set.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A CarParts record. Typekey is "tyre", "nos", "engine" or, for paint, the car's key; isunlock is saved when set.</summary>
    public class GDECarPartsData : IGDEData
    {
        public string Key, Typekey, type, needMedalType, iconPath, tyrePath, texturePath;
        public float speed, stabilize, nos;
        public int price, needMedal;
        bool _isunlock;

        /// <summary>
        /// Key must be set before this setter runs; LoadFromDict assigns it first and fills
        /// _isunlock directly, so loading triggers no save.
        /// </summary>
        public bool isunlock { get { return _isunlock; } set { _isunlock = value; GDEDataManager.Set(Key, "isunlock", value); } }

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            Key = key;
            Typekey = d.Get<string>("Typekey"); type = d.Get<string>("type"); needMedalType = d.Get<string>("needMedalType");
            iconPath = d.Get<string>("iconPath"); tyrePath = d.Get<string>("tyrePath"); texturePath = d.Get<string>("texturePath");
            speed = d.Get<float>("speed"); stabilize = d.Get<float>("stabilize"); nos = d.Get<float>("nos");
            price = d.Get<int>("price"); needMedal = d.Get<int>("needMedal");
            _isunlock = d.Get<bool>("isunlock");
        }
    }
}

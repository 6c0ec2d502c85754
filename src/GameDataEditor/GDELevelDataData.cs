/*
 * Holds one level record loaded by LoadFromDict; isUnlock, nowMedal and score save through
 * GDEDataManager.Set under Key as soon as they are set, while the other fields have no save path
 * here.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A LevelData record. isUnlock, nowMedal and score are saved when set.</summary>
    public class GDELevelDataData : IGDEData
    {
        public string Key, name, scene, viewPath, levelType, needMedal;
        public float needTime;
        public int needProps, needStunt, medalCount;
        bool _isUnlock;
        int _nowMedal, _score;

        /// <summary>
        /// Each setter saves under its own field name and needs Key already set.
        /// </summary>
        public bool isUnlock { get { return _isUnlock; } set { _isUnlock = value; GDEDataManager.Set(Key, "isUnlock", value); } }
        public int nowMedal { get { return _nowMedal; } set { _nowMedal = value; GDEDataManager.Set(Key, "nowMedal", value); } }
        public int score { get { return _score; } set { _score = value; GDEDataManager.Set(Key, "score", value); } }

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            Key = key;
            name = d.Get<string>("name"); scene = d.Get<string>("scene"); viewPath = d.Get<string>("viewPath");
            levelType = d.Get<string>("levelType"); needMedal = d.Get<string>("needMedal");
            needTime = d.Get<float>("needTime"); needProps = d.Get<int>("needProps"); needStunt = d.Get<int>("needStunt");
            medalCount = d.Get<int>("medalCount");
            // Backing fields are assigned directly, so loading writes nothing back.
            _isUnlock = d.Get<bool>("isUnlock"); _nowMedal = d.Get<int>("nowMedal"); _score = d.Get<int>("score");
        }
    }
}

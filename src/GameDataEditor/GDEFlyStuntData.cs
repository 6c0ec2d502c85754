using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A FlyStunt record: one air stunt of a car (CarData.flyStunt lists their keys).</summary>
    public class GDEFlyStuntData : IGDEData
    {
        public string name, EnglishName;
        public float nosadd, keepTime;
        public int score;

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            name = d.Get<string>("name"); EnglishName = d.Get<string>("EnglishName");
            nosadd = d.Get<float>("nosadd"); keepTime = d.Get<float>("keepTime"); score = d.Get<int>("score");
        }
    }
}

using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A RoadProps record: a star or a breakable prop on the road, by item name.</summary>
    public class GDERoadPropsData : IGDEData
    {
        public string name, EnglishName;
        public float nosadd, speedChange, mass;
        public int score, point;

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            name = d.Get<string>("name"); EnglishName = d.Get<string>("EnglishName");
            nosadd = d.Get<float>("nosadd"); speedChange = d.Get<float>("speedChange"); mass = d.Get<float>("mass");
            score = d.Get<int>("score"); point = d.Get<int>("point");
        }
    }
}

/*
 * Holds the name, English name, nos gain, score and point of a special stunt, copied from a
 * dictionary by LoadFromDict.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A SpecialStuntData record (the giant's three-hit stunt, "id551").</summary>
    public class GDESpecialStuntDataData : IGDEData
    {
        public string name, EnglishName;
        public float nosadd;
        public int score, point;

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            // The key argument is not kept; this record has no Key field.
            name = d.Get<string>("name"); EnglishName = d.Get<string>("EnglishName");
            nosadd = d.Get<float>("nosadd"); score = d.Get<int>("score"); point = d.Get<int>("point");
        }
    }
}

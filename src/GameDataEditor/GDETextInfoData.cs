using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>A TextInfo record: one UI text in English and Chinese.</summary>
    public class GDETextInfoData : IGDEData
    {
        public string en, cn;

        public void LoadFromDict(string key, Dictionary<string, object> d)
        {
            en = d.Get<string>("en"); cn = d.Get<string>("cn");
        }
    }
}

using UnityEngine;

/// <summary>
/// The parent of a group of tyres (Tyre.isInGroup): the first tyre hit scores the whole group once.
/// Values come from RoadProps data by itemName, else from the inspector.
/// </summary>
public class ItemGroups : MonoBehaviour
{
    public string itemName;
    public int score = 100;
    public float nos = 1;
    public int point = 1;
    public float reduceSpeed = 10;
    public string info = "Tyres";
    public bool isBreak;

    void Awake()
    {
        if (string.IsNullOrEmpty(itemName))
            return;
        GameDataEditor.GDERoadPropsData data;
        GameDataEditor.DictionaryExtensions.TryGetCustom(Main.Sington().GetGameDate(), itemName, out data);
        if (data != null)
        {
            score = data.score;
            nos = data.nosadd;
            point = data.point;
            reduceSpeed = data.speedChange;
            info = LanguageCtrl.nowLanguage == "Cn" ? data.name : data.EnglishName;
        }
    }

    public void Break()
    {
        if (isBreak)
            return;
        isBreak = true;
        InGame.single.DestroyItem(score, nos, point, info);
        InGame.single.ReduceCarSpeed(reduceSpeed);
    }
}

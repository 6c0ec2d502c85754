using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows each info as a copy of the (inactive) infoText template child, which rises and fades, then
/// is destroyed. A drift or balance line stays, with its running score, while that drift or two-wheel
/// drive lasts.
/// </summary>
public class StuntInfoPanel : MonoBehaviour
{
    public Text infoText;
    public float rise = 100;
    public float duration = 1f;

    class Line { public Text text; public string info; public bool isdrift; }
    readonly List<Line> held = new List<Line>();

    public void AddNewInfo(string info, bool isdrift, bool isbalance)
    {
        GameObject go = (GameObject)Instantiate(infoText.gameObject);
        go.transform.SetParent(infoText.transform.parent);
        go.transform.localPosition = infoText.transform.localPosition;
        go.transform.localScale = infoText.transform.localScale;
        go.SetActive(true);
        Text t = go.GetComponent<Text>();
        t.text = info;
        if (isdrift || isbalance)
            held.Add(new Line { text = t, info = info, isdrift = isdrift });
        else
            Rise(t);
    }

    void Update()
    {
        for (int i = held.Count - 1; i >= 0; i--)
        {
            Line l = held[i];
            InGame g = InGame.single;
            bool lasts = g && (l.isdrift ? g.IsDrifting() : g.GetIsTilting());
            if (!l.text || !lasts)
            {
                held.RemoveAt(i);
                if (l.text)
                    Rise(l.text);
                continue;
            }
            int s = l.isdrift ? (g.IsDriftingHitWall() ? 0 : g.GetDriftScore()) : g.GetTiltScore();
            l.text.text = l.info + "\n+" + s;
        }
    }

    void Rise(Text t)
    {
        RectTransform rt = t.GetComponent<RectTransform>();
        rt.DOAnchorPos(rt.anchoredPosition + new Vector2(0, rise), duration).SetEase(Ease.OutQuad);
        t.DOFade(0, duration).SetEase(Ease.InQuad).OnComplete(() => Destroy(t.gameObject));
    }
}

using UnityEngine;
using DG.Tweening;

public partial class LevelPageFix
{
    /// <summary>
    /// After Right (right true) or Left changed nowpage: the old page's four cards slide out to the
    /// opposite side and are hidden (MoveComplete), the new page's four slide in from the side of
    /// the turn to the places SetPage uses. A last page may hold fewer than four cards.
    /// </summary>
    void ShowPage(bool right)
    {
        int oldpage = right ? nowpage - 1 : nowpage + 1;
        float side = right ? 1200f : -1200f;
        for (int i = 0; i < 4; i++)
        {
            float x = -450 + i * 300;
            if (oldpage * 4 + i < levelList.Count)
            {
                RectTransform card = levelList[oldpage * 4 + i];
                card.DOKill();
                card.DOAnchorPos(new Vector2(x - side, 0), 0.5f).SetEase(Ease.OutSine).OnComplete(() => MoveComplete(card.gameObject));
            }
            if (nowpage * 4 + i >= levelList.Count) continue;
            RectTransform next = levelList[nowpage * 4 + i];
            next.DOKill();
            next.gameObject.SetActive(true);
            next.anchoredPosition = new Vector2(x + side, 0);
            next.DOAnchorPos(new Vector2(x, 0), 0.5f).SetEase(Ease.OutSine);
        }
    }
}

using UnityEngine;
using DG.Tweening;

public partial class PauseSetCtrl
{
    /// <summary>
    /// Slides the page to the control type at index (on unscaled time: the game is paused), shows
    /// the arrows only where there is a page that way and keeps the choice; InGame.SetCtrl applies
    /// it on continue.
    /// </summary>
    public void Move()
    {
        page.DOLocalMove(new Vector3(-index * distance, page.localPosition.y, page.localPosition.z), 0.3f).SetUpdate(true);
        left.SetActive(index > 0);
        right.SetActive(index < list.Length - 1);
        Main.Sington().ctrlType = index;
        Main.Sington().Save();
    }
}

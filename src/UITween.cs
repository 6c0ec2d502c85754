using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A panel or button shown and hidden by name: it scales in from zero to its own scale and out to
/// zero, then is deactivated so that its buttons cannot be clicked. Tweens run on unscaled time, so
/// the pause panel works at Time.timeScale 0. Several objects may share a name; all of them tween.
/// Each registers in Awake, so the object must start active in the scene (startHidden hides it
/// right after); one that never woke is not found.
/// </summary>
public class UITween : MonoBehaviour
{
    public string tweenName;
    public bool startHidden = false;
    public float duration = 0.3f;

    static List<UITween> all = new List<UITween>();
    Vector3 shownScale;

    void Awake()
    {
        shownScale = transform.localScale;
        all.Add(this);
        if (startHidden)
            Hide(false);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    // Every live UITween carrying that name (destroyed ones, e.g. of an old scene, are dropped).
    static List<UITween> Named(string name)
    {
        all.RemoveAll(t => t == null);
        return all.FindAll(t => t.tweenName == name);
    }

    public static void ShowTween(string name)
    {
        foreach (UITween t in Named(name))
            t.Show();
    }

    public static void HideTween(string name)
    {
        foreach (UITween t in Named(name))
            t.Hide(true);
    }

    // Hides at once, without a tween.
    public static void SetTweenHide(string name)
    {
        foreach (UITween t in Named(name))
            t.Hide(false);
    }

    void Show()
    {
        transform.DOKill();
        gameObject.SetActive(true);
        transform.DOScale(shownScale, duration).SetEase(Ease.OutBack).SetUpdate(true);
    }

    void Hide(bool tween)
    {
        transform.DOKill();
        if (!tween || !gameObject.activeSelf)
        {
            transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
            return;
        }
        transform.DOScale(0f, duration).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() => gameObject.SetActive(false));
    }
}

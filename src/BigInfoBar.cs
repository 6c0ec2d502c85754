/*
 * Sets the message and its colour on a UI text, starts it fully transparent, then fades it in and
 * out with DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigInfoBar : MonoBehaviour
{
    public Text text;

    void Start()
    {

    }

    public void ShowInfo(string info,int looptimes,Color color,float delay,float rate = 0.5f)
    {
        color.a = 0f;
        text.color = color;
        text.text = info;
        
        // Each yoyo loop is one fade direction, so looptimes 2 fades in and then back out.
        text.DOFade(1, rate).SetEase(Ease.Linear).SetLoops(looptimes, LoopType.Yoyo).SetDelay(delay);
    }
}

/*
 * Animates a two-layer bar. SetValue resizes the main bar and an overlay bar over 0.5 s with an
 * OutBack ease, and it maps a 0–100 value to a width of 0–190 at a height of 20. Mode 0 shows a
 * single value and collapses the overlay. Any other mode shows the change from value to newvalue,
 * with the overlay coloured for a gain or a loss.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AttributeBar : MonoBehaviour {
    public RectTransform bar;
    public RectTransform bar2;
    public Gradient effect;
    public Gradient effect2;
	// Use this for initialization
	void Start () {
	
	}

    public void SetValue(float value,float newvalue = 0,int mode = 0)
    {
        //没有临时值的状况
        if (mode == 0)
        {
            effect.vertex1 = new Color(9.0f / 255, 96.0f / 255, 234.0f / 255);
            effect.vertex2 = new Color(18.0f / 255, 215.0f / 255, 239.0f / 255);
            bar.DOSizeDelta(new Vector2(value/100*190 ,20),0.5f).SetEase(Ease.OutBack);
            bar2.DOSizeDelta(new Vector2(0, 20), 0.5f).SetEase(Ease.OutBack);
            return;
        }

        // Any non-zero mode passed in is replaced here, so callers really choose only between 0
        // and this comparison. Equal values take the decrease branch.
        if (value < newvalue)
        {
            mode = 1;
        }
        else
        {
            mode = 2;
        }

        //增加的话
        if (mode == 1)
        {
            effect.vertex1 = new Color(9.0f / 255, 96.0f / 255, 234.0f / 255);
            effect.vertex2 = new Color(18.0f / 255, 215.0f / 255, 239.0f / 255);
            effect2.vertex1 = new Color(53.0f / 255, 1.0f , 0.0f / 255);
            effect2.vertex2 = new Color(53.0f / 255, 1.0f, 0.0f / 255);
            bar.DOSizeDelta(new Vector2(value / 100 * 190, 20), 0.5f).SetEase(Ease.OutBack);
            // For a gain from 40 to 70, the main bar goes to width 76 and the overlay to 133, so
            // the added part shows past the main bar.
            bar2.DOSizeDelta(new Vector2(newvalue / 100 * 190, 20), 0.5f).SetEase(Ease.OutBack);
        }

        //减少的话
        if (mode == 2)
        {
            effect.vertex1 = new Color(9.0f / 255, 96.0f / 255, 234.0f / 255);
            effect.vertex2 = new Color(18.0f / 255, 215.0f / 255, 239.0f / 255);
            effect2.vertex1 = new Color(234.0f / 255, 9.0f / 255, 9.0f / 255);
            effect2.vertex2 = new Color(234.0f / 255, 9.0f / 255, 9.0f / 255);
            // For a loss the main bar shrinks to the new value while the overlay stays at the old
            // one, so the difference shows in the loss colour.
            bar.DOSizeDelta(new Vector2(newvalue / 100 * 190, 20), 0.5f).SetEase(Ease.OutBack);
            bar2.DOSizeDelta(new Vector2(value / 100 * 190, 20), 0.5f).SetEase(Ease.OutBack);
        }
    }
}

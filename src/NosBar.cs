/*
 * Draws the nos level as a bar whose width follows the value InGame sets each frame. Rises move
 * toward the target at 1 unit per second. A drop snaps down at once and starts a looping flash
 * toward white, which the next frame without a fall stops.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class NosBar : MonoBehaviour
{
    public Image valueBar;
    float targetValue;
    float nowValue;
    Color oldColor;
    bool isColorChange;
    // Use this for initialization  
    void Start()
    {
        // Stored so each flash starts from the bar's original color.
        oldColor = valueBar.color;
    }
    /// <summary>
    /// 设置NOS的值
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(float value)
    {
        targetValue = value;
    }
    /// <summary>
    /// 满条时的颜色变化
    /// </summary>
    void StartChangeColor()
    {
        isColorChange = true;
        valueBar.color = oldColor;
        valueBar.DOColor(new Color(1, 1, 1), 0.3f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
    void StopChangeColor()
    {
        valueBar.DOKill(true);
        isColorChange = false;
    }
	/// <summary>
	/// Rising from 0.2 to 0.5 takes 0.3 s. A drop makes nowValue equal to the target, so the flash
	/// only keeps running while the value falls on consecutive frames.
	/// </summary>
	void Update () 
    {
        if(nowValue <= targetValue)
        {
            nowValue = Mathf.MoveTowards(nowValue, targetValue, 1 * Time.deltaTime);//与目标值靠近（已经拥有的值）
            if (isColorChange)
            {
                StopChangeColor();
            }
        }
        else
        {
            if (!isColorChange)
            {
                StartChangeColor();
            }
            nowValue = targetValue;
            
        }
        // Width grows linearly from 0 at a value of 0 to 274 at a value of 1, and the height stays
        // 24.
        valueBar.rectTransform.sizeDelta =new Vector2(274 * nowValue, 24);
	}
}

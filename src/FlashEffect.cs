/*
 * Blinks every renderer found under this object in Awake by hiding and showing them in turn, with
 * ChangeToHit and ChangeToShow each scheduled by Invoke after flashRate seconds. StartFlash
 * cancels any pending callbacks, shows the renderers and resets the count; StopFlash cancels and
 * leaves them shown.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour
{
    [Header("闪烁次数:")]
    public int flashTime = 8;

    [Header("闪烁时间隔:")]
    public float flashRate = 0.1f;

    private Renderer[] renders;
    private int flashTimes;

    void Awake()
    {
        renders = transform.GetComponentsInChildren<Renderer>();
    }

    void SetRender(bool isShow)
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = isShow;
        }
    }

    public void StartFlash()
    {
        CancelInvoke("ChangeToHit");
        CancelInvoke("ChangeToShow");
        SetRender(true);
        Invoke("ChangeToHit", flashRate);
        flashTimes = flashTime;
    }

    public void StopFlash()
    {
        CancelInvoke("ChangeToHit");
        CancelInvoke("ChangeToShow");
        SetRender(true);
    }

    private void ChangeToShow()
    {
        SetRender(true);
        flashTimes--;
        // With flashTime 8 and flashRate 0.1, this gives 8 hide-and-show cycles over about 1.6
        // seconds; a count of zero or less still gives one cycle.
        if (flashTimes > 0)
        {
            Invoke("ChangeToHit", flashRate);
        }
    }

    private void ChangeToHit()
    {
        Invoke("ChangeToShow", flashRate);
        SetRender(false);
    }

}

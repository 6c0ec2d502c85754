using UnityEngine;

/// <summary>
/// The balance game of two-wheel driving. The pointer (nowValue -1..1, shown at nowValue * range on
/// the pointer's anchored x) drifts away from the centre, faster for a harder car and nearer the
/// edge; steering moves it the same way (steer against it to push it back). At an edge isover is set.
/// </summary>
public class BalanceBar : MonoBehaviour
{
    public RectTransform pointer;
    public float range = 100;
    public float driftSpeed = 4;
    public float pushSpeed = 1.5f;
    public float nowValue;
    public float nowPercent;
    public bool isover;
    public bool isTilting;
    float hard;

    public void StartTilt(float balanceHard)
    {
        hard = balanceHard;
        isover = false;
        isTilting = true;
        nowValue = Random.Range(0, 2) == 0 ? -0.05f : 0.05f;
        Show();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Called every frame by InGame while not tilting, so it does nothing when already stopped.
    /// </summary>
    public void StopTilt()
    {
        isTilting = false;
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    void Update()
    {
        if (!isTilting || isover)
            return;
        float steer = InGame.single.GetCarInput().value;
        float side = nowValue < 0 ? -1 : 1;
        nowValue += (side * hard * driftSpeed * (0.3f + Mathf.Abs(nowValue)) + steer * pushSpeed) * Time.deltaTime;
        if (Mathf.Abs(nowValue) >= 1)
        {
            nowValue = Mathf.Clamp(nowValue, -1, 1);
            isover = true;
        }
        Show();
    }

    void Show()
    {
        nowPercent = Mathf.Abs(nowValue);
        if (pointer)
            pointer.anchoredPosition = new Vector2(nowValue * range, pointer.anchoredPosition.y);
    }
}

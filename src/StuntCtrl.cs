/*
 * Rotates the car through airborne stunts with DOTween tweens tagged "Stunt", then reports score
 * and nitro to InGame. StartStunt picks one of four configured names, and PlayStunt maps that name
 * to a rotation and arms a minimum time. IsBadLand is the landing check: during a stunt it flags
 * clearData and reports an early touchdown, and otherwise it resets the chain. StuntOver runs on
 * tween completion or from StuntOverNow, counts chained stunts and resets them once clearData is
 * set.
 */
using UnityEngine;
using DG.Tweening;

public class StuntCtrl : MonoBehaviour
{
    public enum StuntType
    {
        fx360,
        bx360,
        rz360,
        lz360,
        ry360,
        ly360
    }

    /// <summary>
    /// Set by PlayStunt and cleared on completion, cancel or StuntOverNow; while it is set,
    /// StartStunt refuses a new stunt.
    /// </summary>
    public bool isStunting = false;
    /// <summary>
    /// Set for X flips, Z rolls and the handstand spins and cleared for plain Y spins; only when it
    /// is set can a landing count as bad or StuntOverNow withhold the reward.
    /// </summary>
    bool isRelaseGround = false;
    float completeTime = 0;
    /// <summary>
    /// Seconds that completeTime, the elapsed stunt time from Update, must reach before a landing
    /// counts as finished. For example, a 0.5 s flip at factor 0.5 needs 0.25 s.
    /// </summary>
    float needcompleteTime = 0;
    float nosAdd = 0;
    int scoreAdd = 0;

    /// <summary>
    /// Each stuntN name must match a case in PlayStunt exactly or that slot starts no rotation. The
    /// defaults select the +360 X, -360 X, -360 Y and +360 Y cases.
    /// </summary>
    public string stunt0 = "前滚翻";
    public float stunt0Time = 0.5f;
    public string stunt1 = "后滚翻";
    public float stunt1Time = 0.5f;
    public string stunt2 = "左回旋";
    public float stunt2Time = 0.5f;
    public string stunt3 = "右回旋";
    public float stunt3Time = 0.5f;
    public float addNos0 = 1f;
    public float addNos1 = 1f;
    public float addNos2 = 1f;
    public float addNos3 = 1f;

    public int score0 = 1;
    public int score1 = 1;
    public int score2 = 1;
    public int score3 = 1;

    /// <summary>
    /// Stunts finished in the current airborne chain; it is passed to DoFlyStunt and reset on
    /// landing or cancel.
    /// </summary>
    public int stuntCount = 0;
    /// <summary>
    /// Set by IsBadLand during a stunt, so the next StuntOver still rewards that stunt and then
    /// clears the chain.
    /// </summary>
    public bool clearData = false;
    public int nowStunt = 0;
    public ParticleSystem stuntOverEffect;

    float pitch = 1f;

    /// <summary>
    /// Works only while airborne and not already stunting; an index outside 0 to 3 stores nowStunt
    /// but starts nothing.
    /// </summary>
    public void StartStunt(int index = 0)
    {

        if(isStunting)
        {
            return;
        }

        clearData = false;

        if(InGame.single.GetCarInput().IsGround())
        {
            return;
        }

        nowStunt = index;

        switch(index)
        {
            case 0:
                PlayStunt(stunt0, stunt0Time, addNos0, score0);
                break;
            case 1:
                PlayStunt(stunt1, stunt1Time, addNos1, score1);
                break;
            case 2:
                PlayStunt(stunt2, stunt2Time, addNos2, score2);
                break;
            case 3:
                PlayStunt(stunt3, stunt3Time, addNos3, score3);
                break;
        }

    }

    /// <summary>
    /// Returns true only for an early touchdown during a stunt that has isRelaseGround set. For
    /// example, landing 0.2 s into a flip that needs 0.25 s is bad; Y spins never are.
    /// </summary>
    public bool IsBadLand()
    {
        if (isStunting)
        {
            clearData = true;
            if (isRelaseGround && completeTime < needcompleteTime)
            {
                return true;
            }
        }
        else
        {
            // Landing with no stunt running ends the chain, so the count, timer and effect pitch
            // all restart.
            clearData = false;
            completeTime = 0f;
            stuntCount = 0;
            pitch = 1f;
        }
        return false;
    }

    void Update()
    {
        // Growth stops at 10 s of airtime, which every need time derived from a duration under 10
        // s still reaches.
        if (completeTime < 10f)
        {
            completeTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Rotations use LocalAxisAdd, so they add to the current local orientation, and OnComplete
    /// calls StuntOver. An unmatched name starts nothing and leaves isStunting unchanged, yet the
    /// method still stores the score and nitro values and plays the start sound.
    /// </summary>
    void PlayStunt(string tStunt, float tTime, float completeNosAdd, int addscore)
    {
        switch (tStunt)
        {
            case "前滚翻":
                transform.DORotate(new Vector3(360, 0, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                isStunting = true;
                isRelaseGround = true;
                completeTime = 0f;
                // Half the duration must pass on a single flip; doubled flips use 0.75, single
                // spins and rolls 0.7 and doubled spins 0.85.
                needcompleteTime = tTime * 0.5f;
                // Paired with SetUseRotateCamera in StuntOver and CancelStunt.
                InGame.single.SetNoUseRotateCamera();
                break;
            case "后滚翻":
                transform.DORotate(new Vector3(-360, 0, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                isRelaseGround = true;
                completeTime = 0f;
                needcompleteTime = tTime * 0.5f;
                isStunting = true;
                break;
            case "连续前滚翻":
                transform.DORotate(new Vector3(720, 0, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                isStunting = true;
                isRelaseGround = true;
                completeTime = 0f;
                needcompleteTime = tTime * 0.75f;
                InGame.single.SetNoUseRotateCamera();
                break;
            case "连续后滚翻":
                transform.DORotate(new Vector3(-720, 0, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                isStunting = true;
                isRelaseGround = true;
                completeTime = 0f;
                needcompleteTime = tTime * 0.75f;
                InGame.single.SetNoUseRotateCamera();
                break;
            case "右桶滚":
                transform.DORotate(new Vector3(0, 0, 360), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.7f;
                isRelaseGround = true;
                isStunting = true;
                break;
            case "左桶滚":
                transform.DORotate(new Vector3(0, 0, -360), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.7f;
                isRelaseGround = true;
                isStunting = true;
                break;
            case "右回旋":
                transform.DORotate(new Vector3(0, 360, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.7f;
                // Because isRelaseGround stays false, a landing mid-spin is never bad and
                // StuntOverNow always pays out.
                isRelaseGround = false;
                isStunting = true;
                break;
            case "连续左回旋":
                transform.DORotate(new Vector3(0, 720, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.85f;
                isRelaseGround = false;
                isStunting = true;
                break;
            case "连续右回旋":
                transform.DORotate(new Vector3(0, -720, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.85f;
                isRelaseGround = false;
                isStunting = true;
                break;
            case "左回旋":
                transform.DORotate(new Vector3(0, -360, 0), tTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine).OnComplete(StuntOver).SetId("Stunt");
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.7f;
                isRelaseGround = false;
                isStunting = true;
                break;
            case "倒立右回旋":
                // Runs three steps in order: 180 degrees on X in 20% of tTime, a full Y turn in
                // 50%, then 180 on X in 30%, totalling tTime. The id and callback sit on the
                // sequence, so Kill("Stunt") stops the whole chain.
                Sequence rightSeq = DOTween.Sequence();
                rightSeq.Append(transform.DORotate(new Vector3(180, 0, 0), tTime * 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                rightSeq.Append(transform.DORotate(new Vector3(0, 360, 0), tTime * 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                rightSeq.Append(transform.DORotate(new Vector3(180, 0, 0), tTime * 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine));
                rightSeq.SetId("Stunt").OnComplete(StuntOver);
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                // At 80%, a landing counts only once the final X step is under way (0.2 + 0.5 =
                // 0.7).
                needcompleteTime = tTime * 0.8f;
                isRelaseGround = true;
                isStunting = true;
                break;
            case "倒立左回旋":
                Sequence leftSeq = DOTween.Sequence();
                leftSeq.Append(transform.DORotate(new Vector3(-180, 0, 0), tTime * 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                leftSeq.Append(transform.DORotate(new Vector3(0, -360, 0), tTime * 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                leftSeq.Append(transform.DORotate(new Vector3(-180, 0, 0), tTime * 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine));
                leftSeq.SetId("Stunt").OnComplete(StuntOver);
                InGame.single.SetNoUseRotateCamera();
                completeTime = 0f;
                needcompleteTime = tTime * 0.8f;
                isRelaseGround = true;
                isStunting = true;
                break;
        }

        // Kept for StuntOver, which may run later from tween completion or from StuntOverNow.
        scoreAdd = addscore;
        nosAdd = completeNosAdd;
        LANVOZASound.Single().Play2DSound("startStunt", 1f, 1f, 0f, 0f);
    }

    /// <summary>
    /// Kill with complete set to false skips OnComplete, so a cancelled stunt gives no score or
    /// nitro.
    /// </summary>
    public void CancelStunt()
    {
        InGame.single.SetUseRotateCamera();
        isStunting = false;
        DOTween.Kill("Stunt", false);
        clearData = false;
        stuntCount = 0;
        completeTime = 0f;
        pitch = 1f;
    }

    public void ShowStuntEffect()
    {
        stuntOverEffect.Play();
        LANVOZASound.Single().Play2DSound("Stunt", 1f, pitch, 0f, 0f);
    }

    /// <summary>
    /// Ends the stunt at once. For cases with isRelaseGround it rewards only when completeTime has
    /// reached needcompleteTime, so 0.3 s against 0.25 s pays and 0.2 s does not. Y spins always
    /// pay.
    /// </summary>
    public void StuntOverNow()
    {
        DOTween.Kill("Stunt", false);
        isStunting = false;

        // The kill above skips OnComplete, so StuntOver runs at most once on this path.
        if (isRelaseGround)
        {
            if (completeTime >= needcompleteTime)
            {
                StuntOver();
            }
            return;
        }

        StuntOver();
    }

    /// <summary>
    /// Counts the stunt before reporting, so DoFlyStunt receives 1 for the first stunt of a chain,
    /// 2 for the next, and so on.
    /// </summary>
    public void StuntOver()
    {
        stuntCount++;
        InGame.single.SetUseRotateCamera();
        InGame.single.DoFlyStunt(scoreAdd, nosAdd, 1, string.Empty, nowStunt, stuntCount);
        isStunting = false;
        stuntOverEffect.Play();
        InGame.single.ChangeNosValue(nosAdd);

        // The reset happens after the reward, so a stunt still running at landing counts before
        // the chain starts over.
        if (clearData)
        {
            clearData = false;
            stuntCount = 0;
            completeTime = 0f;
            pitch = 1f;
        }
    }
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// The results sequence (about 3.5 s on scaled time): the rewards are kept at once, then the player's
/// values count up while "ScoreLoop" plays, each met target gets its mark and tick, then score and
/// coins, then Over shows the medal.
/// </summary>
public partial class GameOver
{
    readonly bool[] met = new bool[3];
    int step;
    int nowMedal;
    int finalScore;
    int finalCoin;

    /// <summary>
    /// Keeps the rewards before anything shows them, since a results button may leave at once: the
    /// coins, the level's best medal and score, then counts the medals again and unlocks every locked
    /// level whose medal requirement is reached.
    /// </summary>
    public void StartGameOver(float time, float needTime, int star, int needStar, int other, int needOther, int score, int coin, bool isStunt)
    {
        gameObject.SetActive(true);
        if (InGame.single)
            InGame.single.ui.HideGameRun();
        targetTextList[0].text = GetTimeText(needTime);
        targetTextList[1].text = "x" + needStar;
        targetTextList[2].text = "x" + needOther;
        met[0] = time <= needTime;
        met[1] = star >= needStar;
        met[2] = other >= needOther;
        nowMedal = (met[0] ? 1 : 0) + (met[1] ? 1 : 0) + (met[2] ? 1 : 0);
        finalScore = score;
        finalCoin = coin;
        Main main = Main.Sington();
        main.ChangeCoin(finalCoin);
        if (main.level != null)
        {
            if (nowMedal > main.level.nowMedal)
                main.level.nowMedal = nowMedal;
            if (finalScore > main.level.score)
                main.level.score = finalScore;
            main.LoadMedal();
            System.Collections.Generic.List<string> keys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("LevelData", out keys);
            foreach (string key in keys)
            {
                GameDataEditor.GDELevelDataData next;
                GameDataEditor.DictionaryExtensions.TryGetCustom(main.GetGameDate(), key, out next);
                if (next.isUnlock)
                    continue;
                int have = next.needMedal == "金" ? main.medal1st : next.needMedal == "银" ? main.medal2st : main.medal3st;
                if (have >= next.medalCount)
                    next.isUnlock = true;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            list[i].SetActive(false);
            yess[i].gameObject.SetActive(false);
        }
        medal.enabled = false;
        this.score.text = "0";
        this.coin.text = "0";
        if (!isStunt)
        {
            Break();
            this.other.sprite = otherImage;
        }
        saveTime = 0;
        saveStar = 0;
        saveOther = 0;
        nowPitch = 1f;
        step = 0;
        isStart = true;
        LANVOZASound.Single().Play2DSound("ScoreLoop");
        DOTween.To(GetSaveTime, SetSaveTime, time, 0.8f).SetDelay(0.3f);
        DOTween.To(GetSaveStar, SetSaveStar, star, 0.8f).SetDelay(1.1f);
        DOTween.To(GetSaveOther, SetSaveOther, other, 0.8f).SetDelay(1.9f);
        Invoke("NextTarget", 1.1f);
    }

    /// <summary>
    /// Runs once per target as its count ends, then shows score and coins and calls Over.
    /// </summary>
    void NextTarget()
    {
        if (met[step])
        {
            list[step].SetActive(true);
            yess[step].gameObject.SetActive(true);
            yess[step].localScale = Vector3.one * 2;
            yess[step].DOScale(1f, 0.3f);
            Yes();
        }
        step++;
        if (step < 3)
        {
            Invoke("NextTarget", 0.8f);
            return;
        }
        score.text = "" + finalScore;
        coin.text = "" + finalCoin;
        Invoke("Over", 0.5f);
    }

    /// <summary>
    /// Shows the medal: the targets met, 3 = gold.
    /// </summary>
    public void ShowMedal()
    {
        medal.sprite = medalsImage[nowMedal];
        medal.enabled = true;
        medal.transform.localScale = Vector3.one * 2;
        medal.transform.DOScale(1f, 0.3f);
    }
}

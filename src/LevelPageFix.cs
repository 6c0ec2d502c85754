/*
 * Builds a paged level list by cloning one hidden card for each LevelData key, then shows the
 * first page after a two-second wait. Left and Right change nowpage and call ShowPage. DealUI
 * toggles the arrows, updates the label and sets a delay that blocks presses until Update counts
 * it down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameDataEditor;

public partial class LevelPageFix : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public RectTransform page;
    public int maxPage;
    public int nowpage=0;

    public GameObject levelBarCopy;
    public List<RectTransform> levelList;
    public Text pagetext;
    private bool isMove=false;
    private float delay = 0f;

    public GameObject loadingTxt;


	// Use this for initialization
	void Start () {
        LoadLevel();
    }

    public void LoadLevel()
    {
        // Changing by zero coins saves the balance as it is.
        Main.Sington().ChangeCoin(0);

       
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema("LevelData", out keys);

        // Four cards a page; a last page may hold fewer.
        int pageCount = Mathf.CeilToInt(keys.Count / 4f);
        // maxPage is zero-based: 9 keys give 3 pages and maxPage 2, and no keys give maxPage -1.
        maxPage = pageCount - 1;

        for (int i = 0; i < keys.Count; i++)
        {
            GDELevelDataData data;
            
            Main.Sington().GetGameDate().TryGetCustom(keys[i], out data);
            GameObject levelBar = (GameObject)GameObject.Instantiate(levelBarCopy);
            levelBar.transform.SetParent(page);
            levelBar.transform.localScale = Vector3.one;
            levelBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 0);
            // Cards are numbered from 1 in key order, and each card object is named after its key.
            levelBar.GetComponent<LevelBar>().LoadData(data, i+1);
            levelBar.name = keys[i];
            levelList.Add(levelBar.GetComponent<RectTransform>());
            levelBar.SetActive(false);

        }
        // The template is hidden after cloning so it does not show among the cards.
        levelBarCopy.SetActive(false);
        StartCoroutine(waitThenSetPage());
    }
    public void Back()
    {
        ChangeScene.StartChange("Cover", 2f);
    }
    IEnumerator waitThenSetPage()
    {
        yield return new WaitForSeconds(2f);
        SetPage();
        loadingTxt.SetActive(false);
    }

    public void SetPage()
    {
        for (int i = 0; i < levelList.Count; i++)
            levelList[i].gameObject.SetActive(false);

        // The four visible cards sit 300 units apart, centred on zero; a last page may hold fewer.
        for (int i = nowpage * 4; i < nowpage * 4 + 4 && i < levelList.Count; i++)
        {
            levelList[i].gameObject.SetActive(true);
            // For example, index 5 is slot 1 on page 1 and lands at -150.
            levelList[i].anchoredPosition = new Vector3(-450 + i % 4 * 300, 0);
        }

        DealUI();
    }

    public void MoveComplete(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isMove = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isMove = false;
    }

    public void Right()
    {
        // Presses are ignored while delay is still positive.
        if (delay > 0f)
            return;
        nowpage++;
        ShowPage(true);
        DealUI();
    }
    public void Left()
    {
        if (delay > 0f)
            return;
        nowpage--;

        ShowPage(false);
        DealUI();
    }

    /// <summary>
    /// Arrow state depends only on nowpage: the last page hides Right and the first page hides
    /// Left. The page before last and page 1 show these arrows again and start a one-second delay.
    /// </summary>
    void  DealUI()
    {
        if (nowpage == maxPage)
        {
            UITween.HideTween("Right");
        }
        if (nowpage == (maxPage - 1))
        {
            UITween.ShowTween("Right");
            delay = 1f;
        }

        if (nowpage == 0)
        {
            UITween.HideTween("Left");
        }
        if (nowpage == 1)
        {
            delay = 1f;
            UITween.ShowTween("Left");
        }
        // The label is 1-based, so nowpage 1 with maxPage 2 shows 2/3.
        pagetext.text = LanguageCtrl.Sington().GetText("t_PAGE") + ":" + (nowpage + 1) + "/" + (maxPage + 1);
    }
    void Update()
    {
        if (delay > 0f)
            delay -= Time.deltaTime;
    }
}

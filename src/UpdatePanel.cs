/*
 * Runs a tabbed panel in which tags and panels are parallel arrays. The chosen tab is widened and
 * moved under fPage while the rest shrink under bPage, and only its panel stays active. Parents
 * are told of the new tab by message. Locked mode pins the first tab and blocks SetPage until
 * SetUnLock is called.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using DG.Tweening;

public class UpdatePanel : MonoBehaviour {
    public Image[] tags;
    public GameObject[] panels;
    public RectTransform bPage;
    public RectTransform fPage;

    public CarPartItemsCtrl tyre;
    public CarPartItemsCtrl nos;
    public CarPartItemsCtrl engine;

    public CarPartItemsCtrl carpaint;
    public GameObject sideBar;
    public int nowTag;
    public bool islock;
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// While locked, the other tabs shrink to zero width, so only the first tab, 123 wide, is
    /// visible.
    /// </summary>
    public void SetLock()
    {
        islock = true;
        nowTag = 0;
        // panels must have at least as many entries as tags, since both use the same index.
        for (int i = 0; i < tags.Length; i++)
        {
            if (i == nowTag)
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(123, 103), 0.5f).SetEase(Ease.OutBack);
                

                tags[i].rectTransform.SetParent(fPage);
                panels[i].SetActive(true);
            }
            else
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(0, 103), 0.5f).SetEase(Ease.OutBack);
                
                tags[i].rectTransform.SetParent(bPage);
                panels[i].SetActive(false);
            }
        }
       
        // The side bar is hidden on the first tab and shown on any other.
        if (nowTag == 0)
        {
            sideBar.SetActive(false);
        }
        else
        {
            sideBar.SetActive(true);
        }
        // The message goes to the components of this object and of its parents, carrying the new
        // tab index.
        SendMessageUpwards("OnChangePageAtGarage", nowTag);
    }
    /// <summary>
    /// Unlocked sizes are 163 for the chosen tab and 86 for the others, the same as in SetPage.
    /// </summary>
    public void SetUnLock()
    {
        islock = false;
        nowTag = 0;
        for (int i = 0; i < tags.Length; i++)
        {
            if (i == nowTag)
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(163, 103), 0.5f).SetEase(Ease.OutBack);
                

                tags[i].rectTransform.SetParent(fPage);
                panels[i].SetActive(true);
            }
            else
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(86, 103), 0.5f).SetEase(Ease.OutBack);
                tags[i].rectTransform.SetParent(bPage);
                panels[i].SetActive(false);
            }
        }
        if (nowTag == 0)
        {
            sideBar.SetActive(false);
        }
        else
        {
            sideBar.SetActive(true);
        }
        SendMessageUpwards("OnChangePageAtGarage", nowTag);
    }
    public void SetPage(int tag)
    {
        // Tab clicks do nothing while locked.
        if (islock)
            return;
        nowTag = tag;
        for (int i = 0; i < tags.Length; i++)
        {
            if (i == nowTag)
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(163, 103), 0.5f).SetEase(Ease.OutBack);
                
                tags[i].rectTransform.SetParent(fPage);
                panels[i].SetActive(true);
            }
            else
            {
                tags[i].rectTransform.DOSizeDelta(new Vector2(86, 103), 0.5f).SetEase(Ease.OutBack);
                tags[i].rectTransform.SetParent(bPage);
                panels[i].SetActive(false);
            }
        }
        if (nowTag == 0)
        {
            sideBar.SetActive(false);
        }
        else
        {
            sideBar.SetActive(true);
        }
        SendMessageUpwards("OnChangePageAtGarage", nowTag);
    }
}

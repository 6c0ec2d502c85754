/*
 * Builds and manages one scrolling page of part items of a single type and keeps track of which
 * item is selected and which is equipped. ReadItem rebuilds the page from every CarParts record
 * whose Typekey matches the given key. SetEquip and SetChoose then mark entries by record Key.
 * Click messages from items come in here, update the highlight and equipped marks, and are passed
 * up to the garage as OnBuyToGarage, GarageEquipItem or OnChooseToGarage.
 */
using UnityEngine;
using System.Collections.Generic; // 引入泛型库
using GameDataEditor;

public class CarPartItemsCtrl : MonoBehaviour {
    public GameObject itemCopy;
    public RectTransform page;
   public List<CarPartItem> itemList;
   public string key="tyre";

   public CarPartItem nowChooseItem;
   public CarPartItem nowEquipedItem;
    // Use this for initialization
	void Start () {
        
	}
    /// <summary>
    /// Matches on record Key. When no entry matches, nothing changes and the previous equipped mark
    /// stays.
    /// </summary>
    public void SetEquip(GDECarPartsData data)
    {

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].data.Key == data.Key) 
            {
                FeashEquip(itemList[i]);
            }
        }
    }
    public void SetChoose(GDECarPartsData data)
    {

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].data.Key == data.Key) 
            {
                FreashChoose(itemList[i]);
            }
        }
    }
	/// <summary>
	/// Destroys every existing entry before it rebuilds the list, so calling this again with
	/// another key replaces the page rather than adding to it.
	/// </summary>
	public void ReadItem (string value) 
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i].gameObject);
        
        }
        itemList.Clear();
        key=value;
        Main.Sington();
        //读取type 数据
        List<string> keys;
        // Every CarParts key is scanned and only records whose Typekey equals the stored key
        // become entries.
        GDEDataManager.GetAllDataKeysBySchema("CarParts", out keys);
        // Goes up by 0.5 for each added item, so its integer part is the row and a fractional part
        // means the second column.
        float interval = 0;//记录y差距
        for (int i = 0; i < keys.Count; i++)
        {
            string partKey = keys[i];
            

            GDECarPartsData readData;
            Main.Sington().GetGameDate().TryGetCustom( partKey, out readData);
            if (readData.Typekey == key)
            {


            GameObject itemObj = (GameObject)GameObject.Instantiate(itemCopy);
            itemObj.transform.SetParent(page);
            itemObj.transform.localScale = Vector3.one;
            //设置位置
            int nowY = (int)interval;
            // For example, the first item at interval 0 goes to (73,-73), the second at 0.5 goes
            // to (216,-73) and the third at 1.0 goes to (73,-232), with rows 159 apart.
            if(nowY==interval)
            {
               itemObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(73, (-73) - nowY * 159);
            }
            else
            {
                itemObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(216, (-73) - nowY * 159);
            }
            
            //设置值
           
           itemObj.GetComponent<CarPartItem>().LoadData(readData);
           itemList.Add(itemObj.GetComponent<CarPartItem>());

           interval = interval + 0.5f;

        }
        }
        // The content height is 163 per row of two. Five items give CeilToInt(2.5)=3 rows, so the
        // height is 489.
        page.sizeDelta = new Vector2(290, 163*Mathf.CeilToInt(itemList.Count / 2f));

        // Resets the scroll content to the top after a short delay, once the new layout is in
        // place.
        Invoke("PositionFix", 0.1f);
    }
	void PositionFix()
	{
		page.anchoredPosition=new Vector2(0,0); 
	}
    void OnBuy( CarPartItem item)
    {
        SendMessageUpwards("OnBuyToGarage", item);
    }

    /// <summary>
    /// Marks the item as equipped and selected locally before the garage changes the car's data.
    /// </summary>
    void Equip(CarPartItem item)
    {
        FeashEquip(item);
        FreashChoose(item);
        SendMessageUpwards("GarageEquipItem", item);

    }
    void OnChoose(CarPartItem item)
    {
        FreashChoose(item);
        SendMessageUpwards("OnChooseToGarage", item.data);
    }
    /// <summary>
    /// Clears the equipped mark on every entry and then sets it on the given one. SetIsEquiped
    /// ignores locked entries.
    /// </summary>
    void FeashEquip(CarPartItem item)
    {
        nowEquipedItem = item;
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetIsEquiped(false);
        }
        item.SetIsEquiped(true);
      
    }
    /// <summary>
    /// Turns every outline off and then turns on only the new choice. The null check lets the
    /// selection be cleared without an error.
    /// </summary>
    void FreashChoose(CarPartItem item)
    {
        nowChooseItem = item;
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetChoose(false);
        }
        if (nowChooseItem!=null)
        {
            nowChooseItem.SetChoose(true);
        }
    }

	
}

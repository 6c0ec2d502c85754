/*
 * Shows one buyable or equippable car part in a shop list and sends its clicks up the hierarchy by
 * message name. LoadData must run first: it stores the part record that SetIsEquiped reads and
 * sets the buy, equip and equipped widgets from its unlock flag. The parent list,
 * CarPartItemsCtrl, handles the OnBuy, OnChoose and Equip messages and passes this item along.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarPartItem : MonoBehaviour {

   public GameObject  outLine;
    public Image icon;
    public GameObject buyButton;
    public GameObject equipButton;
    public GameObject equiped;
    public Text cost;

    public bool isEquiped;

    public GameDataEditor.GDECarPartsData data;

	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Loads the icon sprite from Resources by the record's path and shows the price. For an
    /// unlocked part it leaves the equipped marker alone, so SetIsEquiped decides that marker
    /// afterwards.
    /// </summary>
    public   void LoadData(GameDataEditor.GDECarPartsData readData)
    {
         data = readData;
        icon.sprite = Resources.Load<Sprite>(data.iconPath);
         cost.text = "" +data.price;

        icon.SetNativeSize();
        if (data.isunlock)
        {
            buyButton.SetActive(false);
            equipButton.SetActive(true);
          
        }
        else
        {
            buyButton.SetActive(true);
            equipButton.SetActive(false);
            equiped.SetActive(false);
        }
    }
    /// <summary>
    /// Does nothing for a locked part, so a locked item keeps its buy button even when the whole
    /// list is cleared to unequipped.
    /// </summary>
    public void SetIsEquiped(bool isok)
    {
       
        if (data.isunlock)
        {
            isEquiped = isok;


            if (isEquiped == true)
            {
                equipButton.SetActive(false);
                equiped.SetActive(true);
            }
            else
            {
                equipButton.SetActive(true);
                equiped.SetActive(false);
            }
        }
    }
    public void SetChoose(bool isChoose)
    {
        if (isChoose == true)
        {
            outLine.SetActive(true);
        }
        else
        {
            outLine.SetActive(false);
        }
    }
    /// <summary>
    /// Each handler sends this component upwards, so the receiving list knows which entry was
    /// clicked.
    /// </summary>
    public void OnItemBuy()
    {
       
        SendMessageUpwards("OnBuy",  this);
    }
    public void OnItemChoose()
    {
        
        SendMessageUpwards("OnChoose", this);
    }
    public void OnItemEquip( )
    {
     
      
        SendMessageUpwards("Equip", this);
    }
}

/*
 * Runs the car garage. Start loads every CarData record, opens the page of the car stored in
 * Main.nowCar, and fills the tyre, nos and engine part lists. LoadCar builds a display copy of the
 * current car, shows its lock state and price, and records it as the current car. LoadData and
 * FreashUI mark the equipped parts and show the clamped stats. Part clicks come in as messages
 * from CarPartItemsCtrl. Purchases go through InfoWindowsCtrl confirmation windows, which are
 * given the name of the handler to run next here, and coins are changed through Main.
 */
using UnityEngine;

using System.Collections.Generic; // 引入泛型库
using GameDataEditor;
using UnityEngine.UI;


public class Garage : MonoBehaviour {
    /// <summary>
    /// nowPage indexes carDatas and runs from 0 to maxPage. Left and Right change it without a
    /// range check, and LoadCar hides the matching arrow at each end.
    /// </summary>
    public int maxPage;
    public int nowPage;
    public UpdatePanel updatePanel;
    public List<GDECarDataData> carDatas;
    public GameObject nowCar;
    public Transform carMakerPoint;
    public Text  pageText;
    public Text carName;

    public Text medal1st;
    public Text medal2st;
    public Text medal3st;

    public Text levelName;
    public AttributeBar speed;
    public AttributeBar stable;
    public AttributeBar nos;

    /// <summary>
    /// Remembers the part whose purchase is waiting for confirmation, so OnBuyNewItem knows what to
    /// unlock.
    /// </summary>
    public CarPartItem nowBuyItem;

    public Text carneedcoins;
    public GameObject start;

    // Use this for initialization
	void Start () {
        Main.Sington().ChangeCoin(0);
        //读取车的数据
        nowPage = 0;
        carDatas = new List<GDECarDataData>();
        //读取车list数据
        List<string> keys;
        // The order of the keys decides the page order. The page whose key equals Main.nowCar
        // becomes the starting page, and if none matches the start is page 0.
        GDEDataManager.GetAllDataKeysBySchema("CarData", out keys);

        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];

            GDECarDataData readData;
            Main.Sington().GetGameDate().TryGetCustom( key, out readData);
           
            carDatas.Add(readData);
            //找到当前的车
            if (keys[i] == Main.Sington().nowCar)
            {
                nowPage = i;
            }

        }
        // One page per car, so an empty key list gives maxPage -1.
        maxPage = keys.Count - 1;
        LoadCar();
        //打开背景音乐
        if (LANVOZASound.Single().isMusicOn == true
            && AudioController.IsPlaying("Bg") == false)
        {
            LANVOZASound.Single().PlayMusic("Bg");
        }
        Main.Sington().LoadMedal();
        medal1st.text ="x"+Main.Sington().medal1st;
        medal2st.text = "x" + Main.Sington().medal2st;
        medal3st.text = "x" + Main.Sington().medal3st;
        
        levelName.text = LanguageCtrl.Sington().GetText("t_LevelName").Replace("*",Main.Sington().nowLevel.ToString());
    
        //显示部件
        updatePanel.tyre.ReadItem("tyre");
        // The part lists are built before LoadData so that SetEquip and SetChoose have entries to
        // match.
        updatePanel.nos.ReadItem("nos");
        updatePanel.engine.ReadItem("engine");
        updatePanel.SetPage(0);
        LoadData();
	}
    /// <summary>
    /// Marks the current car's equipped engine, nos, tyre and paint in their lists, then selects
    /// the same parts.
    /// </summary>
    public void LoadData()
    {
        updatePanel.engine.SetEquip(carDatas[nowPage].nowEngine);
        updatePanel.nos.SetEquip(carDatas[nowPage].nowNosParts);
        updatePanel.tyre.SetEquip(carDatas[nowPage].nowTyre);
        // The paint list is rebuilt for each car, using the car's Key as the part type, so only
        // that car's paints are listed.
        updatePanel.carpaint.ReadItem(carDatas[nowPage].Key);
        updatePanel.carpaint.SetEquip(carDatas[nowPage].nowColor);

        updatePanel.engine.SetChoose(carDatas[nowPage].nowEngine);
        updatePanel.nos.SetChoose(carDatas[nowPage].nowNosParts);
        updatePanel.tyre.SetChoose(carDatas[nowPage].nowTyre);
        updatePanel.carpaint.SetChoose(carDatas[nowPage].nowColor);
    
    
    }
    public void Back()
    {
        ChangeScene.StartChange("LevelSelect", 2);
    }
    public void Right()
    {
        nowPage++;
        LoadCar();
    }
    public void Left()
    {
        nowPage--;
        LoadCar();
    }
    /// <summary>
    /// Loads the tyre texture and the paint texture from the paths of the equipped records and puts
    /// them on the shared wheel and body materials of the CarInput component.
    /// </summary>
    void SetCarSkin()
    {
        //loadskin
        Texture skin = (Texture)Resources.Load(carDatas[nowPage].nowTyre.tyrePath);
        nowCar.GetComponent<CarInput>().wheelMaterial.SetTexture("_MainTex", skin);

        skin = (Texture)Resources.Load(carDatas[nowPage].nowColor.texturePath);
        nowCar.GetComponent<CarInput>().bodyMaterial.SetTexture("_MainTex", skin);
    }
    /// <summary>
    /// The page label counts from 1, so page 0 of 5 cars reads "1/5".
    /// </summary>
    void LoadCar()
    {
        


        pageText.text = (nowPage + 1) + "/" + (maxPage + 1);
        if (nowPage == 0)
        {
            UITween.HideTween("Left");
        }
        else
        {
            UITween.ShowTween("Left");
        }
        if (nowPage == maxPage)
        {
            UITween.HideTween("Right");
        }
        else
        {
            UITween.ShowTween("Right");
        }

        // Only one display car exists at a time. The previous one is destroyed before the new
        // prefab is created at the marker.
        if (nowCar != null)
        {
            GameObject.Destroy(nowCar);
        }
        // The prefab is loaded by the path "Car/" plus the record Key.
        nowCar = (GameObject)GameObject.Instantiate(Resources.Load("Car/" + carDatas[nowPage].Key), carMakerPoint.position, carMakerPoint.rotation);

		// The input and stunt scripts are turned off so that the display car stays in place.
		nowCar.GetComponent<CarInput>().enabled = false;
		nowCar.GetComponent<StuntCtrl>().enabled = false;
		// Only X and Z movement is frozen, so the rigidbody can still fall and rotate on the
		// marker.
		nowCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
     
      
        // A locked car is tinted black and shows its price and the buy button, with start hidden.
        // An unlocked car is tinted white and start is shown.
        if (carDatas[nowPage].isunlock == false)
        {
            updatePanel.SetLock();
        nowCar.GetComponent<CarInput>().wheelMaterial.SetColor("_Color", Color.black);
        nowCar.GetComponent<CarInput>().bodyMaterial.SetColor("_Color", Color.black);
            carneedcoins.text =carDatas[nowPage].price + "";

            UITween.ShowTween("BuyButton");
            start.SetActive(false);
        }
        else
        {
            updatePanel.SetUnLock();
            nowCar.GetComponent<CarInput>().wheelMaterial.SetColor("_Color", Color.white);
            nowCar.GetComponent<CarInput>().bodyMaterial.SetColor("_Color", Color.white);
            UITween.SetTweenHide("BuyButton");
            start.SetActive(true);
        }
        // Even a locked car becomes Main.nowCar. This is the key Start looks for on the next
        // visit.
        Main.Sington().nowCar = carDatas[nowPage].Key;
        LoadData();
        FreashUI();
        SetCarSkin();
    }
    /// <summary>
    /// Compares the current stats with the stats the car would have if the clicked part replaced
    /// the equipped part of the same Typekey.
    /// </summary>
    void  OnChooseToGarage(GDECarPartsData data)
    {
        // Each stat is the car's base value plus the equipped engine, nos and tyre, cut to 20..100
        // after truncation to int. For example 50+10+5+5 gives 70, and a total of 130 shows as
        // 100.
        int speed1 = Mathf.Clamp((int)(carDatas[nowPage].speed + carDatas[nowPage].nowEngine.speed + carDatas[nowPage].nowNosParts.speed + carDatas[nowPage].nowTyre.speed), 20, 100);
        int stable1 = Mathf.Clamp((int)(carDatas[nowPage].stabilize + carDatas[nowPage].nowEngine.stabilize + carDatas[nowPage].nowNosParts.stabilize + carDatas[nowPage].nowTyre.stabilize), 20, 100);
        int nos1 = Mathf.Clamp((int)(carDatas[nowPage].nos + carDatas[nowPage].nowEngine.nos + carDatas[nowPage].nowNosParts.nos + carDatas[nowPage].nowTyre.nos), 20, 100);
        Debug.Log(data.stabilize);
        // For example, if the equipped engine gives speed 10 and the chosen one gives 30, the
        // speed bar goes from 70 to 90 with the numbers above.
        if (data.Typekey == "engine")
        {
            int speed2 = Mathf.Clamp((int)(carDatas[nowPage].speed + data.speed + carDatas[nowPage].nowNosParts.speed + carDatas[nowPage].nowTyre.speed), 20, 100);
            int stable2 = Mathf.Clamp((int)(carDatas[nowPage].stabilize + data.stabilize + carDatas[nowPage].nowNosParts.stabilize + carDatas[nowPage].nowTyre.stabilize), 20, 100);
            int nos2 = Mathf.Clamp((int)(carDatas[nowPage].nos + data.nos + carDatas[nowPage].nowNosParts.nos + carDatas[nowPage].nowTyre.nos), 20, 100);
            speed.SetValue(speed1, speed2, 1);
            stable.SetValue(stable1, stable2,1);
            nos.SetValue(nos1, nos2, 1);
        }
        if (data.Typekey == "nos")
        {
			
            int speed2 = Mathf.Clamp((int)(carDatas[nowPage].speed + carDatas[nowPage].nowEngine.speed + data.speed + carDatas[nowPage].nowTyre.speed), 20, 100);
            int stable2 = Mathf.Clamp((int)(carDatas[nowPage].stabilize + carDatas[nowPage].nowEngine.stabilize + data.stabilize + carDatas[nowPage].nowTyre.stabilize), 20, 100);
            int nos2 = Mathf.Clamp((int)(carDatas[nowPage].nos + carDatas[nowPage].nowEngine.nos + data.nos + carDatas[nowPage].nowTyre.nos), 20, 100);
            speed.SetValue(speed1, speed2, 1);
            stable.SetValue(stable1, stable2,1);
            nos.SetValue(nos1, nos2, 1);
        }

        if (data.Typekey == "tyre")
        {
			
            int speed2 = Mathf.Clamp((int)(carDatas[nowPage].speed + carDatas[nowPage].nowEngine.speed + carDatas[nowPage].nowNosParts.speed + data.speed), 20, 100);
            int stable2 = Mathf.Clamp((int)(carDatas[nowPage].stabilize + carDatas[nowPage].nowEngine.stabilize + carDatas[nowPage].nowNosParts.stabilize + data.stabilize), 20, 100);
            int nos2 = Mathf.Clamp((int)(carDatas[nowPage].nos + carDatas[nowPage].nowEngine.nos + carDatas[nowPage].nowNosParts.nos + data.nos), 20, 100);
            speed.SetValue(speed1, speed2, 1);
            stable.SetValue(stable1, stable2, 1);
            nos.SetValue(nos1, nos2, 1);
            // A tyre is also previewed on the model at once by swapping the wheel texture.
            Texture skin = (Texture)Resources.Load(data.tyrePath);

            nowCar.GetComponent<CarInput>().wheelMaterial.SetTexture("_MainTex", skin);
        }
        // Paint is matched on the type field, not Typekey, and only changes the body texture.
        if (data.type == "喷漆")
        {
            Texture skin = (Texture)Resources.Load(data.texturePath);
            nowCar.GetComponent<CarInput>().bodyMaterial.SetTexture("_MainTex", skin);
        }
    }
    /// <summary>
    /// Checks the conditions in order: the gold, silver and bronze medal counts against needMedal,
    /// then coins. Only the first failing check shows its message.
    /// </summary>
    void OnBuyToGarage(CarPartItem item)
    {
        nowBuyItem = item;
        //检查是否解开
        if (nowBuyItem.data.needMedalType == "金"
            && Main.Sington().medal1st < nowBuyItem.data.needMedal)
        {

            // "*" in the localized text is replaced with the number of medals needed.
            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t23").Replace("*", nowBuyItem.data.needMedal.ToString()),
                "", true, "");
        }
        else if (nowBuyItem.data.needMedalType == "银"
            && Main.Sington().medal2st < nowBuyItem.data.needMedal)
        {


            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t24").Replace("*", nowBuyItem.data.needMedal.ToString()),
                "", true, "");
        }
        else if (nowBuyItem.data.needMedalType == "铜"
            && Main.Sington().medal3st < nowBuyItem.data.needMedal)
        {


            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t25").Replace("*", nowBuyItem.data.needMedal.ToString()),
                "", true, "");
        }

        else if (Main.Sington().coins < nowBuyItem.data.price)
        {
            // The window for too few coins is given OnShop, which opens the shop scene.
            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t26"),
                "OnShop", false, "");
        }
        else
        {
            // Only here is OnBuyNewItem given, so the purchase runs only after the player
            // confirms.
            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t27").Replace("*", nowBuyItem.data.price.ToString()),
                "OnBuyNewItem", false, "");
        }

    }

    /// <summary>
    /// 当选择购买车辆
    /// </summary>
	public void OnBuyCar()
	{
		 // Uses the same checks as a part purchase, applied to the current car record and its own
		 // message keys.
		 if (carDatas[nowPage].needMedalType == "金"
            && Main.Sington().medal1st < carDatas[nowPage].needMedal)
        {

            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t28").Replace("*", carDatas[nowPage].needMedal.ToString()),
                "", true, "");
        }
        else if (carDatas[nowPage].needMedalType == "银"
            && Main.Sington().medal2st < carDatas[nowPage].needMedal)
        {


            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t29").Replace("*", carDatas[nowPage].needMedal.ToString()),
                "", true, "");
        }
        else if (carDatas[nowPage].needMedalType == "铜"
            && Main.Sington().medal3st < carDatas[nowPage].needMedal)
        {


            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t30").Replace("*", carDatas[nowPage].needMedal.ToString()),
                "", true, "");
        }
        else if (Main.Sington().coins < carDatas[nowPage].price)
        {
            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t26"),
                "OnShop", false, "");
        }
        else
        {
            InfoWindowsCtrl.AddInfo(this.gameObject, LanguageCtrl.Sington().GetText("t31").Replace("*", carDatas[nowPage].price.ToString()),
                "OnBuyNewCar", false, "");
        }
    }
    /// <summary>
    /// Unlocks the car, takes its price from the coins, and rebuilds the page so the car shows
    /// unlocked.
    /// </summary>
    void OnBuyNewCar()
    {
        LANVOZASound.Single().Play2DSound("Buy", 1, 1, 0, 0);
        carDatas[nowPage].isunlock = true;
        Main.Sington().ChangeCoin(-carDatas[nowPage].price);
        LoadCar();
    }
    public void OnShop()
    {
        ChangeScene.StartChange("Shop", 2);
    }
    /// <summary>
    /// LoadData is called again with the same record so the item switches from the buy button to
    /// the equip button before it is equipped.
    /// </summary>
    void OnBuyNewItem()
    {
        LANVOZASound.Single().Play2DSound("Buy", 1, 1, 0, 0);
        nowBuyItem.data.isunlock = true;
        nowBuyItem.LoadData(nowBuyItem.data);
        // Equips the new part at once. Coins are taken off after that.
        GarageEquipItem(nowBuyItem);
        Main.Sington().ChangeCoin(-nowBuyItem.data.price);
    }
    /// <summary>
    /// Puts the part into the car's slot chosen by its type string and plays the equip sound. Types
    /// that match no slot change nothing.
    /// </summary>
    void GarageEquipItem(CarPartItem item)
    {
        if (item.data.type == "发动机")
        {
            carDatas[nowPage].nowEngine = item.data;
            LANVOZASound.Single().Play2DSound("equip", 1, 1, 0, 0);
        }
        if (item.data.type == "加力装置")
        {
            carDatas[nowPage].nowNosParts = item.data;
            LANVOZASound.Single().Play2DSound("equip", 1, 1, 0, 0);
        }
        if (item.data.type == "轮胎")
        {
            carDatas[nowPage].nowTyre = item.data;
            LANVOZASound.Single().Play2DSound("equip", 1, 1, 0, 0);
        }
        if (item.data.type == "喷漆")
        {
            LANVOZASound.Single().Play2DSound("equip", 1, 1, 0, 0);
            carDatas[nowPage].nowColor = item.data;
        }
        LoadData();
        // The slot has already been replaced, so the current and preview stats are equal. For
        // paint this also applies the body texture.
        OnChooseToGarage(item.data);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
	public void StartGame()
	{
		ChangeScene.StartChange("Mode", 2);
	}

    /// <summary>
    /// Refreshes the car's textures, the marked parts and the stat bars for the current car.
    /// </summary>
    void OnChangePageAtGarage(int nowtag)
    {

        SetCarSkin();
        LoadData();
        FreashUI();
    }
    //刷新UI
    void FreashUI()
    {
		// Computes the same clamped totals as OnChooseToGarage, with no part being previewed.
		int speed1 = Mathf.Clamp((int)(carDatas[nowPage].speed + carDatas[nowPage].nowEngine.speed + carDatas[nowPage].nowNosParts.speed + carDatas[nowPage].nowTyre.speed), 20, 100);
		int stable1 = Mathf.Clamp((int)(carDatas[nowPage].stabilize + carDatas[nowPage].nowEngine.stabilize + carDatas[nowPage].nowNosParts.stabilize + carDatas[nowPage].nowTyre.stabilize), 20, 100);
        int nos1 = Mathf.Clamp((int)(carDatas[nowPage].nos + carDatas[nowPage].nowEngine.nos + carDatas[nowPage].nowNosParts.nos + carDatas[nowPage].nowTyre.nos), 20, 100);

        // Passes 0 as the second and third values, unlike the preview calls, which pass a second
        // stat and 1.
        speed.SetValue(speed1, 0f, 0);
        stable.SetValue(stable1, 0f, 0);
        nos.SetValue(nos1, 0f, 0);
        carName.text = carDatas[nowPage].name;
        // The name comes from cnname only when the language is "Cn". Otherwise it comes from name.
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            carName.text = carDatas[nowPage].cnname;
        }
    }
	// Update is called once per frame
	void Update () 
    {
		
	}
}

/*
 * Sells four coin packs through Unibiller. A Buy method marks the purchase as started here and
 * then starts it. The completion event maps the product id to a pack and adds that pack's coins
 * through Main. Prices and coin counts come from inspector fields and are written to the labels at
 * start.
 */
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public string purchageid1 = "vgdpack1";
    public string purchageid2 = "vgdpack2";
    public string purchageid3 = "vgdpack3";
    public string purchageid4 = "vgdpack4";

    public float money1 = 0.99f;
    public float money2 = 1.99f;
    public float money3 = 2.99f;
    public float money4 = 3.99f;

    public int coin1 = 2000;
    public int coin2 = 4000;
    public int coin3 = 8000;
    public int coin4 = 10000;

    public Text text1;
    public Text text2;
    public Text text3;
    public Text text4;

    public Text cointext1;
    public Text cointext2;
    public Text cointext3;
    public Text cointext4;



    // Use this for initialization
    void Start()
    {
        text1.text = "$"+money1;
        text2.text = "$"+money2;
        text3.text = "$"+money3;
        text4.text = "$"+money4;


        cointext1.text =string.Empty + coin1;
        cointext2.text =  string.Empty+coin2;
        cointext3.text = string.Empty+coin3;
        cointext4.text =  string.Empty+coin4;


        // priceTable holds coin amounts, not prices, indexed the same way IndexOfPurchase returns.
        priceTable = new int[4];
        priceTable[0] = coin1;
        priceTable[1] = coin2;
        priceTable[2] = coin3;
        priceTable[3] = coin4;


        if (LANVOZASound.Single().isMusicOn && !AudioController.IsPlaying("Bg"))
            LANVOZASound.Single().PlayMusic("Bg");
    }

    public int currentSelected;
    int[] priceTable;

    /// <summary>
    /// Handlers are attached while the shop is enabled and removed on disable, so a disabled shop
    /// reacts to no billing events.
    /// </summary>
    void OnEnable()
    {

        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
    }

    void OnDisable()
    {
        Unibiller.onBillerReady -= onBillerReady;
        Unibiller.onTransactionsRestored -= onTransactionsRestored;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
        Unibiller.onPurchaseDeferred -= onDeferred;
    }

    private void onDeferred(PurchasableItem obj)
    {

    }

    private void onPurchased(PurchaseEvent obj)
    {
        // Only a purchase begun by a Buy method here grants coins. The flag is cleared once it
        // does, so a repeated event for the same purchase is ignored.
        if (!BuyFromThisScript) return;
        if (obj == null || obj.PurchasedItem == null) return;

        // An id that matches none of the four packs is dropped and leaves the flag set.
        int index = IndexOfPurchase(obj.PurchasedItem.Id);
        if (index < 0) return;

        BuyFromThisScript = false;
        Debug.Log("Coins get");
        // For example, a completed vgdpack2 adds coin2, which is 4000 by default.
        Main.Sington().ChangeCoin(priceTable[index]);
        LANVOZASound.Single().Play2DSound("Buy", 1f, 1f, 0.0f, 0.0f);
    }

    private int IndexOfPurchase(string id)
    {
        if (id == purchageid1) return 0;
        if (id == purchageid2) return 1;
        if (id == purchageid3) return 2;
        if (id == purchageid4) return 3;
        return -1;
    }

    /// <summary>
    /// A failure clears the flag, so a later completion grants nothing until the next Buy.
    /// </summary>
    private void onFailed(PurchaseFailedEvent obj)
    {
        BuyFromThisScript = false;
    }

    private void onTransactionsRestored(bool success)
    {
    }

    private void onBillerReady(UnibillState state)
    {
    }

    bool BuyFromThisScript = false;

    public void Back()
    {
        // Returns to whichever scene ChangeScene recorded as the last one.
        ChangeScene.StartChange(ChangeScene.lastSceneName, 2f);
    }

    /// <summary>
    /// currentSelected is set here, but the coin amount comes from the returned product id.
    /// </summary>
    public void Buy1()
    {
        currentSelected = 0;
        BuyFromThisScript = true;
        Unibiller.initiatePurchase(purchageid1, string.Empty);
    }

    public void Buy2()
    {
        currentSelected = 1;
        BuyFromThisScript = true;
        Unibiller.initiatePurchase(purchageid2, string.Empty);
    }

    public void Buy3()
    {
        currentSelected = 2;
        BuyFromThisScript = true;
        Unibiller.initiatePurchase(purchageid3, string.Empty);
    }

    public void Buy4()
    {
        currentSelected = 3;
        BuyFromThisScript = true;
        Unibiller.initiatePurchase(purchageid4, string.Empty);
    }

}

/*
 * Shows one dialog at a time, built from the Dialog resource and placed under the FWindow object.
 * Its buttons send the stored method names as messages to a target object and then destroy the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowsCtrl : MonoBehaviour {
    /// <summary>
    /// The dialog currently shown; AddInfo destroys it before making a new one.
    /// </summary>
    private static InfoWindowsCtrl sington;
    public Text info;
    public Transform body;
    public GameObject messTarget;
    public string messFunction;
    public string noFunction;

    public GameObject ok;
    public GameObject yes;
    public GameObject no;


    public void OnYes()
    {
        messTarget.SendMessage(messFunction);
        Destroy(this.gameObject);
    }

    public void OnNo()
    {
        // An empty no-method name means the no button just closes the dialog.
        if (noFunction != string.Empty)
        {
            messTarget.SendMessage(noFunction);
        }
        Destroy(this.gameObject);
    }
    public static void AddInfo(GameObject target, string info, string yesFunction="", bool isTip=false,string nofunction="")
    {

        if (sington != null)
        {
            Destroy(sington.gameObject);
        }

        sington = ((GameObject)GameObject.Instantiate(Resources.Load("Dialog"))).GetComponent<InfoWindowsCtrl>();
        sington.transform.parent = GameObject.Find("FWindow").transform;
        sington.transform.localScale = Vector3.one;
        sington.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        sington.info.text = info;
        sington.messTarget = target;
        sington.messFunction = yesFunction;
        sington.noFunction = nofunction;

        // Buttons are hidden by scaling them to zero, not by deactivating them: a tip shows only
        // ok, and a question shows yes and no.
        if (isTip)
        {
            sington.ok.transform.localScale = new Vector3(1, 1, 1);
            sington.yes.transform.localScale = new Vector3(0, 0, 0);
            sington.no.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            sington.ok.transform.localScale = new Vector3(0, 0, 0);
            sington.yes.transform.localScale = new Vector3(1, 1, 1);
            sington.no.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}

using UnityEngine;

public partial class PauseSetCtrl : MonoBehaviour {
    public int index;
    public Transform page;
    public GameObject[] list;
    public GameObject left;
    public GameObject right;
    public float distance = 450;
	// Use this for initialization
	void Start () {
        // Opens on the page of the stored control type; Right and Left do not clamp index to the
        // list.
        index = Main.Sington().ctrlType;
        Move();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Right()
    {
        index++;
        Move();
    }
    public void Left()
    {
        index--;
        Move();
    }
}

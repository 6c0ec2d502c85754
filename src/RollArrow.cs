using UnityEngine;

public class RollArrow : MonoBehaviour {

    Vector2 uv = Vector2.zero;
    public float speed = 0.1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        uv.x += speed* Time.deltaTime;
        // Wraps back to 0 after a full texture width, so the offset stays within 0 to 1.
        if (uv.x > 1)
        {
            uv.x = 0;
        }
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", uv);
	}
}

/*
 * Holds only references to a finger image and an arrow transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tip2Animate : MonoBehaviour {
    public Image finger;
    public RectTransform arrow;
}

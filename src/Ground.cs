/*
 * Data-only component exposing surface settings for other scripts to read.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
    public float changePercent = -0.1f;
    public bool raiseDust = true;
    public string parName = string.Empty;
}

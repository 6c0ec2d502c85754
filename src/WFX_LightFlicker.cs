/*
 * Toggles the Light on and off, each state lasting roughly time seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {

    private float timer;
    public float time = 0.05f;

    void Start() {
        timer = time;
        StartCoroutine("Flicker");
    }

    IEnumerator Flicker() {
        while (true) {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
            // The do-while waits at least one frame, so a time of zero toggles every frame.
            do {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0);
            timer = time;
        }
    }
}

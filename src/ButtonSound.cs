/*
 * Adds its own AudioSource in Start and plays the click clip on each pointer click, but only while
 * LANVOZASound reports sound on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerClickHandler
{
    public AudioClip click;
    AudioSource source;

    void Start()
    {
        // The source is created here, so a click before Start has run finds no source to play.
        source = gameObject.AddComponent<AudioSource>();
        source.clip = click;
        source.playOnAwake = false;
        source.loop = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (LANVOZASound.Single().isSoundOn)
        {
            source.Play();
        }
    }

}

/*
 * Replaces the button's usual tint with a fade of every child Renderer's material color toward the
 * ColorBlock color for Pressed, Highlighted or Normal. Each such transition stops any running fade
 * before starting a new coroutine, so only one fade runs at a time, and other states start no
 * fade.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonColorToChild : Button
{

    public List<Renderer> obUI;

    protected virtual IEnumerator TweenColorFromCurrent(Color ToColor, float duration)
    {
        float timer = 0 ;
        while (timer <= duration)
		{
            obUI.ForEach(x => x.material.color = Color.Lerp(x.material.color, ToColor ,timer));
            yield return null;
            timer += Time.deltaTime;
        }
        // Sets the exact target color once the loop ends.
        obUI.ForEach(x => x.material.color = ToColor);
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // Renderers are collected on every transition, so child renderers added later are
        // included; the base transition is not called, so the target graphic is not tinted.
        obUI = GetComponentsInChildren<Renderer>().ToList();

        Debug.Log("inside state transition");
        if (state == SelectionState.Pressed)
        {

            StopAllCoroutines();
            StartCoroutine(TweenColorFromCurrent(colors.pressedColor, colors.fadeDuration));
        }
        if (state == SelectionState.Highlighted)
        {
            Debug.Log("state was highlight");
            StopAllCoroutines();
            StartCoroutine(TweenColorFromCurrent(colors.highlightedColor, colors.fadeDuration));
        }
        if (state == SelectionState.Normal)
        {
            Debug.Log("state was normal");
            StopAllCoroutines();
            StartCoroutine(TweenColorFromCurrent(colors.normalColor, colors.fadeDuration));
        }
    }
}

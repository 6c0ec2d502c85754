using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene and asset builders share: plain objects, texts and buttons wired as the
/// inspector would wire them.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button named after its handler, calling target.method (with one argument if given).</summary>
    public static Button Button(string name, Transform parent, Component target, string method = null, object argument = null)
    {
        Button b = Add<Button>(name, parent);
        b.targetGraphic = b.gameObject.AddComponent<Image>();
        b.onClick.AddPersistentListener(target, method ?? name, argument);
        return b;
    }
}

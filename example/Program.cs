using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Player: does the host's part. It registers the scene and asset builders, loads the first
/// scene, runs the frame loop and reads commands from standard input.
/// </summary>
public static class Player
{
    /// <summary>Registers every scene and asset, then loads LanguageChoose, as a phone or in the editor.</summary>
    public static void Start(bool phone = false)
    {
        Host.Reset();
        Host.SetPhone(phone);
        MenuScenes.Register();
        RaceScenes.Register();
        Host.LoadScene("LanguageChoose");
    }

    public static void Main(string[] args)
    {
        Start(args.Contains("phone"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Console.WriteLine(Command(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 2);
        string arg = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "wait": Host.Run(Number(arg)); return "ok";
            case "click": return Pointer(arg, Host.Click);
            case "press": if (Key(arg) == null) return Pointer(arg, Host.Press); Host.KeyDown(Key(arg).Value); Host.Frame(); return "ok";
            case "release": if (Key(arg) == null) return Pointer(arg, Host.Release); Host.KeyUp(Key(arg).Value); Host.Frame(); return "ok";
            case "hit": return Touch(arg, true);
            case "leave": return Touch(arg, false);
            case "air": Host.SetGrounded(CarObject(), false); Host.Frame(); return "ok";
            case "land": Host.SetGrounded(CarObject(), true); Host.Frame(); return "ok";
            case "tilt": Host.Tilt(Number(arg)); Host.Frame(); return "ok";
            case "speed": Speed(Number(arg)); return "ok";
            case "drop": CarObject().transform.position += Vector3.down * Number(arg); Host.Frame(); return "ok";
            case "roll": Roll(Number(arg)); return "ok";
            case "show": return Show();
            case "inspect": return Inspect(arg);
        }
        return "unknown command: " + w[0];
    }

    static float Number(string arg) => float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>"NAME [N]": the N-th active object of that name (names may hold spaces).</summary>
    static GameObject Named(string arg)
    {
        string[] p = arg.Split(' ');
        int n;
        if (p.Length > 1 && int.TryParse(p[p.Length - 1], out n)) return Host.Find(string.Join(" ", p.Take(p.Length - 1)), n);
        return Host.Find(arg);
    }

    /// <summary>Clicks, presses or releases a UI object; what a zero scale hides cannot be touched.</summary>
    static string Pointer(string arg, Action<GameObject> touch)
    {
        GameObject go = Named(arg);
        if (go == null) return "no such object: " + arg;
        if (!Shown(go.transform)) return "hidden by a zero scale: " + arg;
        touch(go);
        Host.Frame();
        return "ok";
    }

    /// <summary>The key of that name (a digit is the number key), or null.</summary>
    static KeyCode? Key(string name)
    {
        KeyCode key;
        if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
        return Enum.TryParse(name, true, out key) ? key : (KeyCode?)null;
    }

    /// <summary>The car of the running race: InGame's car.</summary>
    static GameObject CarObject()
    {
        if (InGame.single == null || !InGame.single.car) throw new InvalidOperationException("no race is running");
        return InGame.single.car.gameObject;
    }

    /// <summary>The car's body touches or leaves the named object: trigger or collision, both sides told.</summary>
    static string Touch(string name, bool enter)
    {
        GameObject target = Named(name);
        if (target == null) return "no such object: " + name;
        GameObject car = CarObject();
        Transform body = car.transform.Find("Body");
        GameObject carSide = body != null ? body.gameObject : car;
        Collider c = target.GetComponent<Collider>();
        if (c == null || c.isTrigger) Host.Trigger(carSide, target, enter);
        else if (enter) Host.Collide(carSide, target);
        Host.Frame();
        return "ok";
    }

    /// <summary>A side ramp tips the car onto two wheels: what the physics would do.</summary>
    static void Roll(float degrees)
    {
        Transform t = CarObject().transform;
        Vector3 e = t.eulerAngles;
        t.eulerAngles = new Vector3(e.x, e.y, degrees);
        Host.Frame();
    }

    /// <summary>The car moves at this speed (m/s) along its forward direction: what the engine's torque would give it.</summary>
    static void Speed(float metresPerSecond)
    {
        Transform t = CarObject().transform;
        t.GetComponent<Rigidbody>().velocity = t.forward * metresPerSecond;
        Host.Frame();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    static string Show()
    {
        var sb = new System.Text.StringBuilder("scene: " + Application.loadedLevelName);
        foreach (GameObject root in Host.SceneRoots())
            foreach (Text t in root.GetComponentsInChildren<Text>())
                if (t.gameObject.activeInHierarchy && t.enabled && Shown(t.transform))
                    sb.Append("\n" + Path(t.transform) + ": " + t.text.Replace("\n", " "));
        return sb.ToString();
    }

    /// <summary>False under a parent scaled to zero, the way dialogs and tweens hide buttons.</summary>
    static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0) return false;
        return true;
    }

    static string Inspect(string name)
    {
        GameObject go = Named(name);
        if (go == null) return "no such object: " + name;
        var sb = new System.Text.StringBuilder(Path(go.transform) + (go.activeSelf ? "" : " (inactive)"));
        foreach (Component c in go.GetComponents<Component>())
        {
            sb.Append("\n[" + c.GetType().Name + "]");
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (Simple(f.FieldType)) sb.Append(" " + f.Name + "=" + f.GetValue(c));
                else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) sb.Append(" " + f.Name + "=" + Describe(f.GetValue(c)));
            // Left out: a component's own gameObject and transform, and Renderer.material, whose reading
            // gives the renderer its own copy (sharedMaterial shows it).
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if ((Simple(p.PropertyType) || typeof(UnityEngine.Object).IsAssignableFrom(p.PropertyType) && p.DeclaringType != typeof(Component)) && p.CanRead && p.GetIndexParameters().Length == 0
                    && p.DeclaringType.Assembly != typeof(object).Assembly && !(c is Renderer && p.Name == "material"))
                {
                    try { sb.Append(" " + p.Name + "=" + (Simple(p.PropertyType) ? p.GetValue(c) : Describe(p.GetValue(c)))); } catch { }
                }
            if (c is Graphic g) sb.Append(" vertices=" + g.vertices.Count);
        }
        return sb.ToString();
    }

    /// <summary>An object's name; a material with its colour and main texture, a mesh with its vertices.</summary>
    static string Describe(object value)
    {
        UnityEngine.Object o = value as UnityEngine.Object;
        if (o == null) return "null";
        if (o is Material m) return m.name + "(color=" + m.color + " mainTexture=" + Describe(m.mainTexture) + ")";
        if (o is Mesh mesh) return mesh.name + "(vertices=" + string.Join(" ", mesh.vertices) + ")";
        return o.name;
    }

    static bool Simple(Type t)
    {
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color);
    }
}

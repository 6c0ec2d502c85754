using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One value saved by ObjectSaver: a public field or property (member) of an object reached from
/// the component by the path of nested member names ("style/normal/", empty for the component
/// itself), and the value it had.
/// </summary>
public class ValueReference
{
    public MemberInfo member;
    public Component component;
    public object value;
    public string pathToObject;

    public ValueReference(MemberInfo member, Component component, object value, string pathToObject)
    {
        this.member = member;
        this.component = component;
        this.value = value;
        this.pathToObject = pathToObject;
    }

    // Reads the current value again.
    public void Resave()
    {
        if (component == null)
            return;
        List<object> chain = Chain();
        if (chain != null)
            value = Get(chain[chain.Count - 1], member);
    }

    // Writes the saved value back. There is no editor here, so gameToEditor changes nothing: the
    // component is the same object in both directions.
    public void SetValue(bool gameToEditor)
    {
        if (component == null)
            return;
        List<object> chain = Chain();
        if (chain == null)
            return;
        Set(chain[chain.Count - 1], member, value);
        // A struct along the path is a copy: write each one back into its holder.
        string[] names = Names();
        for (int i = chain.Count - 1; i > 0; i--)
            if (chain[i].GetType().IsValueType)
                Set(chain[i - 1], Member(chain[i - 1], names[i - 1]), chain[i]);
    }

    string[] Names()
    {
        return pathToObject.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    // The component, then each object along the path; null when a link is missing.
    List<object> Chain()
    {
        List<object> chain = new List<object> { component };
        foreach (string name in Names())
        {
            object o = chain[chain.Count - 1];
            MemberInfo m = Member(o, name);
            o = m == null ? null : Get(o, m);
            if (o == null)
                return null;
            chain.Add(o);
        }
        return chain;
    }

    static MemberInfo Member(object o, string name)
    {
        return (MemberInfo)o.GetType().GetField(name) ?? o.GetType().GetProperty(name);
    }

    static object Get(object o, MemberInfo m)
    {
        FieldInfo f = m as FieldInfo;
        return f != null ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o, null);
    }

    static void Set(object o, MemberInfo m, object v)
    {
        FieldInfo f = m as FieldInfo;
        if (f != null)
            f.SetValue(o, v);
        else
            ((PropertyInfo)m).SetValue(o, v, null);
    }
}

// Stand-in for the Unity engine: UnityEvent with persistent calls (target and method name, as the
// inspector sets them; Instantiate points them at the copy) and runtime listeners (not copied).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<(Object target, string method, object arg)> calls = new List<(Object, string, object)>();

        // A persistent call: argument null calls a method without parameters (or, for an event with
        // an argument, one taking that dynamic argument); otherwise the method takes that argument.
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            // Unity's UnityEventBase has no public method like this; persistent calls are added in
            // the inspector or through the editor-only UnityEventTools.
            calls.Add((target, methodName, argument));
        }

        protected void InvokePersistent(object dynamicArg, bool hasDynamic)
        {
            foreach (var (target, method, arg) in calls.ToArray())
            {
                if (target == null) continue;
                Type t = target.GetType();
                MethodInfo m;
                object[] args = null;
                if (arg != null)
                {
                    m = Engine.Method(t, method, 1);
                    if (m != null) args = new[] { Engine.Convert(arg, m.GetParameters()[0].ParameterType) };
                }
                else
                {
                    m = Engine.Method(t, method, 0);
                    if (m == null && hasDynamic && (m = Engine.Method(t, method, 1)) != null) args = new[] { dynamicArg };
                }
                if (m == null) { Debug.LogError("UnityEvent: no method " + method + " on " + t.Name); continue; }
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            }
        }

        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method, arg) in calls)
            {
                Object nt = (object)target != null && map.TryGetValue(target, out Object m) ? m : target;
                object na = arg is Object o && map.TryGetValue(o, out Object ma) ? ma : arg;
                copy.calls.Add((nt, method, na));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    /// <summary>
    /// Only the zero- and one-argument events exist in this stub; Unity also has UnityEvent&lt;T0,
    /// T1&gt;, UnityEvent&lt;T0, T1, T2&gt; and UnityEvent&lt;T0, T1, T2, T3&gt;.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

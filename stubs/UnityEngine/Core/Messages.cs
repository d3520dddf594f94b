// Stand-in for the engine's message dispatch: calls a behaviour's method by name, private or public, most derived first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Candidates by declaring level, most derived first.
        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
            return cache[(type, name)] = list.ToArray();
        }

        public static bool Has(MonoBehaviour target, string name) => Find(target.GetType(), name).Length > 0;

        // Calls the method; an IEnumerator it returns is given back unstarted.
        public static object Invoke(MonoBehaviour target, string name, object value, bool hasArg, out bool found)
        {
            found = false;
            foreach (var m in Find(target.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && !Fits(ps[0].ParameterType, value)) continue;
                // Sent without a value, a one-parameter method gets its parameter type's default
                // in this stub; Unity instead logs that the function requires 1 parameter and
                // calls nothing.
                var args = ps.Length == 0 ? new object[0] : new[] { hasArg ? value : Default(ps[0].ParameterType) };
                found = true;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }
            return null;
        }

        static bool Fits(Type t, object value) => value == null ? !t.IsValueType : t.IsInstanceOfType(value);
        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        // A message to a behaviour; a coroutine method is started.
        public static bool Call(MonoBehaviour target, string name, object value = null, bool hasArg = false)
        {
            var result = Invoke(target, name, value, hasArg, out var found);
            if (result is IEnumerator routine && target) EngineHost.StartCoroutine(target, routine, null);
            return found;
        }

        public static void Send(IList<GameObject> objects, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (mb && Call(mb, name, value, value != null)) any = true;
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}

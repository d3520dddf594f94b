// Stand-in for the engine's Instantiate: copies a GameObject tree with its components' serialized fields,
// references into the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything but a GameObject or Component comes back as the same object unless
            // ICloneable, whereas Unity's Instantiate copies any Object, such as a
            // ScriptableObject.
            if (source == null) return original is ICloneable c ? (Object)c.Clone() : original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            foreach (var c in map.Values.OfType<Component>()) c.OnAdded();
            if (copy.activeInHierarchy)
                foreach (var go in copy.Tree(false).ToList())
                    foreach (var c in go.components.ToList()) EngineHost.Awaken(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => c && !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (var t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // As the inspector does for a new component: serialized strings, lists, arrays and [Serializable] classes are never null.
        public static void FillSerialized(object target, int depth = 0)
        {
            // Nested classes deeper than depth 7 stay null here; Unity's serializer allows nesting
            // to a depth of 10.
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && !engineBases.Contains(t) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    var ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(ft) || ft.IsValueType) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.Assembly != typeof(Object).Assembly)
                    {
                        var value = Activator.CreateInstance(ft, true);
                        if (!ft.IsGenericType) FillSerialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }

        // The engine's own components keep all their state; the game's keep what Unity serializes.
        static bool Serialized(FieldInfo f) =>
            f.DeclaringType.Assembly == typeof(Object).Assembly ||
            (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType));

        static bool SerializableType(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly ||
                   typeof(Object).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
            }
            var type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary dict && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy.Add(e.Key, Remap(e.Value, map));
                return copy;
            }
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly) return value;
            var clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (Serialized(f)) f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }
    }
}

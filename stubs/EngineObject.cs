// Stand-in for UnityEngine.Object: Unity's null (a destroyed object equals null), Instantiate (a
// deep clone of the hierarchy with its serialized fields), Destroy (at the end of the frame) and
// DontDestroyOnLoad; and the SerializeField attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        private static readonly Assembly Engine = typeof(Object).Assembly;
        private string _name;
        internal bool destroyed;
        // Scene objects carry the PlayerLoop generation they were made in; Reset outdates them.
        internal int generation = -1;

        public string name
        {
            get => this is Component c ? c.gameObject.name : _name;
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        internal bool Alive => !destroyed && (generation < 0 || generation == PlayerLoop.generation);

        private static bool IsNull(Object o) => o is null || !o.Alive;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => (other is Object || other == null) && this == (other as Object);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (!(obj is null)) PlayerLoop.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;

        // Without a parent the clone keeps the original's world position; under a parent, its local position.
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(original, map);
            foreach (var pair in map)
                if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
            root.name = original.name + "(Clone)";
            if (parent != null) root.transform.Attach(parent);
            else root.transform.localPosition = original.transform.position;
            PlayerLoop.Wake(root);
            return root;
        }

        // The new components are constructed fresh: fields that are not serialized keep their
        // initial values.
        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType()) { activeSelfValue = source.activeSelf };
            clone.transform.CopyFrom(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(clone.transform);
            return clone;
        }

        // Serialized fields: public or [SerializeField] ones (every field of the engine's own
        // types), not readonly, not [NonSerialized], of a type Unity serializes.
        private static void CopyFields(object source, object clone, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == Engine)
                        && IsSerialized(f.FieldType))
                        f.SetValue(clone, CopyValue(f.GetValue(source), map));
        }

        private static bool IsSerialized(Type t)
        {
            if (t.IsArray) return IsSerialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == Engine);
        }

        // References into the cloned hierarchy point at the clones; serializable classes, lists and
        // arrays are copied deeply.
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (value.GetType().IsValueType) return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}

// Stand-in for UnityEngine's GameObject, Component, Behaviour, MonoBehaviour and the
// RequireComponent attribute. A GameObject's first component is its Transform; adding a
// RectTransform replaces it (UI objects: new GameObject(name, typeof(RectTransform)), or a
// component that requires RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        // prefab: built while PlayerLoop.BuildingPrefabs, an asset that never wakes; keep: DontDestroyOnLoad.
        internal readonly bool prefab;
        internal bool keep;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            generation = PlayerLoop.generation;
            prefab = PlayerLoop.BuildingPrefabs;
            Attach(new Transform());
            if (!prefab) PlayerLoop.roots.Add(transform);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component component)
        {
            component.go = this;
            component.generation = generation;
            components.Add(component);
            return component;
        }

        internal void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.go = this;
            t.generation = generation;
            components[0] = t;
            t.CopyFrom(old);
            t.parentTransform = old.parentTransform;
            t.children.AddRange(old.children);
            foreach (var child in t.children) child.parentTransform = t;
            var siblings = old.Siblings;
            if (siblings != null) siblings[siblings.IndexOf(old)] = t;
            old.destroyed = true;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in require.types)
                    if (GetComponent(required) == null) AddComponent(required);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is Behaviour behaviour && activeInHierarchy) PlayerLoop.Awake(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        // The object itself, then its active descendants depth first.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            foreach (var c in components)
                if (c is T t) found.Add(t);
            foreach (var child in transform.children)
                if (child.gameObject.activeSelf) child.gameObject.Collect(found);
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Activating wakes what became active in the hierarchy; deactivating stops its coroutines.
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            PlayerLoop.ActivityChanged(this, wasActive);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    // Awake, Start, Update and OnDestroy are found by name on the most derived class, whatever
    // their access (see PlayerLoop).
    public class Behaviour : Component
    {
        internal bool awoke, started;
    }

    public class MonoBehaviour : Behaviour
    {

        // Runs to the first yield at once; yields null (next frame) or WaitForSeconds.
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }
}

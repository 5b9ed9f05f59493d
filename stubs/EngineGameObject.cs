// Stand-in for UnityEngine's GameObject, Component, MonoBehaviour and the RequireComponent
// attribute. A GameObject's first component is its Transform; adding a RectTransform replaces it
// (UI objects: new GameObject(name, typeof(RectTransform)), or a component that requires RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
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
            component.gameObject = this;
            component.generation = generation;
            components.Add(component);
            return component;
        }

        // The new transform takes the old one's place: its values, parent, children and place among its siblings.
        private void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.gameObject = this;
            t.generation = generation;
            components[0] = t;
            t.CopyFrom(old);
            t.parent = old.parent;
            t.children.AddRange(old.children);
            foreach (var child in t.children) child.parent = t;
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
            if (component is MonoBehaviour behaviour && activeInHierarchy) PlayerLoop.Awake(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // The object itself, then its active descendants depth first.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children)
                if (child.gameObject.activeSelf) child.gameObject.Collect(found);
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
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c) return c;
            return default;
        }
    }

    // Every behaviour, the engine's own included. Awake, Start, Update and OnDestroy are found by name
    // on the most derived class, whatever their access (see PlayerLoop).
    public class MonoBehaviour : Component
    {
        internal bool awoke, started;

        // Runs to the first yield at once; yields null (next frame) or WaitForSeconds.
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }
}

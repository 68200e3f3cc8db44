// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null) return (a is null || a.destroyed) && (b is null || b.destroyed);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals only compares references here, so a destroyed object's Equals(null) is false,
        /// unlike Unity, whose Equals treats a destroyed object like null as == does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // A GameObject or Component is copied with its hierarchy; other objects are copied shallowly.
        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject;
            var c = original as Component;
            // A null original throws NullReferenceException here, unlike Unity, which throws
            // ArgumentException.
            if (go is null && c is null) return (T)original.MemberwiseClone();
            var copy = Engine.Clone(go ?? c.gameObject);
            return go is null ? (T)(Object)copy.components[c.gameObject.components.IndexOf(c)] : (T)(Object)copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // A child is not refused here: its whole root hierarchy is kept, unlike Unity, which
            // only keeps root objects and logs a warning for others.
            go.transform.Root.gameObject.sceneRef = Engine.ddol;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;       // part of a registered prefab: kept out of every scene, never updated
        internal Scene sceneRef;    // meaningful on roots only
        readonly Transform t;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(t);
            Engine.Register(this);
            foreach (var type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public Transform transform { get { return t; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !prefab && (t.parentT is null || t.parentT.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.OfType<T>());
            foreach (var child in t.children) child.gameObject.Collect(list, includeInactive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the components named by [RequireComponent] first, as Unity does.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
            var added = (Component)Activator.CreateInstance(type, true);
            Attach(added);
            Engine.Refresh(added);
            return added;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                Engine.Refresh(this);
            }
        }
    }
}

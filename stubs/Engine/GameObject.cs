// Stand-in for UnityEngine's GameObject: a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, kept, asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            EngineHost.Add(this, transform, false);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // Prefab assets and everything under them get no messages.
        internal bool IsAsset => asset || (!(transform.parent is null) && transform.parent.gameObject.IsAsset);

        public bool CompareTag(string tag) => this.tag == tag;
        public T AddComponent<T>() where T : Component => (T)EngineHost.Add(this, (Component)Activator.CreateInstance(typeof(T), true), false);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            EngineHost.SyncTree(this);
        }
    }
}

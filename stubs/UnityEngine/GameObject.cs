// Stand-in for UnityEngine.GameObject: a named, taggable node holding components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _keep;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            _name = name;
            SetTransform(new Transform());
            if (register) Engine._roots.Add(transform);
        }

        internal void SetTransform(Transform t)
        {
            t.gameObject = this;
            if (transform == null) _components.Add(t);
            else _components[_components.IndexOf(transform)] = t;
            transform = t;
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                Transform p = transform.parent;
                return p == null ? !_asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>
        /// Any string is compared as it is in this stub; Unity reports an error when the tag is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type need = ((RequireComponent)a).m_Type0;
                if (need != null && GetComponent(need) == null) AddComponent(need);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && Engine._defer == 0) Engine.Awaken(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T t && !c._destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components) if (c is T t && !c._destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform._children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (Transform root in Engine._roots.ToArray())
            {
                GameObject found = FindIn(root.gameObject, path, rooted);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] path, bool rooted)
        {
            if (!go.activeInHierarchy) return null;
            if (go._name == path[path.Length - 1] && MatchesPath(go.transform, path, rooted)) return go;
            foreach (Transform child in go.transform._children.ToArray())
            {
                GameObject found = FindIn(child.gameObject, path, rooted);
                if (found != null) return found;
            }
            return null;
        }

        private static bool MatchesPath(Transform t, string[] path, bool rooted)
        {
            for (int i = path.Length - 1; i >= (rooted ? 1 : 0); i--)
            {
                if (t == null || t.gameObject._name != path[i]) return false;
                if (i > (rooted ? 1 : 0)) t = t.parent;
                else if (rooted && t.parent != null) return false;
            }
            return true;
        }
    }
}

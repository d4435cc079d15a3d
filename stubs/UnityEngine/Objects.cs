// Stand-in for the Unity engine, not the engine: the scene objects and components that the
// scripts in src/ call, written from those calls. No renderer, no serialization.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Clones a GameObject with its children and components into the scene.</summary>
        public static Object Instantiate(Object original) => Player.Clone((GameObject)original);

        /// <summary>Takes a GameObject and its children out of the scene.</summary>
        public static void Destroy(Object obj) => Player.Destroy((GameObject)obj);

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object {
        internal GameObject parent;
        internal readonly List<GameObject> children = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A RectTransform among the types makes it the object's transform.</summary>
        public GameObject(string name, params Type[] types) {
            this.name = name;
            var transformType = types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            foreach (var type in types.Where(t => t != transformType)) AddComponent(type);
            Player.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (parent is null || parent.activeInHierarchy);

        public void SetActive(bool value) {
            activeSelf = value;
            if (!value) Player.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object and its children, active ones only.</summary>
        public T[] GetComponentsInChildren<T>() {
            var found = new List<T>();
            if (activeInHierarchy) Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) {
            found.AddRange(components.OfType<T>());
            foreach (var child in children.Where(c => c.activeSelf)) child.Collect(found);
        }

        /// <summary>An active object in the scene by name.</summary>
        public static GameObject Find(string name) => Player.SceneObjects().FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    /// <summary>A plain translation hierarchy: world position = parent's world position + local.</summary>
    public class Transform : Component {
        public Vector3 localPosition;

        public Vector3 position {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent {
            get => gameObject.parent?.transform;
            set {
                var world = position;
                Player.Reparent(gameObject, value?.gameObject);
                position = world;
            }
        }

        /// <summary>A direct child by name, inactive ones too.</summary>
        public Transform Find(string name) => gameObject.children.FirstOrDefault(c => c.name == name)?.transform;
    }

    public class RectTransform : Transform {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class CanvasRenderer : Component { }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    /// <summary>Keeps the trigger it was given; nothing is animated.</summary>
    public class Animator : Behaviour {
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    /// <summary>No renderer: an orthographic projection, one unit a pixel, the camera at the screen's centre.</summary>
    public class Camera : Behaviour {
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            position - transform.position + new Vector3(Screen.currentResolution.width / 2f, Screen.currentResolution.height / 2f, 0);
    }
}

// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only the original's own components are copied, each as a shallow member copy, and
            // none of its children, whereas Unity's Instantiate clones the whole hierarchy. Only a
            // GameObject original works here.
            GameObject clone = new GameObject(original as GameObject);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)(Object)clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // The object is only queued: it stays alive and non-null until the end of the first
            // engine frame whose game time reaches the delay. Unity instead destroys it after the
            // current frame's update loop.
            Engine.Destroy(obj, t);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = null, params Type[] components)
        {
            this.name = name;
            // Of the types given, only RectTransform has any effect, whereas Unity adds every
            // listed component.
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        }

        // The clone has no parent, and its behaviours start anew.
        internal GameObject(GameObject original)
        {
            name = original.name;
            tag = original.tag;
            foreach (Component component in original.components)
            {
                Add(component.Clone());
            }
            transform.parent = null;
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            return component;
        }

        private void Add(Component component)
        {
            component.gameObject = this;
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
            components.Add(component);
            Engine.components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // The first step runs at once; each later one once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // Parents carry position only: nothing in this game turns or scales a parent.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        // Along the object's own axes, as the engine does by default.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + zAngle);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(0, 0, axis.z * angle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}

// Stand-in for the Unity engine (UnityEngine), which Sons of the Forest runs on and no registry serves.
// Not Unity: only the members RiseSpot uses, working in memory. One scene of GameObjects found by path,
// copies with their children and components, positions as the parent's position plus the local one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unity also treats a destroyed object as false; nothing is ever destroyed in this stub,
        /// so only null is false.
        /// </summary>
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        // Copies the object with its children and components, as a new root named "<name>(Clone)"
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy();
            copy.name += "(Clone)";
            return copy;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        // The scene: every GameObject is one of its roots until it is parented
        public static readonly List<GameObject> SceneRoots = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneRoots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;

        // "a/b/c": the root named a, then its children by name
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/', 2);
            GameObject root = SceneRoots.Find(go => go.name == names[0]);
            return names.Length == 1 ? root : root?.transform.Find(names[1])?.gameObject;
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Unity applies the parents' rotation and scale as well; here positions only add, so
        /// (1,0,0) under a parent at (2,0,0) is (3,0,0).
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // "a/b": the child named a, then its child named b; null when one is missing
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string childName in path.Split('/'))
            {
                found = found?.children.Find(child => child.gameObject.name == childName);
            }
            return found;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent == null) GameObject.SceneRoots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) GameObject.SceneRoots.Add(gameObject); else parent.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // No coroutine runs in the stand-in, so there is none to stop
        public void StopAllCoroutines()
        {
        }
    }

    public sealed class Coroutine
    {
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float intensity { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public record struct Color(float r, float g, float b, float a);

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Kept as the Euler angles it was made from: nothing turns in the stand-in, the rotation is only kept and printed
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));

        public override string ToString() => eulerAngles.ToString();
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = System.Random.Shared.NextDouble() * 2 * Math.PI;
                double radius = Math.Sqrt(System.Random.Shared.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}

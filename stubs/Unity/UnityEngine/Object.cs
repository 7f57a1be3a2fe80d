// Stand-in of the Unity editor API for running the SDK outside Unity: objects, components and
// the hierarchy, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of every object the editor handles; tests false when null, as in Unity.
    /// </summary>
    public class Object
    {
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !ReferenceEquals(a, b);
        }

        /// <summary>
        /// Active objects of the active scene that hold a component of the type, as an array of
        /// that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = SceneManager.GetActiveScene().GetAllGameObjects()
                .Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.GetComponents(type))
                .ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    /// <summary>
    /// An object of the scene: a name, a tag, an active flag and its components.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.GetActiveScene().roots.Add(this);
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        internal IEnumerable<Component> GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType);
        }

        internal IEnumerable<Component> AllComponents
        {
            get { return components; }
        }

        /// <summary>
        /// Components on this object and every descendant; inactive objects are skipped unless
        /// asked for.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            result.AddRange(gameObject.components.OfType<T>());
            foreach (var child in gameObject.transform.children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        /// <summary>
        /// The first component on this object or an ancestor; inactive objects are skipped unless
        /// asked for.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var current = transform; current != null; current = current.parent)
            {
                var component = current.gameObject.GetComponent<T>();
                if (component != null && (includeInactive || current.gameObject.activeInHierarchy))
                {
                    return component;
                }
            }
            return default;
        }

        /// <summary>
        /// The first active object of the active scene with that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return SceneManager.GetActiveScene().GetAllGameObjects()
                .FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
        }
    }

    /// <summary>
    /// A part attached to a GameObject; it shares the object's name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return gameObject.TryGetComponent(out component);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInParent<T>(includeInactive);
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the SDK's own components.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Base of settings assets.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Position in the hierarchy and scale; every GameObject holds one.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform value)
        {
            var roots = SceneManager.GetActiveScene().roots;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                roots.Remove(gameObject);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
            else
            {
                roots.Add(gameObject);
            }
        }
    }

    /// <summary>
    /// A three-component vector.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Math helpers.
    /// </summary>
    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }
}

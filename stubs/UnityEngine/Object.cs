// A plain stand-in for the Unity engine, which can't be had here: scene objects, components and messages,
// only as far as the game's scripts and the host call them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Component =>
            Engine.Scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>
        /// In this stub only GameObjects can be destroyed: any other Object, such as a component,
        /// fails the cast and throws. Unity would remove just that component.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            GameObject go = (GameObject)obj;
            go.destroyAt = System.MathF.Min(go.destroyAt, Engine.clock + t);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal float destroyAt = float.PositiveInfinity;

        // A new object joins the scene at once, as in Unity; the host moves prefabs out with Engine.Prefab.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName)
        {
            // Here a name that no script handles is skipped silently. By default, Unity's
            // SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, methodName);
        }

        public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.clock + time, this, methodName));
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Only the parent's position is added here. Unity also applies the parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent = p;
            position = world;
        }

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

        // Turns forward toward the point, keeping world up: pitch about x, then yaw about y.
        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            float length = System.MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length == 0) return;
            const float degrees = 180 / System.MathF.PI;
            rotation = Quaternion.Euler(-System.MathF.Asin(d.y / length) * degrees, System.MathF.Atan2(d.x, d.z) * degrees, 0);
        }
    }
}

// A plain stand-in for the Unity engine, which can't be had here: the frame loop, the part the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        // Builds the scene that SceneManager.LoadScene names.
        public static Action<string> Loader;
        // Set by Application.Quit.
        public static bool Stopped;
        internal static float clock;
        internal static string sceneToLoad;
        internal static readonly List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Reset()
        {
            Scene.Clear();
            invokes.Clear();
            touching.Clear();
            clock = 0;
            sceneToLoad = null;
            Stopped = false;
            Time.timeScale = 1;
            Input.pressed.Clear();
            Input.axes.Clear();
            PlayerPrefs.values = null;
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
        }

        // Keeps the object out of the scene, to be copied only.
        public static GameObject Prefab(GameObject go)
        {
            Scene.Remove(go);
            return go;
        }

        public static void Frame(float seconds)
        {
            foreach (MonoBehaviour m in Behaviours().Where(m => !m.started).ToList())
            {
                m.started = true;
                Send(m, "Start");
            }
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            // Bodies here move once a frame by velocity times the scaled time, with no gravity or
            // fixed step. In Unity a Rigidbody2D falls under gravity by default and is stepped in
            // fixed time steps.
            foreach (GameObject go in Scene.Where(g => g.activeInHierarchy))
                if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body) go.transform.position += body.velocity * Time.deltaTime;
            Contacts();
            foreach (MonoBehaviour m in Behaviours().Where(m => m.started).ToList()) Send(m, "Update");
            foreach (var call in invokes.Where(i => i.at <= clock).ToList())
            {
                invokes.Remove(call);
                Send(call.target, call.method);
            }
            foreach (GameObject go in Scene.Where(g => g.destroyAt <= clock).ToList()) Remove(go);
            if (sceneToLoad == null) return;
            string name = sceneToLoad;
            sceneToLoad = null;
            Unload();
            Loader(name);
        }

        // Destroys every scene object, as a scene load or the end of the program does.
        public static void Unload()
        {
            foreach (GameObject go in Scene.ToList()) Remove(go);
            touching.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

        static void Remove(GameObject go)
        {
            Scene.Remove(go);
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>()) Send(m, "OnDestroy");
            invokes.RemoveAll(i => i.target.gameObject == go);
        }

        // Circles on each object's position; a pair's messages go out when it starts to touch, and for triggers when it stops.
        static void Contacts()
        {
            var colliders = Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Here any two active circles make contact. Unity sends contact messages only
                    // when one of the pair has a Rigidbody2D, and it also pushes solid pairs
                    // apart, which this code does not.
                    bool touches = Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (touches == touching.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (touches)
                    {
                        touching.Add((a, b));
                        if (trigger) Both(a, b, "OnTriggerEnter2D", b, a);
                        else Both(a, b, "OnCollisionEnter2D", new Collision2D { collider = b }, new Collision2D { collider = a });
                    }
                    else
                    {
                        // Here only triggers hear that a pair has parted. Unity also sends
                        // OnCollisionExit2D to solid pairs.
                        touching.Remove((a, b));
                        if (trigger) Both(a, b, "OnTriggerExit2D", b, a);
                    }
                }
        }

        static void Both(Collider2D a, Collider2D b, string message, object toA, object toB)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, toA);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, toB);
        }

        // Calls a message by name, private ones too; what it throws is written out and the frame goes on.
        internal static void Send(MonoBehaviour target, string message, object arg = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // A copy of each component's fields; those that pointed into the original point into the copy.
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.Add((Component)RuntimeHelpers.GetUninitializedObject(c.GetType()));
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }
}

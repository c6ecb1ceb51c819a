// A plain stand-in for the Unity engine, which can't be had here: physics, input, time, saved values and UI,
// only as far as the game's scripts and the host call them. No renderer, sound device or animation runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // One fixed step of 0.02 s on a mass of 1.
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
    }

    // A circle on its object's position.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class SpriteRenderer : Component
    {
        // No camera renders here: true unless the host clears it.
        public bool isVisible = true;
    }

    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
    }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip.name);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        // Set by the host: buttons pressed this frame, axes held.
        public static readonly HashSet<string> pressed = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    // Kept as key=value lines in persistentDataPath, read on first use.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        // A folder that the host sets.
        public static string persistentDataPath;
        public static void Quit() => Engine.Stopped = true;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float maxValue;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Max(0, Math.Min(value, maxValue));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    // The host's Engine.Loader builds the scene at the end of the frame, after every scene object is destroyed.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

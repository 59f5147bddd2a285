// Stand-in for the Unity engine, which can't be had here: only the members the game's scripts call,
// so that they build and run; whatever runs the frames (the example) sets the input, the frame time and the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }
    public class Collider : Component { }

    public class Camera : Component
    {
        public static Camera main;
    }

    public class Transform : Component
    {
        public Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        public void Rotate(Vector3 e) => eulerAngles = new Vector3(Angle(eulerAngles.x + e.x), Angle(eulerAngles.y + e.y), Angle(eulerAngles.z + e.z));
        static float Angle(float a) => (a % 360 + 360) % 360;
    }

    public class GameObject
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public string name, tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        // The newest scene's object of that name, as only one scene is loaded at a time.
        public static GameObject Find(string name) => scene.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> store = new Dictionary<string, int>();
        public static int GetInt(string key) => store.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => store[key] = value;
        public static void DeleteAll() => store.Clear();
    }

    public static class Input
    {
        // The key pressed and the key released in this frame, if any.
        public static string keyDown, keyUp;
        public static Vector3 mousePosition;
        public static bool GetKeyDown(string name) => name == keyDown;
        public static bool GetKeyUp(string name) => name == keyUp;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // Set by Quit: whatever runs the frames stops then.
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    public class Image : Component
    {
        float fill;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

// The scripts only name this namespace; a namespace exists in a built library only with a type in it.
namespace UnityEngine.SceneManagement { class SceneManager { } }

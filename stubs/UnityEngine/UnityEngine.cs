// A plain stand-in for the Unity engine, which can't run here: only the members that the game's
// scripts call, each doing the plain work they need, with no rendering, sound or physics solver.
// The host (example/) builds the scenes and runs the frames and contacts through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public Vector2 normalized => ((Vector3)this).normalized;
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(float f, Vector2 v) => new Vector2(f * v.x, f * v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        internal static bool down, held;
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            // Unity names a copy with "(Clone)" after the original's name; here the copy keeps the
            // name, so Find by name can match copies too.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
            return copy;
        }

        /// <summary>
        /// Removes the object at once; Unity destroys it only at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public static GameObject Find(string name) => Engine.scene.Find(o => o.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        // The way the object's x axis points.
        public Vector3 right = new Vector3(1, 0, 0);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

        // The screen is 800 x 600 pixels, 100 to a world unit, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (point.x - 400) / 100, at.y + (point.y - 300) / 100, at.z + point.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            // Adds force times deltaTime to the velocity at once, as for a mass of 1; Unity
            // applies the force in its next physics step, divided by the mass.
            velocity.x += force.x * Time.deltaTime;
            velocity.y += force.y * Time.deltaTime;
        }
    }

    public class Animator : Behaviour
    {
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// Play only sets the flag, with no clip, and it stays true until Stop; in Unity isPlaying
        /// turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider2D : Component
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    // The engine's part that the host calls: it builds scenes, runs frames and reports contacts.
    public static class Engine
    {
        public static Action<string> Build;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static string active, next;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new();
        static double now;

        // Takes the object out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject obj)
        {
            scene.Remove(obj);
            return obj;
        }

        public static void Frame(bool held, float x, float y, Action hostEvent = null)
        {
            Input.down = held && !Input.held;
            Input.held = held;
            Input.mousePosition = new Vector3(x, y, 0);
            Time.deltaTime = 0.02f;
            now += Time.deltaTime;
            StartScripts();
            hostEvent?.Invoke();
            foreach (MonoBehaviour script in Scripts().Where(started.Contains))
            {
                if (scene.Contains(script.gameObject))
                {
                    Call(script, "Update");
                }
            }
            foreach (var routine in routines.ToArray())
            {
                if (now >= routine.at - 1e-4 && scene.Contains(routine.owner.gameObject))
                {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.routine);
                }
            }
            // Moves each body by its velocity alone, with no gravity, drag or collisions, where
            // Unity's Rigidbody2D falls under gravity by default.
            foreach (Rigidbody2D body in scene.SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                Vector3 at = body.transform.position;
                body.transform.position = new Vector3(at.x + body.velocity.x * Time.deltaTime, at.y + body.velocity.y * Time.deltaTime, at.z);
            }
            if (next != null)
            {
                scene.Clear();
                routines.Clear();
                started.Clear();
                active = next;
                next = null;
                Build(active);
                StartScripts();
            }
        }

        // Calls OnTriggerEnter2D, or OnCollisionEnter2D with the contact's normal, on the scripts of obj.
        public static void Contact(GameObject obj, GameObject other, bool collision, Vector2 normal)
        {
            foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>())
            {
                if (collision)
                {
                    Call(script, "OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = normal } } });
                }
                else
                {
                    Call(script, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
                }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        static MonoBehaviour[] Scripts() => scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();

        static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts().Where(started.Add))
            {
                Call(script, "Start");
            }
        }

        static void Call(MonoBehaviour script, string method, params object[] args)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.next = name;
        public static Scene GetActiveScene() => new Scene { name = Engine.active };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

// A stand-in of the Unity engine's player loop, input, time, screen and scene loading. It runs the
// scripts frame by frame for a host program; it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The scene's GameObjects and the call that runs one frame.</summary>
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            StartNew();
            if (Time.timeScale > 0)
            {
                CallAll("FixedUpdate");
                MoveBodies();
                Touch();
            }
            CallAll("Update");
            Input.down.Clear();
            foreach (GameObject gameObject in destroys.Keys.ToList())
            {
                if ((destroys[gameObject] -= Time.deltaTime) <= 0)
                {
                    destroys.Remove(gameObject);
                    Objects.RemoveAll(o => IsWithin(o.transform, gameObject));
                }
            }
            // A new scene's Awake and Start run at once, before its first frame is shown.
            if (SceneManagement.SceneManager.LoadPending())
            {
                StartNew();
            }
        }

        internal static void Clear()
        {
            Objects.Clear();
            destroys.Clear();
            started.Clear();
            touching.Clear();
        }

        private static bool IsWithin(Transform transform, GameObject root)
        {
            return transform != null && (transform.gameObject == root || IsWithin(transform.parent, root));
        }

        private static List<T> Active<T>()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        /// <summary>Awake, then Start, once each; every Awake before any Start.</summary>
        private static void StartNew()
        {
            List<MonoBehaviour> fresh = Active<MonoBehaviour>().Where(started.Add).ToList();
            fresh.ForEach(b => Call(b, "Awake"));
            fresh.ForEach(b => Call(b, "Start"));
        }

        private static void CallAll(string methodName)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, methodName);
                }
            }
        }

        /// <summary>Calls the method by name, public or not, with the value when it takes one.</summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, Members);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>Gravity down to the floor at y = 0, then each body moves by its velocity.</summary>
        private static void MoveBodies()
        {
            foreach (Rigidbody body in Active<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                Vector3 position = body.transform.position + body.velocity * Time.deltaTime;
                if (position.y < 0)
                {
                    position.y = 0;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
                body.transform.position = position;
            }
        }

        /// <summary>OnTriggerStay to both sides of each touching pair with a trigger, OnTriggerExit
        /// once a pair no longer touches.</summary>
        private static void Touch()
        {
            List<SphereCollider> colliders = Active<SphereCollider>();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        a.gameObject.SendMessage("OnTriggerStay", b);
                        b.gameObject.SendMessage("OnTriggerStay", a);
                    }
                }
            }
            foreach ((SphereCollider a, SphereCollider b) in touching.Except(now))
            {
                Exit(a, b);
                Exit(b, a);
            }
            touching = now;
        }

        private static void Exit(Collider self, Collider other)
        {
            if (self.gameObject.activeInHierarchy)
            {
                self.gameObject.SendMessage("OnTriggerExit", other);
            }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>True during the one frame after the host presses the button.</summary>
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// <summary>The host holds the button down for the next frame.</summary>
        public static void Press(string buttonName) => down.Add(buttonName);

        /// <summary>The host holds the axis at the value until it sets it again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Time
    {
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>How the host builds each build index.</summary>
        public static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();
        private static int active;
        private static int? pending;

        /// <summary>Takes effect at the end of the frame; an index with no builder is not loaded.</summary>
        public static void LoadScene(int buildIndex) => pending = buildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        internal static bool LoadPending()
        {
            int? index = pending;
            pending = null;
            if (index == null || !Builders.TryGetValue(index.Value, out Action build))
            {
                return false;
            }
            Engine.Clear();
            active = index.Value;
            build();
            return true;
        }
    }
}

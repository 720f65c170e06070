// A stand-in for the Unity engine, not the engine: the host's side of it, which registers and loads
// scenes, runs frames in Unity's order and lists what the active scene shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static string activeScene, pendingScene;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<GameObject> hovered = new HashSet<GameObject>();

        /// <summary>
        /// Set by Application.Quit; the host stops on it.
        /// </summary>
        public static bool Quitting { get; internal set; }

        /// <summary>
        /// The active scene's objects that are active in hierarchy, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>
        /// Ends the game in play, persistent objects included, and clears the input.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            touching.Clear();
            hovered.Clear();
            pendingScene = null;
            Quitting = false;
            Application.targetFrameRate = -1;
            Input.Reset();
        }

        /// <summary>
        /// A GameObject kept outside the scene: never updated, found or touched; Instantiate copies it in.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        internal static Action Builder(string scene)
        {
            return builders.TryGetValue(scene, out var build) ? build
                : throw new ArgumentException($"Scene '{scene}' couldn't be loaded because it has not been registered");
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes what it built.
        /// </summary>
        public static void Load(string scene)
        {
            var build = Builder(scene);
            objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            touching.Clear();
            hovered.Clear();
            activeScene = scene;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            objects.SelectMany(o => o.components).ToList().ForEach(Awake);
        }

        /// <summary>
        /// One frame: Start, physics, contacts, the mouse, Update, a pending scene load, key-down edges.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var component in Objects.ToArray().SelectMany(o => o.components.ToArray()))
            {
                if (!component.started && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            }
            foreach (var body in Live<Rigidbody2D>())
            {
                body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * body.gravityScale * deltaTime);
                var position = body.transform.position;
                body.transform.position = new Vector3(position.x + body.velocity.x * deltaTime, position.y + body.velocity.y * deltaTime, position.z);
            }
            Touch();
            Mouse();
            foreach (var component in Objects.ToArray().SelectMany(o => o.components.ToArray()))
            {
                if (component.started && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    Call(component, "Update");
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            Input.EndFrame();
        }

        static T[] Live<T>() where T : Component
        {
            return Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
        }

        /// <summary>
        /// Sends enter and exit messages for the boxes that start or stop overlapping; at least one of
        /// the two objects must have a Rigidbody2D. There is no collision response.
        /// </summary>
        static void Touch()
        {
            var boxes = Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    if (a && b && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && a.Overlaps(b.transform.position, b.size))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Contact(a, b, "Enter");
                        }
                    }
                }
            }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && pair.Item1 && pair.Item2))
            {
                Contact(a, b, "Exit");
            }
            touching = now;
        }

        static void Contact(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            a.gameObject.SendMessage(message, trigger ? b : new Collision2D { gameObject = b.gameObject });
            b.gameObject.SendMessage(message, trigger ? a : new Collision2D { gameObject = a.gameObject });
        }

        /// <summary>
        /// OnMouseOver each frame to the objects whose box holds the mouse's world point, OnMouseExit
        /// once it leaves.
        /// </summary>
        static void Mouse()
        {
            var camera = Camera.main;
            var now = new HashSet<GameObject>();
            if (camera != null)
            {
                Vector2 point = camera.ScreenToWorldPoint(Input.mousePosition);
                foreach (var box in Live<Collider2D>().Where(box => box.Overlaps(point, Vector2.zero)))
                {
                    now.Add(box.gameObject);
                    box.gameObject.SendMessage("OnMouseOver");
                }
            }
            foreach (var left in hovered.Where(o => o && !now.Contains(o)))
            {
                left.SendMessage("OnMouseExit");
            }
            hovered = now;
        }

        internal static void Awake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
        }

        /// <summary>
        /// Calls a script's method; what it throws is written out and the frame goes on, as Unity logs it.
        /// </summary>
        internal static void Call(Component component, string method, object value = null)
        {
            var type = component.GetType();
            if (!methods.TryGetValue((type, method), out var found))
            {
                found = methods[(type, method)] = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (found == null || component.destroyed)
            {
                return;
            }
            try
            {
                found.Invoke(component, found.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Console.WriteLine($"{e.GetType().Name}: {e.Message}");
        }
    }
}

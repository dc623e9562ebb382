// Stand-in for Unity (not Unity's code): the player loop, time, input and scene loading.
// The host (the start, the tests) registers scene builders, opens a scene, presses keys and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame here is exactly 0.02 s of unscaled time, where Unity's frame time follows the
        /// real clock. The single 0.02 s physics step matches Unity's default fixed timestep.
        /// </summary>
        public const double step = 0.02;  // one frame and one physics step
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static double time, unscaled, fixedTime;
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static List<Routine> routines = new List<Routine>();
        static List<(GameObject obj, double at)> timed = new List<(GameObject, double)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static string nextScene;
        internal static AsyncOperation loading;
        static int frame;

        class Routine { public Component owner; public IEnumerator body; public double until; public int frame; }

        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Down for exactly the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Open(string scene)
        {
            Time.timeScale = 1;
            axes.Clear();
            pressed.Clear();
            Lay(scene);
        }

        static void Lay(string scene)
        {
            foreach (var o in objects) o.destroyed = true;
            objects = new List<GameObject>();
            routines.Clear();
            timed.Clear();
            contacts.Clear();
            nextScene = null;
            loading = null;
            scenes[scene]();
            foreach (var o in objects.ToArray()) Awaken(o);
        }

        internal static void Awaken(GameObject o)
        {
            o.SendMessage("Awake");
            foreach (var a in o.GetComponents<Animator>()) StartCoroutine(a, a.Events());
        }

        internal static void Destroy(GameObject o, float t)
        {
            if (t <= 0) o.destroyed = true;
            else timed.Add((o, time + t));
        }

        public static void Frame()
        {
            frame++;
            unscaled += step;
            Time.deltaTime = (float)step * Time.timeScale;
            time += step * Time.timeScale;
            down = pressed;
            pressed = new HashSet<KeyCode>();

            var live = Live();
            foreach (var o in live.Where(o => !o.started))
            {
                o.started = true;
                o.SendMessage("Start");
            }
            while (fixedTime + step <= time + 1e-6)
            {
                fixedTime += step;
                foreach (var o in live) o.SendMessage("FixedUpdate");
                Physics();
            }
            foreach (var o in live) o.SendMessage("Update");

            foreach (var r in routines.ToArray())
                if (r.owner.gameObject.destroyed) routines.Remove(r);
                else if (frame >= r.frame && time >= r.until - 1e-6) Resume(r);

            foreach (var t in timed.Where(t => time >= t.at - 1e-6).ToArray())
            {
                t.obj.destroyed = true;
                timed.Remove(t);
            }
            objects.RemoveAll(o => o.destroyed);

            // A load held back (allowSceneActivation false) stalls every load behind it.
            if (loading != null && loading.allowSceneActivation) nextScene = loading.sceneName;
            if (nextScene != null && loading?.allowSceneActivation != false) Lay(nextScene);
        }

        static GameObject[] Live() => objects.Where(o => o.activeSelf && !o.destroyed).ToArray();

        internal static void StartCoroutine(Component owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame + 1;
            r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void Physics()
        {
            var live = Live();
            foreach (var body in live.SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity.y -= 9.81f * (float)step;
                body.transform.position = (Vector2)body.transform.position + body.velocity * (float)step;
            }

            // A trigger begins when two enabled colliders of different objects start to overlap.
            var colliders = live.SelectMany(o => o.GetComponents<CircleCollider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                {
                    if (a.gameObject == b.gameObject || Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b)) || !a.enabled || !b.enabled) continue;
                    // Any two overlapping enabled circle colliders raise OnTriggerEnter2D here,
                    // since there is no isTrigger flag; Unity sends trigger messages only when at
                    // least one collider is a trigger.
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                }
            contacts = now;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float unscaledTime => (float)Engine.unscaled;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Only six keys exist here; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { Escape, Mouse0, Mouse1, Joystick1Button0, Joystick1Button1, Joystick1Button7 }

    public static class Input
    {
        public static float GetAxis(string axisName) => Engine.axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string sceneName;
    }
}

namespace UnityEngine.SceneManagement
{
    // A load takes place at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { sceneName = sceneName };
    }
}

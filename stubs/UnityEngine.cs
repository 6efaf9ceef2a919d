// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): only the members that
// src/ calls, written from those callers, plus Engine, the host side that loads scenes built in code
// and runs the frames. Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Only a GameObject can be cloned here (a component throws InvalidCastException) and the
        /// rotation is ignored; Unity also clones the object of a component passed in and applies
        /// the rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).copy();
            clone.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Anything but a GameObject is ignored here, where Unity would remove a component passed
        /// in.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.destroy(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        bool mIsPrefab;

        /// <summary>
        /// A prefab is kept out of the scene; Instantiate puts an active clone of it in.
        /// </summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            mIsPrefab = prefab;
            transform = AddComponent<Transform>();
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && !o.destroyed && o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            attach(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent and children are not made
        /// inactive with their parent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        void attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (!mIsPrefab && !Engine.building)
            {
                Engine.send(component, "Awake");
            }
        }

        internal GameObject copy()
        {
            GameObject clone = new GameObject(name + "(Clone)", true) { tag = tag };
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                clone.attach(component.copy());
            }
            clone.mIsPrefab = false;
            Engine.objects.Add(clone);
            clone.components.ForEach(c => Engine.send(c, "Awake"));
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => GetComponent<Renderer>();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// position is the world position: moving a parent does not move its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform mParent;
        readonly List<Transform> mChildren = new List<Transform>();

        public Transform parent
        {
            set
            {
                mParent?.mChildren.Remove(this);
                mParent = value;
                value?.mChildren.Add(this);
            }
        }

        /// <summary>
        /// Matches a direct child's name only; Unity also follows a path such as a/b.
        /// </summary>
        public Transform FindChild(string name) => mChildren.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => mChildren.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.send(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(repeat(methodName, time, repeatRate));

        IEnumerator repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 halfSize => new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);

        /// <summary>
        /// True when a box of the given half size around the point overlaps this box.
        /// </summary>
        internal bool touches(Vector2 point, Vector2 reach) =>
            Math.Abs(point.x - transform.position.x) <= halfSize.x + reach.x && Math.Abs(point.y - transform.position.y) <= halfSize.y + reach.y;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Keeps the triggers and integers it is given.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && !o.destroyed)?.GetComponent<Camera>();

        /// <summary>
        /// Returns the screen point unchanged; Unity maps it through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random mRandom = new System.Random();

        public static int Range(int min, int max) => mRandom.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>
    /// The host sets the input for the next frame; keys and button edges last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool mHeld, mDown, mUp;
        static readonly HashSet<string> mKeys = new HashSet<string>();

        public static bool GetMouseButtonDown(int button) => button == 0 && mDown;
        public static bool GetMouseButton(int button) => button == 0 && mHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mUp;
        public static bool GetKeyDown(string name) => mKeys.Contains(name);

        public static void PressKey(string name) => mKeys.Add(name);

        public static void SetMouseButton(bool pressed)
        {
            mDown = pressed && !mHeld;
            mUp = !pressed && mHeld;
            mHeld = pressed;
        }

        internal static void endFrame()
        {
            mKeys.Clear();
            mDown = mUp = false;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only the point test that src/ makes (a zero direction): every enabled collider holding the point.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Engine.colliders().Where(c => c.touches(origin, Vector2.zero)).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a script does not add the component it names, as Unity
        /// does.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    /// <summary>
    /// The host side: scenes are registered by name and built in code; the host sets the input and
    /// steps the frames.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        static readonly List<Routine> mRoutines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> mTouching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static GameObject mMouseTarget;
        static double mTime;
        static int mFrame;

        public static void Register(string name, Action build) => mScenes[name] = build;

        /// <summary>
        /// Every object goes and the named scene is built; its components get Awake once the builder
        /// has set their fields.
        /// </summary>
        public static void Load(string name)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            mRoutines.Clear();
            mTouching.Clear();
            mMouseTarget = null;
            pendingLevel = null;
            building = true;
            mScenes[name]();
            building = false;
            foreach (GameObject gameObject in objects.ToList())
            {
                gameObject.components.ForEach(c => send(c, "Awake"));
            }
        }

        public static void Step(float realSeconds)
        {
            mFrame++;
            Time.deltaTime = realSeconds * Time.timeScale;
            List<MonoBehaviour> live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                send(behaviour, "Start");
            }

            List<BoxCollider2D> boxes = colliders().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two enabled boxes send OnTriggerEnter2D to both objects on the first
                    // frame they overlap, with no Rigidbody2D or isTrigger needed as Unity
                    // requires, and no exit message is ever sent.
                    if (boxes[i].touches(boxes[j].transform.position, boxes[j].halfSize) && touching.Add((boxes[i], boxes[j])) && !mTouching.Contains((boxes[i], boxes[j])))
                    {
                        sendAll(boxes[i].gameObject, "OnTriggerEnter2D", boxes[j]);
                        sendAll(boxes[j].gameObject, "OnTriggerEnter2D", boxes[i]);
                    }
                }
            }
            mTouching = touching;

            // The camera maps screen points one to one, so the mouse position is the world point.
            if (Input.GetMouseButtonDown(0))
            {
                mMouseTarget = Physics2D.RaycastAll(Input.mousePosition, Vector2.zero).Select(h => h.collider.gameObject).LastOrDefault();
                sendAll(mMouseTarget, "OnMouseDown");
            }
            if (!Input.GetMouseButton(0))
            {
                mMouseTarget = null;
            }
            sendAll(mMouseTarget, "OnMouseDrag");

            live.Where(b => !b.gameObject.destroyed).ToList().ForEach(b => send(b, "Update"));

            mTime += Time.deltaTime;
            foreach (Routine routine in mRoutines.ToList())
            {
                if (routine.owner.gameObject.destroyed)
                {
                    mRoutines.Remove(routine);
                }
                else if (routine.frame < mFrame && mTime >= routine.resumeAt - 1e-6)
                {
                    advance(routine);
                }
            }
            Go.update(Time.deltaTime);

            foreach (GameObject gameObject in objects.Where(o => o.destroyed).ToList())
            {
                objects.Remove(gameObject);
                gameObject.transform.parent = null;
            }
            Input.endFrame();
            if (pendingLevel != null)
            {
                Load(pendingLevel);
            }
        }

        internal static IEnumerable<BoxCollider2D> colliders() =>
            objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        internal static void destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform)
            {
                destroy(child.gameObject);
            }
        }

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            mRoutines.Add(routine);
            advance(routine);
        }

        static void advance(Routine routine)
        {
            routine.frame = mFrame;
            if (!routine.body.MoveNext())
            {
                mRoutines.Remove(routine);
            }
            else
            {
                routine.resumeAt = mTime + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            }
        }

        /// <summary>
        /// Calls a message by name on a script, private ones too, and returns what it returns.
        /// </summary>
        internal static object send(Component target, string message, params object[] args)
        {
            MethodInfo method = target is MonoBehaviour ? target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            return method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        static void sendAll(GameObject target, string message, params object[] args) =>
            target?.components.ToList().ForEach(c => send(c, message, args));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

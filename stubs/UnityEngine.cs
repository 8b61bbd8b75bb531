// Stand-in for the Unity engine: only the members that the game's scripts call, plus the frame step
// and scene loading (Engine) that the host drives. Plain: no rendering, no real physics, no path finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float f) => N.Vector3.Multiply(a, f);
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        const float Deg = MathF.PI / 180;
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static readonly Quaternion identity = new(N.Quaternion.Identity);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
        public static Quaternion Inverse(Quaternion a) => new(N.Quaternion.Inverse(a.q));
        public static Quaternion Euler(Vector3 e) => new(N.Quaternion.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg));
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = N.Vector3.Normalize(forward);
            var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
            var u = N.Vector3.Cross(f, r);
            return new(N.Quaternion.CreateFromRotationMatrix(new(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            var angle = 2 * MathF.Acos(Math.Min(MathF.Abs(N.Quaternion.Dot(from.q, to.q)), 1)) / Deg;
            return angle == 0 ? to : Slerp(from, to, maxDegreesDelta / angle);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        /// <summary>
        /// The generator has a fixed seed, so every run draws the same sequence, unlike Unity,
        /// whose Random is seeded differently each start.
        /// </summary>
        static readonly System.Random random = new(1);
        public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1, time;
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Escape, Delete }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new(), pressed = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>The host presses or releases a key; a press counts as "down" for one frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) held.Remove(key);
            else if (held.Add(key)) pressed.Add(key);
        }
        internal static void EndFrame() => pressed.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loaded;
        public static string loadedLevelName => Engine.scenes[Engine.loaded].name;
        public static void LoadLevel(int index) => Engine.requested = index;
        public static void LoadLevel(string name) => Engine.requested = Engine.scenes.FindIndex(s => s.name == name);
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    public static class PlayerPrefs
    {
        // Nothing in the game saves preferences, so there is nothing to wipe here.
        public static void DeleteAll() { }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj, float t = 0)
        {
            // Even without a delay the object goes at the end of the frame, after this frame's updates.
            Engine.doomed.Add((obj, Time.time + t));
        }

        /// <summary>Copies a game object with its children and components; references inside the copy point into it.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            // Only a GameObject can be copied here, since the cast throws for a component; Unity's
            // Instantiate also accepts a component and clones its object.
            var copy = ((GameObject)original).Copy(map);
            foreach (var clone in map.Values)
                for (var type = clone.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(clone);
                        if (value is List<Transform> children) field.SetValue(clone, children.Select(c => (Transform)map[c]).ToList());
                        else if (value is Object && map.TryGetValue(value, out var inner)) field.SetValue(clone, inner);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new();

        /// <summary>A new object joins the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

        /// <summary>Takes this object and its children out of the scene, to be used as a prefab by Instantiate.</summary>
        public void MakePrefab()
        {
            Engine.objects.Remove(this);
            foreach (var child in transform.children) child.gameObject.MakePrefab();
        }

        internal void SendMessage(string message, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(message, args);
        }

        internal void Remove()
        {
            if (destroyed) return;
            SendMessage("OnDestroy");
            destroyed = true;
            Engine.objects.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.components = components.Select(c => (Component)(map[c] = c.Clone())).ToList();
            Engine.objects.Add(copy);
            foreach (var child in transform.children) child.gameObject.Copy(map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        internal object Clone() => MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Call(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (worldPosition, worldRotation) = (position, rotation);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                (position, rotation) = (worldPosition, worldRotation);
            }
        }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>A force acting for one physics step on a body of mass 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * Engine.frameTime;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class BoxCollider : Component
    {
        public Vector3 center, size = new(1, 1, 1);
        internal bool Contains(Vector3 point)
        {
            var d = N.Vector3.Abs(Quaternion.Inverse(transform.rotation) * (point - transform.position) - center);
            return d.X <= size.x / 2 && d.Y <= size.y / 2 && d.Z <= size.z / 2;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public int timesPlayed;
        // No clip ends here, so a source that was played stays playing.
        public bool isPlaying;
        public void Play() => (timesPlayed, isPlaying) = (timesPlayed + 1, true);
    }

    public class Animation : Component
    {
        public string playing;
        public void Play(string animation) => playing = animation;
    }

    /// <summary>
    /// The engine's player loop and scene manager, driven by the host: it registers the scenes under
    /// their build index, loads one and steps frames of a fixed length.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static bool quit;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(string name, Action build)> scenes = new();
        internal static readonly List<(Object obj, float at)> doomed = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();
        static readonly HashSet<(GameObject, GameObject)> touching = new();
        internal static int loaded;
        internal static int? requested;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Load(int index)
        {
            foreach (var o in objects.ToArray()) o.Remove();
            doomed.Clear();
            routines.Clear();
            requested = null;
            loaded = index;
            scenes[index].build();
            StartNew();
        }

        public static void Step()
        {
            Time.time += Time.deltaTime;
            StartNew();
            // FixedUpdate runs exactly once per frame here. Unity runs it as often as its fixed
            // timestep fits the elapsed time, which can be zero or several times.
            Send("FixedUpdate");
            Move();
            Send("Update");
            foreach (var r in routines.Where(r => Time.time >= r.at).ToArray())
            {
                routines.Remove(r);
                if (!r.owner.gameObject.destroyed) Resume(r.owner, r.routine);
            }
            // Only game objects can be destroyed here, since the removal casts to GameObject;
            // Unity's Destroy also removes a single component.
            foreach (var d in doomed.Where(d => Time.time >= d.at).ToArray())
            {
                doomed.Remove(d);
                ((GameObject)d.obj).Remove();
            }
            Input.EndFrame();
            if (requested is int level) Load(level);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>Start runs once before a behaviour's first update; a loaded scene starts before the user can act.</summary>
        static void StartNew()
        {
            // Awake and OnEnable are never sent here, unlike Unity, which calls them before Start.
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
        }

        static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && !b.gameObject.destroyed) b.Call(message);
        }

        /// <summary>Agents walk straight to their destination; bodies move by their velocity and collide with boxes.</summary>
        static void Move()
        {
            foreach (var o in objects.ToArray())
            {
                if (o.destroyed) continue;
                var agent = o.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled && agent.destination is Vector3 target)
                {
                    N.Vector3 way = target - o.transform.position;
                    var step = agent.speed * Time.deltaTime;
                    o.transform.position = way.Length() <= step ? target : o.transform.position + (Vector3)(N.Vector3.Normalize(way) * step);
                }
                var body = o.GetComponent<Rigidbody>();
                if (body == null) continue;
                // Bodies fall under no gravity here, unlike Unity, where a Rigidbody uses gravity
                // unless useGravity is off.
                o.transform.position += body.velocity * Time.deltaTime;
                foreach (var other in objects.ToArray())
                {
                    var box = other.GetComponent<BoxCollider>();
                    if (box == null || other == o || o.destroyed) continue;
                    // Only the body's position point is tested against boxes, and the moving
                    // object needs no collider. Unity reports OnCollisionEnter only between two
                    // colliders.
                    if (!box.Contains(o.transform.position)) touching.Remove((o, other));
                    else if (touching.Add((o, other)))
                    {
                        o.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
                        other.SendMessage("OnCollisionEnter", new Collision { gameObject = o });
                    }
                }
            }
        }
    }
}

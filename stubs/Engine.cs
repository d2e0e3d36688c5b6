// Stand-in for the Unity engine, not Unity: objects, components, the frame loop, scenes and prefs,
// only as far as the game's scripts call them. Host is the part that Unity's player does: it loads
// the scenes that the program registers and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, null, copies);
            foreach (var component in copies.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object reference && copies.TryGetValue(reference, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Awaken();
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        public static void Destroy(Object o)
        {
            Host.doomed.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o as GameObject ?? ((Component)o).gameObject).kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.objects.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unlike Unity, activating runs no Awake or OnEnable, so a
            // behaviour that was inactive at load gets Start on a later frame without ever getting
            // Awake.
            active = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Host.building && component is MonoBehaviour behaviour)
            {
                behaviour.Awaken();
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            // Inactive objects are searched here too, while Unity's GetComponentInChildren returns
            // only components on active objects.
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string method, object value)
        {
            // A message that no method receives is dropped silently here, while Unity by default
            // logs an error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(method, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted here and gives null when no active object carries it;
            // Unity throws for a tag that is not defined.
            return Host.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        /// <summary>
        /// Only the object's own flag is checked, so a behaviour under an inactive parent still
        /// gets Start and Update here; Unity goes by whether the object is active in the hierarchy.
        /// </summary>
        internal bool Runs => this && enabled && gameObject.activeSelf;

        internal void Awaken()
        {
            if (!awoken && gameObject.activeSelf)
            {
                awoken = true;
                Call("Awake");
            }
        }

        internal void Call(string method, object value = null)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                methods[key] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info?.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { value });
        }

        public void Invoke(string method, float time)
        {
            Host.invokes.Add((this, method, Host.time + time));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        Vector3 angles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var kept = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = kept;
            }
        }

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here and only offsets are added; Unity
            // applies both when turning local into world positions.
            get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
            set { localPosition = parentTransform ? value - parentTransform.position : value; }
        }

        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(value.x, value.y, (value.z % 360 + 360) % 360); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = angles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 right => new Vector3((float)Math.Cos(angles.z * Math.PI / 180), (float)Math.Sin(angles.z * Math.PI / 180), 0);
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool building;
        internal static float time;
        static (string name, Action build)[] scenes;

        // Starts the game afresh with the scenes in build order, and loads the first.
        public static void Start(params (string name, Action build)[] buildOrder)
        {
            foreach (var o in objects.ToArray())
            {
                Kill(o);
            }
            invokes.Clear();
            nextFrame.Clear();
            doomed.Clear();
            time = 0;
            Time.timeScale = 1;
            scenes = buildOrder;
            Load(0);
        }

        internal static void Load(int index)
        {
            foreach (var o in objects.Where(o => !o.kept).ToArray())
            {
                Kill(o);
            }
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var behaviour in Behaviours())
            {
                behaviour.Awaken();
            }
            foreach (var behaviour in Behaviours().Where(b => b))
            {
                behaviour.Call("OnLevelWasLoaded", index);
            }
        }

        internal static int Find(string scene)
        {
            return Array.FindIndex(scenes, s => s.name == scene);
        }

        // Takes a scene object out of the running scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var child in root.transform.children)
            {
                Prefab(child.gameObject);
            }
            return root;
        }

        public static void Frame(float seconds = 1f / 60)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in due)
            {
                action();
            }
            foreach (var behaviour in Behaviours().Where(b => b.Runs && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Physics advances once a frame by the frame's scaled delta, where Unity steps 2D
            // physics at a fixed interval, zero or more times a frame.
            Physics2D.Step(Time.deltaTime);
            foreach (var behaviour in Behaviours().Where(b => b.Runs))
            {
                behaviour.Call("Update");
            }
            foreach (var invoke in invokes.Where(i => i.time <= time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.target)
                {
                    invoke.target.Call(invoke.method);
                }
            }
            foreach (var o in doomed.ToArray())
            {
                if (o is GameObject gameObject)
                {
                    Kill(gameObject);
                }
                else if (o is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            doomed.Clear();
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (var component in o.components)
            {
                component.destroyed = true;
            }
            foreach (var child in o.transform.children)
            {
                Kill(child.gameObject);
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(int index)
        {
            Host.Load(index);
        }

        public static void LoadLevel(string name)
        {
            Host.Load(Host.Find(name));
        }
    }

    // The player's prefs, kept in a plain file of "key=value" lines: $PLAYER_PREFS, else playerprefs.txt in the current folder.
    public static class PlayerPrefs
    {
        static string Path => Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt";

        static Dictionary<string, string> Read()
        {
            return File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Write(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out var value) && int.TryParse(value, out var result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value.ToString());
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}

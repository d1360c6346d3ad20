// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): scripts get their messages by name, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object marked by Destroy still counts as existing and compares unequal to null here,
    /// unlike Unity, where a destroyed object equals null and tests false.
    /// </summary>
    public class Object
    {
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>True for an object that exists, as in `if (!Physics2D.OverlapCircle(...))`.</summary>
        public static implicit operator bool(Object exists) { return exists != null; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.components.Clear();
            foreach (Component part in source.components)
            {
                Component clone = (Component)part.MemberwiseClone();
                clone.gameObject = copy;
                clone.ResetState();
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.localPosition = source.transform.position;
            copy.SetActive(source.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Destroying a component marks its whole GameObject destroyed here, unlike Unity, which
        /// removes only that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject ?? ((Component)obj).gameObject).destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, destroyed, kept;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T part = new T { gameObject = this };
            if (part is Transform tform && transform != null)
            {
                components.Remove(transform);
                transform = tform;
            }
            components.Add(part);
            if (live && part is MonoBehaviour script)
                script.Wake();
            return part;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where this object or a child changed state.</summary>
        internal void Refresh()
        {
            bool now = activeInHierarchy && !Engine.building;
            if (now != live)
            {
                live = now;
                foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
                {
                    if (now) script.Wake();
                    else script.Sleep();
                }
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        internal void SendAll(string message, object arg = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
                if (live) script.Send(message, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        internal virtual void ResetState() { }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.live && this is MonoBehaviour script)
                    script.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private List<Coroutine> _routines = new List<Coroutine>();
        private List<Coroutine> _invokes = new List<Coroutine>();
        private bool _awoken;
        internal bool started;

        internal override void ResetState()
        {
            _routines = new List<Coroutine>();
            _invokes = new List<Coroutine>();
            _awoken = started = false;
        }

        /// <summary>Calls the script's method of that name, private or public, if it has one.</summary>
        internal void Send(string message, object arg = null)
        {
            MethodInfo method;
            if (!_messages.TryGetValue((GetType(), message), out method))
                _messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Send("Awake");
            }
            if (enabled && gameObject.live)
                Send("OnEnable");
        }

        internal void Sleep()
        {
            if (enabled)
                Send("OnDisable");
            _routines.Clear();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Start(_routines, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { _routines.Remove(routine); }
        public void StopAllCoroutines() { _routines.Clear(); }

        public void Invoke(string methodName, float time) { Start(_invokes, Invoking(methodName, time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Start(_invokes, Invoking(methodName, time, repeatRate)); }
        public void CancelInvoke() { _invokes.Clear(); }

        private IEnumerator Invoking(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Send(methodName);
                if (repeatRate < 0) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        private static Coroutine Start(List<Coroutine> list, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine };
            list.Add(co);
            if (!co.Step())
                list.Remove(co);
            return co;
        }

        /// <summary>Resumes the due invokes, then the due coroutines, each once a frame.</summary>
        internal void RunRoutines()
        {
            foreach (List<Coroutine> list in new[] { _invokes, _routines })
                foreach (Coroutine co in list.ToArray())
                    if (gameObject.live && list.Contains(co) && co.frame != Engine.frameCount && Time.time >= co.resumeAt && !co.Step())
                        list.Remove(co);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;

        internal bool Step()
        {
            frame = Engine.frameCount;
            if (!routine.MoveNext())
                return false;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored here, so no component is added, unlike Unity, which adds the
        /// required component when the script is added to an object.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}

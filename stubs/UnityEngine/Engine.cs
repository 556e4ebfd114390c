/*
 * Stand-in for the Unity engine (UnityEngine): the host surface that the player and the tests drive
 * (register a scene builder, load a level, run one frame), and the life cycle it runs: Awake,
 * OnEnable, Start, Update, coroutines and Invoke, LateUpdate, the end of the frame, Destroy with
 * OnDestroy and LoadLevel, in Unity's order. There is no renderer, physics engine, editor or
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly List<KeyValuePair<double, Action>> endOfFrame = new List<KeyValuePair<double, Action>>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int deferWake;
        internal static int pendingLevel = -1;

        /// <summary>The builder makes the scene of that level index in code.</summary>
        public static void RegisterScene(int level, Action build)
        {
            builders[level] = build;
        }

        /// <summary>
        /// Destroys the scene's objects and builds the level's scene; once the builder returns, its
        /// active scripts wake in creation order (Awake, then OnEnable).
        /// </summary>
        public static void LoadLevel(int level)
        {
            foreach (Component c in components.ToArray())
                Destroyed(c);
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            doomed.Clear();
            pendingLevel = -1;
            Application.loadedLevel = level;
            deferWake++;
            try
            {
                builders[level]();
            }
            finally
            {
                deferWake--;
            }
            WakePending();
        }

        /// <summary>
        /// One frame of step seconds: Start of the scripts not yet started, Update, coroutine and
        /// Invoke steps, LateUpdate, the actions due at the end of the frame, then the destroyed
        /// objects go, then a pending LoadLevel.
        /// </summary>
        public static void RunFrame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += step;
            Time.renderedFrameCount++;
            foreach (MonoBehaviour m in Scripts())
                if (!m.started && m.awoken && Live(m))
                {
                    m.started = true;
                    Send(m, "Start", null);
                }
            Message("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed)
                    coroutines.Remove(c);
                else if (c.owner.gameObject.activeInHierarchy && Time.time >= c.resumeAt && Time.renderedFrameCount >= c.resumeFrame)
                    Step(c);
            }
            Message("LateUpdate");
            foreach (KeyValuePair<double, Action> due in endOfFrame.Where(a => a.Key <= Time.realtime).ToArray())
            {
                endOfFrame.Remove(due);
                due.Value();
            }
            foreach (Object o in doomed.ToArray())
                Remove(o);
            doomed.Clear();
            if (pendingLevel >= 0)
                LoadLevel(pendingLevel);
        }

        /// <summary>The scene's objects that have no parent.</summary>
        public static GameObject[] RootObjects()
        {
            return objects.Where(go => go.transform.parent == null).ToArray();
        }

        private static MonoBehaviour[] Scripts()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }

        private static bool Live(MonoBehaviour m)
        {
            return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
        }

        private static void Message(string name)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && Live(m))
                    Send(m, name, null);
        }

        /// <summary>
        /// The action runs at the end of the first frame that ends seconds or more of real time from
        /// now, as a screenshot is written or a plug-in answers.
        /// </summary>
        internal static void AtEndOfFrame(float seconds, Action action)
        {
            endOfFrame.Add(new KeyValuePair<double, Action>(Time.realtime + seconds, action));
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
        }

        /// <summary>Components are made through their non-public constructors too.</summary>
        internal static Component Add(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (deferWake == 0 && c is MonoBehaviour && go.activeInHierarchy)
                Wake((MonoBehaviour)c);
            return c;
        }

        private static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake", null);
            }
            if (m.enabled)
                Send(m, "OnEnable", null);
        }

        private static void WakePending()
        {
            foreach (MonoBehaviour m in Scripts())
                if (!m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
                    Wake(m);
        }

        /// <summary>The object has become active in the hierarchy: it and its active children wake.</summary>
        internal static void Activated(GameObject go)
        {
            if (deferWake > 0)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour)
                    Wake((MonoBehaviour)c);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Activated(child.gameObject);
        }

        /// <summary>
        /// Calls the script's method of that name, whatever its visibility, the most derived one
        /// where a class and its base both declare it. False when the script has no such method.
        /// </summary>
        internal static bool Send(MonoBehaviour m, string name, object value)
        {
            MethodInfo method = Method(m.GetType(), name);
            if (method == null)
                return false;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        private static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            if (messages.TryGetValue((type, name), out found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
            messages[(type, name)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// Runs the coroutine to its next yield: WaitForSeconds waits that much scaled game time,
        /// anything else one frame.
        /// </summary>
        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
            c.resumeFrame = wait != null ? 0 : Time.renderedFrameCount + 1;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                doomed.Add(obj);
        }

        private static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                Destroyed(c);
                return;
            }
            foreach (Transform child in go.transform)
                Remove(child.gameObject);
            foreach (Component c in go.components)
            {
                components.Remove(c);
                Destroyed(c);
            }
            if (go.transform.parent != null)
                go.transform.parent = null;
            objects.Remove(go);
            go.destroyed = true;
        }

        /// <summary>A script that woke hears OnDestroy as it goes.</summary>
        private static void Destroyed(Component c)
        {
            var m = c as MonoBehaviour;
            if (m != null && m.awoken && !m.destroyed)
                Send(m, "OnDestroy", null);
            c.destroyed = true;
        }

        /// <summary>
        /// Copies the object with its children and components, field values too, pointing every
        /// field that referred into the original's hierarchy at the copy's counterpart. The copy
        /// has no parent and keeps the original's activeSelf; its active scripts wake at once.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            deferWake++;
            try
            {
                copy = Copy(original, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally
            {
                deferWake--;
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            WakePending();
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
                copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
                if (!(c is Transform))
                    map[c] = Add(copy, c.GetType());
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
                return mapped;
            var array = value as Array;
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                return value;
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
                copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}

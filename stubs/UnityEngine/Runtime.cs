// Stand-in for the Unity engine: the small runtime that runs the scripts as Unity would. The host
// registers scenes in build order and drives frames; each frame advances simulated time by a fixed
// step and runs physics, Start, Update, the stand-ins' deferred work, Invoke, coroutines, and then
// a pending scene load. A script's exception is logged as Unity's console logs it and the frame
// goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityStandIn
{
    public static class Engine
    {
        public const float Step = 0.02f;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> building;
        static int suspended;
        static int pendingScene = -1;

        static int FrameCount { get; set; }
        public static int SceneIndex { get; private set; }
        public static string SceneName { get { return scenes[SceneIndex].Key; } }
        public static bool QuitRequested { get; set; }

        // ---- the host's side ----

        // Drops every object, scene, timer and pending call, so the next launch starts clean.
        public static void Reset()
        {
            scenes.Clear();
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            later.Clear();
            toDestroy.Clear();
            contacts.Clear();
            Input.down.Clear();
            Input.wasDown.Clear();
            Input.pressed.Clear();
            Input.released.Clear();
            Input.axes.Clear();
            Time.Reset();
            building = null;
            suspended = 0;
            pendingScene = -1;
            FrameCount = 0;
            SceneIndex = 0;
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Opens the prefs file and builds the first scene.
        public static void Launch(string prefsFile)
        {
            PlayerPrefs.Open(prefsFile);
            Build(0);
        }

        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - Step / 2;
            while (Time.unscaledTime < end && !QuitRequested)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            FrameCount++;
            Time.unscaledTime += Step;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            if (Time.deltaTime > 0)
            {
                Physics();
            }
            StartPending();
            // Only Update is sent here. Unity also sends FixedUpdate to scripts before each
            // physics step and LateUpdate after every Update has run, and this loop sends neither.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.onEnableSent && !mb.destroyed)
                {
                    Send(mb, "Update");
                }
            }
            RunLater();
            RunInvokes();
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.ready())
                {
                    Advance(co);
                }
            }
            foreach (GameObject go in toDestroy.ToArray())
            {
                Unload(new[] { go });
            }
            toDestroy.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Unload(objects.Where(go => !Root(go).dontDestroyOnLoad).ToArray());
                Build(index);
            }
            // Prefs are written out after every frame. Unity writes PlayerPrefs to disk only when
            // PlayerPrefs.Save is called or the application quits.
            PlayerPrefs.Save();
        }

        // Runs an action of a stand-in on a later frame, whatever the time scale.
        public static void Later(Action action, int frames = 1)
        {
            later.Add(new KeyValuePair<int, Action>(FrameCount + frames, action));
        }

        // Keeps a host-built object and its children out of the scene until they are instantiated.
        public static void Prefab(GameObject root)
        {
            root.prefab = true;
            foreach (Transform child in root.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                Input.down.Add(key);
            }
            else
            {
                Input.down.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(go => go.transform.parent == null).ToArray();
        }

        public static IEnumerable<KeyValuePair<string, string>> Prefs()
        {
            return PlayerPrefs.All();
        }

        public static void Print(string line)
        {
            Console.WriteLine(line);
        }

        // ---- the scripts' side ----

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects;
        }

        internal static int SceneBuildIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
            return index;
        }

        internal static void LoadScene(int index)
        {
            pendingScene = index;
        }

        internal static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        static void Build(int index)
        {
            SceneIndex = index;
            building = new List<GameObject>();
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            List<GameObject> built = building;
            building = null;
            Register(built);
        }

        // Makes objects part of the scene, then sends Awake and OnEnable in creation order.
        static void Register(List<GameObject> created)
        {
            foreach (GameObject go in created)
            {
                if (!go.prefab)
                {
                    go.live = true;
                    objects.Add(go);
                    behaviours.AddRange(go.components.OfType<MonoBehaviour>());
                }
            }
            foreach (GameObject go in created)
            {
                if (go.live && go.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Wake(mb);
                    }
                }
            }
        }

        internal static void Created(GameObject go)
        {
            if (suspended > 0)
            {
                return;
            }
            if (building != null)
            {
                building.Add(go);
            }
            else
            {
                Register(new List<GameObject> { go });
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (component.gameObject.live && component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (!go.live)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    Disable(mb);
                    coroutines.RemoveAll(co => co.owner == mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mb && mb.gameObject.live && mb.gameObject.activeInHierarchy)
            {
                if (mb.enabled)
                {
                    Wake(mb);
                }
                else
                {
                    Disable(mb);
                }
            }
        }

        static void StartPending()
        {
            while (true)
            {
                MonoBehaviour[] pending = behaviours.Where(mb => !mb.started && mb.onEnableSent && !mb.destroyed).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.started && mb.onEnableSent && !mb.destroyed)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo MethodOf(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= parameters);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo method;
            if (!methods.TryGetValue((mb.GetType(), name), out method))
            {
                method = MethodOf(mb.GetType(), name, 1);
                methods[(mb.GetType(), name)] = method;
            }
            if (method != null)
            {
                Call(mb, method, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }

        static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e)
        {
            Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void RunLater()
        {
            KeyValuePair<int, Action>[] due = later.Where(l => l.Key <= FrameCount).ToArray();
            later.RemoveAll(l => l.Key <= FrameCount);
            foreach (var action in due)
            {
                try
                {
                    action.Value();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.Where(e => e.due <= Time.time).OrderBy(e => e.due).ToArray())
            {
                if (!invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.repeat > 0)
                {
                    entry.due += entry.repeat;
                }
                else
                {
                    invokes.Remove(entry);
                }
                MethodInfo method = MethodOf(entry.owner.GetType(), entry.method, 0);
                if (method == null)
                {
                    Print("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                    continue;
                }
                Call(entry.owner, method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.ready = Until(current);
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static Func<bool> Until(object instruction)
        {
            if (instruction is WaitForSeconds wait)
            {
                float at = Time.time + wait.seconds;
                return () => Time.time >= at - 1e-4f;
            }
            if (instruction is WaitForSecondsRealtime real)
            {
                float at = Time.unscaledTime + real.seconds;
                return () => Time.unscaledTime >= at - 1e-4f;
            }
            if (instruction is Coroutine other)
            {
                return () => other.done;
            }
            // Any other yielded value resumes the coroutine on the next frame. A
            // WaitForEndOfFrame, which Unity resumes at the end of the same frame, therefore waits
            // one frame longer here.
            int frame = FrameCount;
            return () => FrameCount > frame;
        }

        // ---- Instantiate and Destroy ----

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : UnityEngine.Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            List<GameObject> created = new List<GameObject>();
            suspended++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map, created);
            }
            finally
            {
                suspended--;
            }
            foreach (var pair in map)
            {
                if (pair.Value is Component component)
                {
                    RemapFields(component, map);
                }
            }
            clone.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            // If a scene is being built, the clones wait for the scene's registration before they
            // get Awake and OnEnable. Unity sends Awake to an active clone before Instantiate
            // returns.
            if (building != null)
            {
                building.AddRange(created);
            }
            else
            {
                Register(created);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map, List<GameObject> created)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            created.Add(go);
            go.tag = source.tag;
            go.active = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (go.transform is RectTransform rect)
            {
                RectTransform from = (RectTransform)source.transform;
                rect.anchorMin = from.anchorMin;
                rect.anchorMax = from.anchorMax;
                rect.pivot = from.pivot;
                rect.offsetMin = from.offsetMin;
                rect.offsetMax = from.offsetMax;
            }
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)component.Copy();
                copy.owner = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = mb.onEnableSent = false;
                }
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, created);
            }
            return go;
        }

        // Serialized fields of the game's components: references into the cloned hierarchy point at
        // the clones, arrays and serializable classes are copied, the rest is shared.
        static void RemapFields(Component component, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            for (Type t = component.GetType(); t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(component, Remap(field.GetValue(component), map, 0));
                }
            }
        }

        static object Remap(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (value is UnityEngine.Object o)
            {
                UnityEngine.Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array && depth < 8)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value != null && depth < 8 && value.GetType().IsClass && Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)) && !(value is string) && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    field.SetValue(copy, Remap(field.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }

        internal static void Destroy(UnityEngine.Object obj)
        {
            // Only a GameObject is queued here. Passing a component alone does nothing, whereas
            // Unity removes that component at the end of the frame.
            if (obj is GameObject go && !toDestroy.Contains(go))
            {
                toDestroy.Add(go);
            }
        }

        // Sends OnDisable, then OnDestroy, to every script under the given objects, and drops them.
        static void Unload(GameObject[] gone)
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject go in gone)
            {
                AddTree(go, all);
            }
            MonoBehaviour[] scripts = all.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour mb in scripts)
            {
                Disable(mb);
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                go.live = false;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                objects.Remove(go);
            }
            foreach (GameObject go in gone)
            {
                go.transform.parent?.children.Remove(go.transform);
            }
            behaviours.RemoveAll(mb => mb.destroyed);
            invokes.RemoveAll(e => e.owner.destroyed);
            coroutines.RemoveAll(co => co.owner.destroyed);
        }

        static void AddTree(GameObject go, List<GameObject> all)
        {
            if (go.live && !all.Contains(go))
            {
                all.Add(go);
                foreach (Transform child in go.transform.children)
                {
                    AddTree(child.gameObject, all);
                }
            }
        }

        // ---- physics ----

        static void Physics()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody body && !body.isKinematic)
                    {
                        // A body moves by its velocity alone, with no gravity, drag or collision
                        // response. Unity applies gravity to a non-kinematic body by default and
                        // pushes solid colliders apart.
                        go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
                    }
                    else if (c is Collider collider)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb
                        || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                    {
                        continue;
                    }
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    touching.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!contacts.ContainsKey(key))
                    {
                        contacts[key] = (a, b);
                        if (trigger)
                        {
                            Notify(a, "OnTriggerEnter", b);
                            Notify(b, "OnTriggerEnter", a);
                        }
                        else
                        {
                            // Solid contacts get only OnCollisionEnter. Unity also sends
                            // OnCollisionStay while the colliders touch and OnCollisionExit when
                            // they part, and neither message is ever sent here.
                            Notify(a, "OnCollisionEnter", new Collision { collider = b });
                            Notify(b, "OnCollisionEnter", new Collision { collider = a });
                        }
                    }
                    else if (trigger)
                    {
                        Notify(a, "OnTriggerStay", b);
                        Notify(b, "OnTriggerStay", a);
                    }
                }
            }
            foreach (var pair in contacts.Where(p => !touching.Contains(p.Key)).ToArray())
            {
                contacts.Remove(pair.Key);
                Collider a = pair.Value.Item1, b = pair.Value.Item2;
                if ((a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Notify(a, "OnTriggerExit", b);
                    Notify(b, "OnTriggerExit", a);
                }
            }
        }

        static void Notify(Collider self, string message, object other)
        {
            if (!self)
            {
                return;
            }
            self.gameObject.SendMessage(message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage(message, other);
            }
        }
    }
}

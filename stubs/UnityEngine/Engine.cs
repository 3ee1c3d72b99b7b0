// Stand-in for the Unity engine: the driver that the host calls. It keeps the world of objects,
// finds message methods by name as Unity does, runs frames (Start, Update, coroutines, LateUpdate,
// camera renders with OnPostRender, destruction, level loads), loads levels through the builders
// that the host registers, and resets the world between tests. Not a Unity class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 30f;

        static List<GameObject> s_Objects = new List<GameObject>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Object> s_DestroyQueue = new List<Object>();
        static Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static string s_PendingLevel;
        static int s_Building;
        static bool s_InFrame;

        /// <summary>
        /// Set by Application.Quit; the host ends its loop.
        /// </summary>
        public static bool quitRequested;

        /// <summary>
        /// Exceptions thrown by the game's message methods and coroutines. As in Unity, each is
        /// logged and the frame goes on.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static string loadedLevelName { get; private set; }

        /// <summary>
        /// Raised at the end of Reset, so the plug-in stand-ins drop their state with the world.
        /// </summary>
        public static event Action onReset;

        /// <summary>
        /// Drops every object, coroutine and level builder, sets time back to 0 and points
        /// PlayerPrefs and the application's paths at the folder.
        /// </summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Levels.Clear();
            s_PendingLevel = null;
            s_Building = 0;
            s_InFrame = false;
            quitRequested = false;
            exceptions.Clear();
            loadedLevelName = null;
            RenderTexture.active = null;
            Time.frameCount = 0;
            Time.time = 0f;
            Time.fixedTime = 0f;
            Time.deltaTime = 0f;
            Application.persistentDataPath = Path.Combine(dataFolder, "files");
            Application.temporaryCachePath = Path.Combine(dataFolder, "cache");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.systemLanguage = SystemLanguage.English;
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.temporaryCachePath);
            Application.openedURLs.Clear();
            Handheld.movies.Clear();
            if (onReset != null)
            {
                onReset();
            }
        }

        public static void RegisterLevel(string name, Action builder)
        {
            s_Levels[name] = builder;
        }

        /// <summary>
        /// Builds objects as a scene load does: Awake runs once the builder has set every
        /// object's fields, on the active objects.
        /// </summary>
        public static void BuildScene(Action builder)
        {
            s_Building++;
            try
            {
                builder();
            }
            finally
            {
                s_Building--;
            }
            AwakePending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Each frame here lasts exactly frameTime and takes exactly one fixed step, with fixedTime
        /// equal to time; Unity varies deltaTime and runs zero or more fixed steps per frame.
        /// </summary>
        public static void Frame()
        {
            s_InFrame = true;
            Time.frameCount++;
            Time.deltaTime = frameTime;
            Time.time = (float)(Time.frameCount * (double)frameTime);
            Time.fixedTime = Time.time;

            // At the fixed step only coroutines waiting on WaitForFixedUpdate resume; no
            // FixedUpdate message is sent, unlike Unity.
            ResumeCoroutines(true);

            for (List<MonoBehaviour> toStart = Behaviours(mb => !mb.m_Started); toStart.Count > 0; toStart = Behaviours(mb => !mb.m_Started))
            {
                foreach (MonoBehaviour mb in toStart)
                {
                    mb.m_Started = true;
                    IEnumerator routine = SendMessageTo(mb, "Start", null) as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }

            CallAll("Update");
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            Render();
            // Queued destruction happens after rendering here, so a behaviour destroyed during
            // Update still gets this frame's OnPostRender; Unity finishes the destruction before
            // the frame is rendered.
            DestroyQueued();
            s_InFrame = false;

            if (s_PendingLevel != null)
            {
                DoLoadLevel();
            }
        }

        static List<MonoBehaviour> Behaviours(Predicate<MonoBehaviour> match)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = component as MonoBehaviour;
                    if (mb != null && Runs(mb) && match(mb))
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.m_Active;
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours(mb => mb.m_Started))
            {
                if (Runs(mb))
                {
                    SendMessageTo(mb, message, null);
                }
            }
        }

        static void Render()
        {
            // Cameras render in the order their objects were made, not by camera depth as in
            // Unity, and of the render-time messages only OnPostRender is sent, where Unity also
            // sends OnPreRender, OnRenderImage and OnGUI.
            foreach (GameObject go in s_Objects.ToArray())
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera == null || !camera.enabled || !go.m_Active)
                {
                    continue;
                }
                RenderTexture.active = camera.targetTexture;
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = component as MonoBehaviour;
                    if (mb != null && Runs(mb))
                    {
                        SendMessageTo(mb, "OnPostRender", null);
                    }
                }
                RenderTexture.active = null;
            }
        }

        #region Objects

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return s_Objects.ToArray();
        }

        internal static void ComponentAdded(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null && s_Building == 0 && component.gameObject.m_Active)
            {
                Awake(mb);
            }
        }

        internal static void AwakeComponents(GameObject go)
        {
            if (s_Building > 0)
            {
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && !mb.m_Awoken && !mb.m_Destroyed)
                {
                    Awake(mb);
                }
            }
        }

        static void AwakePending()
        {
            if (s_Building > 0)
            {
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Active && !go.m_Destroyed)
                {
                    AwakeComponents(go);
                }
            }
        }

        /// <summary>
        /// Only Awake is sent; Unity follows it with OnEnable for an enabled behaviour, and Engine
        /// sends OnEnable nowhere.
        /// </summary>
        static void Awake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            SendMessageTo(mb, "Awake", null);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_DestroyQueue.Contains(obj))
            {
                s_DestroyQueue.Add(obj);
            }
            if (!s_InFrame)
            {
                DestroyQueued();
            }
        }

        static void DestroyQueued()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    DestroyNow(c);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_Children.Remove(go.transform);
                }
                s_Objects.Remove(go);
            }
            else if (component != null)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                    // OnDestroy goes only to behaviours that were awoken, as in Unity, but no
                    // OnDisable comes before it as Unity sends to enabled ones.
                    if (mb.m_Awoken)
                    {
                        SendMessageTo(mb, "OnDestroy", null);
                    }
                }
                if (!(component is Transform))
                {
                    component.gameObject.m_Components.Remove(component);
                }
            }
            obj.m_Destroyed = true;
        }

        /// <summary>
        /// Copies a hierarchy; Awake runs on the copies once every field is in place.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            s_Building++;
            GameObject copy;
            try
            {
                copy = CloneTree(original, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopySerializedFields(pair.Key, pair.Value, map);
                    }
                }
                copy.name = original.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally
            {
                s_Building--;
            }
            AwakePending();
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_Active = original.m_Active;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            foreach (Component component in original.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.m_GameObject = copy;
                copy.m_Components.Add(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in original.transform.m_Children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies the fields that Unity serializes (public or [SerializeField], not delegates);
        /// references to copied objects are pointed at the copies.
        /// </summary>
        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            // Every value type is copied as it is, where Unity copies a struct of its own kind
            // only when it is marked [Serializable].
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopySerializedFields(value, copy, map);
                return copy;
            }
            // A reference to any other class, such as a Dictionary or a type without
            // [Serializable], ends up shared by the copy; Unity does not serialize such fields, so
            // its copy keeps what its constructor and initializers give.
            return value;
        }

        #endregion

        #region Levels

        internal static void LoadLevel(string name)
        {
            s_PendingLevel = name;
            if (!s_InFrame)
            {
                DoLoadLevel();
            }
        }

        static void DoLoadLevel()
        {
            string name = s_PendingLevel;
            s_PendingLevel = null;
            Action builder;
            if (!s_Levels.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.parent == null && !go.m_KeepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            loadedLevelName = name;
            BuildScene(builder);
        }

        #endregion

        #region Messages and coroutines

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsAbstract)
                    {
                        found = method;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the named method at any access level, with the value when it takes one; an
        /// exception is logged and kept, as Unity does.
        /// </summary>
        internal static object SendMessageTo(object target, string name, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e)
        {
            Debug.LogError(e);
            exceptions.Add(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_Destroyed || !owner.gameObject.m_Active)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine();
            coroutine.m_Owner = owner;
            coroutine.m_Routine = routine;
            coroutine.m_MethodName = methodName;
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            coroutine.m_WaitsFor = null;
            coroutine.m_WaitsForFixedUpdate = false;
            coroutine.m_ResumeTime = 0f;
            coroutine.m_ResumeFrame = Time.frameCount + 1;
            if (!more)
            {
                coroutine.m_Done = true;
                s_Coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.m_Routine.Current;
            if (current is WaitForSeconds)
            {
                coroutine.m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForFixedUpdate)
            {
                coroutine.m_WaitsForFixedUpdate = true;
            }
            else if (current is Coroutine)
            {
                coroutine.m_WaitsFor = (Coroutine)current;
            }
            else if (current is IEnumerator)
            {
                coroutine.m_WaitsFor = StartCoroutine(coroutine.m_Owner, (IEnumerator)current, null);
            }
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_WaitsForFixedUpdate != fixedStep)
                {
                    continue;
                }
                bool ready = coroutine.m_WaitsFor != null
                    ? coroutine.m_WaitsFor.m_Done
                    : Time.frameCount >= coroutine.m_ResumeFrame && Time.time >= coroutine.m_ResumeTime - 1e-4f;
                if (ready)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Owner == (object)owner && (methodName == null || coroutine.m_MethodName == methodName))
                {
                    coroutine.m_Done = true;
                    s_Coroutines.Remove(coroutine);
                }
            }
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Component component in go.m_Components)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                }
            }
        }

        #endregion
    }
}

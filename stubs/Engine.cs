// Stand-in for the engine's player loop: the scene's objects, the frame order, destruction at
// the end of the frame, coroutines, prefab cloning and scene loading. Written for the host in
// example/; it is not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Simulated seconds per frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static int Counter;
        internal static int? PendingScene;

        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Where print and the file dialogs write.
        /// </summary>
        public static TextWriter Out = Console.Out;

        /// <summary>
        /// Where the file dialogs read the chosen path.
        /// </summary>
        public static TextReader In = Console.In;

        /// <summary>
        /// The host's scene table: builds the objects of a scene index, or returns false when it
        /// has no such scene.
        /// </summary>
        public static Func<int, bool> SceneBuilder;

        public static int SceneIndex { get; private set; }

        public static bool QuitRequested { get; internal set; }

        public static string GameFolder { get; private set; }

        /// <summary>
        /// Clears every engine state and sets the game folder (Application.dataPath is its Data
        /// folder; PlayerPrefs are read from it).
        /// </summary>
        public static void Reset(string gameFolder)
        {
            Objects.Clear();
            DestroyQueue.Clear();
            Routines.Clear();
            PendingScene = null;
            QuitRequested = false;
            GameFolder = Path.GetFullPath(gameFolder);
            Directory.CreateDirectory(GameFolder);
            Time.Reset();
            Input.Release();
            Screen.Reset();
            Physics2D.Reset();
            PlayerPrefs.Load();
        }

        /// <summary>
        /// Keeps an object and its children out of the scene, as a prefab asset.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var go in root.Hierarchy(true))
            {
                go._prefab = true;
                Objects.Remove(go);
            }
            return root;
        }

        /// <summary>
        /// Builds a scene through the host's table and wakes its objects. Returns false when the
        /// table has no such scene.
        /// </summary>
        public static bool LoadScene(int index)
        {
            var old = Objects.ToList();
            if (!SceneBuilder(index))
            {
                return false;
            }
            foreach (var go in old)
            {
                Kill(go);
            }
            Routines.Clear();
            DestroyQueue.Clear();
            SceneIndex = index;
            AwakeAll();
            StartAll();
            return true;
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return Objects.Where(go => go.transform.parent == null).ToList();
        }

        /// <summary>
        /// The scene's objects in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            return Roots().SelectMany(root => root.Hierarchy(includeInactive));
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return SceneObjects(false).SelectMany(go => go._components).ToList();
        }

        private static List<MonoBehaviour> Live()
        {
            return SceneComponents().OfType<MonoBehaviour>().Where(b => b.enabled).OrderBy(b => b._order).ToList();
        }

        /// <summary>
        /// Calls a script method by name, if the script has it; an exception is printed, and the
        /// frame goes on.
        /// </summary>
        public static void Send(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!Methods.TryGetValue(key, out var info))
            {
                info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Methods[key] = info;
            }
            if (info == null)
            {
                return;
            }
            Guard(() => info.Invoke(target, info.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>
        /// Runs a call as the engine runs a script: an exception is printed, and the frame goes on.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Out.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Awake for every script that has entered the scene active and not yet woken.
        /// </summary>
        internal static void AwakeAll()
        {
            var pending = SceneComponents().OfType<MonoBehaviour>().Where(b => !b._awoken).OrderBy(b => b._order).ToList();
            foreach (var behaviour in pending)
            {
                if (!behaviour._awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour._awoken = true;
                    Send(behaviour, "Awake");
                }
            }
        }

        /// <summary>
        /// Runs one frame.
        /// </summary>
        public static void Frame()
        {
            StartAll();
            Each("FixedUpdate");
            Physics2D.Step(FrameTime);
            Each("Update");
            foreach (var coroutine in Routines.ToList())
            {
                if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Routines.Remove(coroutine);
                }
                else if (Routines.Contains(coroutine) && Time.frameCount >= coroutine.ResumeFrame && Time.time >= coroutine.ResumeTime)
                {
                    Routines.Remove(coroutine);
                    Step(coroutine);
                }
            }
            Each("LateUpdate");
            foreach (var component in SceneComponents())
            {
                Guard(component.Tick);
            }
            Time.Advance();
            Input.EndFrame();
            foreach (var obj in DestroyQueue.ToList())
            {
                Kill(obj);
            }
            DestroyQueue.Clear();
            if (PendingScene.HasValue)
            {
                var index = PendingScene.Value;
                PendingScene = null;
                if (!LoadScene(index))
                {
                    Out.WriteLine("Scene " + index + " is not built yet");
                }
            }
        }

        /// <summary>
        /// Start, in creation order, for every enabled script that has not started.
        /// </summary>
        private static void StartAll()
        {
            foreach (var behaviour in Live().Where(b => !b._started))
            {
                if (behaviour.isActiveAndEnabled && !behaviour._started)
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void Each(string method)
        {
            foreach (var behaviour in Live())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    Send(behaviour, method);
                }
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield and schedules its resumption.
        /// </summary>
        internal static void Step(Coroutine coroutine)
        {
            var more = false;
            Guard(() => more = coroutine.Routine.MoveNext());
            if (!more)
            {
                return;
            }
            coroutine.ResumeFrame = Time.frameCount + 1;
            coroutine.ResumeTime = 0;
            if (coroutine.Routine.Current is WaitForSecondsRealtime wait)
            {
                coroutine.ResumeTime = Time.time + wait.seconds - FrameTime / 2;
            }
            Routines.Add(coroutine);
        }

        private static void Kill(Object obj)
        {
            if (obj is GameObject root)
            {
                root.transform.SetParent(null, false);
                foreach (var go in root.Hierarchy(true).ToList())
                {
                    go._destroyed = true;
                    go._components.ForEach(c => c._destroyed = true);
                    Objects.Remove(go);
                }
            }
            else if (obj is Component component)
            {
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        /// <summary>
        /// Clones a hierarchy: each component's fields are copied, references into the hierarchy
        /// point at the clone's counterparts, and the clone's scripts wake when it is in the scene.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, bool atPosition, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            GameObject CopyObject(GameObject source, Transform into)
            {
                var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
                copy.SetActiveSilently(source.activeSelf);
                map[source] = copy;
                copy._components.Clear();
                foreach (var component in source._components)
                {
                    var clone = component.CloneShallow();
                    clone._destroyed = false;
                    copy.Attach(clone);
                    clone.AfterClone();
                    map[component] = clone;
                    copies.Add(clone);
                }
                copy.ReplaceTransform(copy._components.OfType<Transform>().First());
                copy.transform.SetParent(into, false);
                copy.transform.localPosition = source.transform.localPosition;
                foreach (var child in source.transform._children)
                {
                    CopyObject(child.gameObject, copy.transform);
                }
                return copy;
            }
            var rootCopy = CopyObject(original, parent);
            rootCopy.name = original.name + "(Clone)";
            if (atPosition)
            {
                rootCopy.transform.position = position;
            }
            foreach (var copy in copies)
            {
                for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value is Object reference && !ReferenceEquals(reference, null) && map.TryGetValue(reference, out var counterpart))
                        {
                            field.SetValue(copy, counterpart);
                        }
                        else if (value is UnityEventBase unityEvent)
                        {
                            field.SetValue(copy, unityEvent.Copy());
                        }
                    }
                }
            }
            var inScene = parent == null || !parent.gameObject._prefab;
            foreach (var go in rootCopy.Hierarchy(true))
            {
                go._prefab = !inScene;
                if (!inScene)
                {
                    Objects.Remove(go);
                }
            }
            if (inScene)
            {
                AwakeAll();
            }
            return rootCopy;
        }
    }
}

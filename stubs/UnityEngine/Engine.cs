// Stand-in for the Unity engine: the host's side, which only example/ and tests/ call.
// Run(seconds) plays frames of 1/60 s: Start, Update, the invokes that fall due, then the
// frame's destroys. A touch or the Back key is given to the next frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FRAME_TIME = 1.0f / 60.0f;

        private class InvokeCall
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public float due;
            public float rate;
            public long order;
        }

        private const BindingFlags METHOD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();
        private static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
        private static readonly List<KeyValuePair<GameObject, float>> s_destroys = new List<KeyValuePair<GameObject, float>>();
        private static readonly List<Touch> s_nextTouches = new List<Touch>();
        private static bool s_nextBack;
        private static long s_invokeOrder;

        internal static float time;
        internal static Touch[] touches = new Touch[0];
        internal static bool backKeyUp;

        // The folder that Application.persistentDataPath names.
        public static string DataPath;

        // Empties the scene, the invokes and the input.
        public static void Reset()
        {
            s_objects.Clear();
            s_started.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_nextTouches.Clear();
            s_nextBack = false;
            touches = new Touch[0];
            backKeyUp = false;
            time = 0;
        }

        // A touch begins at this screen pixel (from the bottom-left) in the next frame.
        public static void Touch(float x, float y)
        {
            s_nextTouches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
        }

        // The Android Back key is let go in the next frame.
        public static void Back()
        {
            s_nextBack = true;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FRAME_TIME);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        private static void Frame()
        {
            // Every frame here lasts exactly FRAME_TIME, whereas Unity's frame time varies from
            // frame to frame.
            time += FRAME_TIME;
            touches = s_nextTouches.ToArray();
            backKeyUp = s_nextBack;
            s_nextTouches.Clear();
            s_nextBack = false;

            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (s_started.Add(behaviour))
                    SendMessage(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy)
                    SendMessage(behaviour, "Update");
            }

            for (InvokeCall call = NextDueInvoke(); call != null; call = NextDueInvoke())
            {
                if (call.rate > 0)
                    call.due += call.rate;
                else
                    s_invokes.Remove(call);
                call.method.Invoke(call.target, null);
            }

            foreach (KeyValuePair<GameObject, float> destroy in s_destroys.ToArray())
            {
                if (destroy.Value <= time)
                {
                    s_destroys.Remove(destroy);
                    DestroyNow(destroy.Key);
                }
            }
            touches = new Touch[0];
            backKeyUp = false;
        }

        internal static void Register(GameObject gameObject)
        {
            s_objects.Add(gameObject);
        }

        internal static List<GameObject> Objects()
        {
            return new List<GameObject>(s_objects);
        }

        // The behaviours of this object and of its children that are active in the hierarchy.
        internal static List<MonoBehaviour> Behaviours(GameObject gameObject)
        {
            var found = new List<MonoBehaviour>();
            if (!gameObject.activeInHierarchy)
                return found;
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour)
                    found.Add(behaviour);
            }
            foreach (Transform child in gameObject.transform.children)
                found.AddRange(Behaviours(child.gameObject));
            return found;
        }

        internal static void SendMessage(MonoBehaviour behaviour, string methodName)
        {
            behaviour.GetType().GetMethod(methodName, METHOD_FLAGS, Type.EmptyTypes)?.Invoke(behaviour, null);
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay, float rate)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, METHOD_FLAGS, Type.EmptyTypes);
            // A method that is not found is dropped without a message; Unity logs an error when an
            // Invoke cannot be called.
            if (method == null || target.gameObject.destroyed)
                return;
            s_invokes.Add(new InvokeCall { target = target, method = method, due = time + delay, rate = rate, order = s_invokeOrder++ });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            s_invokes.RemoveAll(call => call.target == target && (methodName == null || call.method.Name == methodName));
        }

        internal static void QueueDestroy(GameObject gameObject, float delay)
        {
            s_destroys.Add(new KeyValuePair<GameObject, float>(gameObject, time + delay));
        }

        private static InvokeCall NextDueInvoke()
        {
            InvokeCall next = null;
            foreach (InvokeCall call in s_invokes)
            {
                if (call.due <= time && (next == null || call.due < next.due || (call.due == next.due && call.order < next.order)))
                    next = call;
            }
            return next;
        }

        // The object leaves its parent; it and its children get no more messages or invokes.
        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            gameObject.transform.Attach(null);
            // No OnDisable or OnDestroy is sent here, unlike Unity, which calls both on the
            // behaviours of a destroyed object.
            MarkDestroyed(gameObject);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            s_objects.Remove(gameObject);
            s_invokes.RemoveAll(call => call.target.gameObject == gameObject);
            foreach (Transform child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }
}

// Stand-in for the Unity engine (no Unity here): scripts, their messages, coroutines and
// invokes, called by the player loop in Engine.cs. Left out: LateUpdate and the physics, mouse
// and rendering messages, coroutines started by name, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this && c.root == routine)
                {
                    c.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            Schedule(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Schedule(methodName, time, repeatRate);
        }

        void Schedule(string methodName, float time, float repeatRate)
        {
            if (Find(GetType(), methodName, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.invokes.Add(new Engine.Invocation
            {
                owner = this,
                method = methodName,
                due = Time.timeAsDouble + Math.Max(0f, time),
                rate = repeatRate
            });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        // Awake the first time the object is active, then OnEnable if enabled.
        internal void Enliven()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeInHierarchy && !destroyed)
            {
                Call("OnEnable");
            }
        }

        // Calls a message method by name (any access, base types too); an exception is logged.
        // Start may be a coroutine, as in Unity.
        internal void Call(string message)
        {
            MethodInfo m = Find(GetType(), message, 0);
            if (m == null)
            {
                return;
            }
            try
            {
                IEnumerator routine = m.Invoke(this, null) as IEnumerator;
                if (routine != null && message == "Start")
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static bool Has(Type type, string message)
        {
            return Find(type, message, 0) != null;
        }

        // The instance method with that name taking that many parameters (-1: zero or one).
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            (Type, string, int) key = (type, name, parameters);
            MethodInfo found;
            lock (methods)
            {
                if (methods.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition
                        && (count == parameters || parameters < 0 && count <= 1))
                    {
                        found = m;
                        if (count == 1 || parameters >= 0)
                        {
                            break;
                        }
                    }
                }
            }
            lock (methods)
            {
                methods[key] = found;
            }
            return found;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction, which a coroutine polls through
    /// keepWaiting. This stub's version is a plain holder of seconds, and Coroutine.Ready tests for
    /// it by type.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    // A running coroutine: a stack of enumerators (a nested one runs on top of its caller) and
    // what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }

        internal bool Ready()
        {
            if (done || frame >= Time.frameCount)
            {
                return false;
            }
            if (waitFor is WaitForSeconds)
            {
                return Time.timeAsDouble >= until;
            }
            if (waitFor is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartupAsDouble >= until;
            }
            if (waitFor is WWW)
            {
                return ((WWW)waitFor).isDone;
            }
            if (waitFor is Coroutine)
            {
                return ((Coroutine)waitFor).done;
            }
            return true;
        }

        // Runs the top enumerator up to its next yield; an exception ends the coroutine and is logged.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitFor = current;
                frame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    until = Time.timeAsDouble + ((WaitForSeconds)current).seconds;
                }
                else if (current is WaitForSecondsRealtime)
                {
                    until = Time.realtimeSinceStartupAsDouble + ((WaitForSecondsRealtime)current).seconds;
                }
                return;
            }
        }
    }
}

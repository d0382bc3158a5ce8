// Stand-in for the Unity engine (no Unity here): the player loop, the renderer and the input.
// Engine is not Unity's: it is the host program's loop. Frames run at a steady rate on the real
// clock; the "renderer" prints each Text that changed as `path: text`; the "input" is typed
// commands on standard input, one a line:
//   type <object> <text> | click <object> | call <object> <method> [argument] | quit
// Left out: drawing, physics, the mouse and keyboard, scenes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static int FrameRate = 50;
        public static TextWriter Output = Console.Out;
        public static event Action OnFrame;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Text> changed = new List<Text>();
        internal static volatile bool quit;
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        static Thread reader;
        static double lastFrame = -1;

        // The program's loop: frames until Application.Quit(), or "quit" or the end of standard input.
        public static void Run()
        {
            StartReader();
            double next = clock.Elapsed.TotalSeconds;
            while (!quit)
            {
                Frame();
                next += 1.0 / FrameRate;
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                else if (wait < -1)
                {
                    next = clock.Elapsed.TotalSeconds;
                }
            }
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
            {
                mb.Call("OnApplicationQuit");
            }
            DestroyAll();
            Render();
            Application.isPlaying = false;
        }

        // Frames at FrameRate on the real clock until cond() holds or the time is up.
        public static bool RunUntil(Func<bool> cond, double seconds)
        {
            double start = clock.Elapsed.TotalSeconds;
            double next = start;
            while (!cond())
            {
                double now = clock.Elapsed.TotalSeconds;
                if (now - start >= seconds || quit)
                {
                    return cond();
                }
                if (next > now)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(next - now));
                }
                Frame();
                next += 1.0 / FrameRate;
                if (next < clock.Elapsed.TotalSeconds - 1)
                {
                    next = clock.Elapsed.TotalSeconds;
                }
            }
            return true;
        }

        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            double delta = lastFrame < 0 ? 1.0 / FrameRate : Math.Min(now - lastFrame, Time.maximumDeltaTime);
            lastFrame = now;
            Time.Advance(delta);

            string line;
            while (commands.TryDequeue(out line))
            {
                Command(line);
            }
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
            {
                StartIfDue(mb);
            }
            // FixedUpdate runs once per frame here, just before Update, whereas Unity calls it
            // zero or more times per frame, as many as fixed steps of Time.fixedDeltaTime have
            // come due.
            Each("FixedUpdate");
            Each("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.timeAsDouble)
                {
                    continue;
                }
                if (i.rate > 0)
                {
                    i.due += i.rate;
                }
                else
                {
                    invokes.Remove(i);
                }
                if (i.owner && i.owner.gameObject.activeInHierarchy)
                {
                    i.owner.Call(i.method);
                }
                else
                {
                    invokes.Remove(i);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready())
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            if (OnFrame != null)
            {
                foreach (Action a in OnFrame.GetInvocationList())
                {
                    Guard(a);
                }
            }
            FlushDestroyed();
            Render();
        }

        static void StartIfDue(MonoBehaviour mb)
        {
            if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
            {
                mb.started = true;
                mb.Call("Start");
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled && MonoBehaviour.Has(mb.GetType(), message))
                {
                    StartIfDue(mb);
                    if (!mb.destroyed && mb.isActiveAndEnabled)
                    {
                        mb.Call(message);
                    }
                }
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                Object.DestroyNow(o);
            }
        }

        // The renderer: each Text changed, or come back into view, since it was last shown, on an active object.
        static void Render()
        {
            foreach (Text t in changed.ToArray())
            {
                if (!t)
                {
                    changed.Remove(t);
                }
                else if (t.gameObject.activeInHierarchy)
                {
                    changed.Remove(t);
                    if (t.shown != t.text)
                    {
                        t.shown = t.text;
                        WriteLine(Path(t.transform) + ": " + t.text);
                    }
                }
            }
            lock (Output)
            {
                Output.Flush();
            }
        }

        // Output may be written from other threads (logs), so one line at a time.
        internal static void WriteLine(string line)
        {
            TextWriter output = Output;
            lock (output)
            {
                output.WriteLine(line);
            }
        }

        internal static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        // One typed command, run now. The object is a name or path as GameObject.Find takes it
        // (a name may hold spaces: the shortest run of words that names an object is taken).
        public static void Command(string line)
        {
            try
            {
                RunCommand((line ?? "").Trim());
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            FlushDestroyed();
        }

        static void RunCommand(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string verb = words[0];
            if (verb == "quit")
            {
                quit = true;
                return;
            }
            if (verb != "type" && verb != "click" && verb != "call" || words.Length < 2)
            {
                WriteLine("commands: type <object> <text> | click <object> | call <object> <method> [argument] | quit");
                return;
            }
            GameObject target = null;
            int used = 0;
            for (int n = 1; n < words.Length && target == null; n++)
            {
                target = GameObject.Find(string.Join(" ", words, 1, n));
                used = n;
            }
            if (target == null)
            {
                WriteLine("no object " + string.Join(" ", words, 1, words.Length - 1));
                return;
            }
            string objectName = string.Join(" ", words, 1, used);
            string rest = RestAfter(line, 1 + used);
            if (verb == "type")
            {
                InputField field = target.components.OfType<InputField>().FirstOrDefault();
                if (field == null)
                {
                    WriteLine("no input field on " + objectName);
                }
                else if (!field.interactable)
                {
                    WriteLine(objectName + " is not interactable");
                }
                else
                {
                    field.text = rest;
                }
            }
            else if (verb == "click")
            {
                Button button = target.components.OfType<Button>().FirstOrDefault();
                Toggle toggle = target.components.OfType<Toggle>().FirstOrDefault();
                Selectable part = (Selectable)button ?? toggle;
                if (part == null)
                {
                    WriteLine("no button on " + objectName);
                }
                else if (!part.interactable || !part.enabled)
                {
                    WriteLine(objectName + " is not interactable");
                }
                else if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
            else
            {
                string[] args = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 0)
                {
                    WriteLine("call " + objectName + ": which method?");
                }
                else if (!Send(target, args[0], args.Length > 1 ? args[1] : null))
                {
                    WriteLine("no method " + args[0] + " on " + objectName);
                }
            }
        }

        // The text after the first `words` words, spaces inside kept.
        static string RestAfter(string line, int words)
        {
            int i = 0;
            for (int w = 0; w < words; w++)
            {
                while (i < line.Length && line[i] == ' ')
                {
                    i++;
                }
                while (i < line.Length && line[i] != ' ')
                {
                    i++;
                }
            }
            return i < line.Length ? line.Substring(i + 1) : "";
        }

        // SendMessage: the method on every script of the object; a string argument is converted
        // to what the parameter wants. False when no script has the method.
        internal static bool Send(GameObject target, string method, object value)
        {
            bool found = false;
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = MonoBehaviour.Find(mb.GetType(), method, -1);
                if (m == null)
                {
                    continue;
                }
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                // Unlike Unity's SendMessage, which hands its value over unchanged, a string value
                // here is converted to the first parameter's type by Convert below ("1" or any
                // casing of "true" counting as true for a bool).
                object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
                try
                {
                    m.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            return found;
        }

        static object Convert(object value, Type type)
        {
            string s = value as string;
            if (s == null || type == typeof(string) || type == typeof(object))
            {
                return value;
            }
            if (type == typeof(bool))
            {
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void StartReader()
        {
            if (reader != null)
            {
                return;
            }
            reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    commands.Enqueue(line);
                }
                commands.Enqueue("quit");
            });
            reader.IsBackground = true;
            reader.Start();
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)mb)
                {
                    c.done = true;
                }
            }
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        static void DestroyAll()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Object.DestroyNow(go);
                }
            }
            destroyQueue.Clear();
        }

        // For tests: every object destroyed (OnDisable, OnDestroy), no coroutines, invokes,
        // queued commands or pending output; the clock's scale back to 1. PlayerPrefs stay on disk.
        public static void Reset()
        {
            DestroyAll();
            coroutines.Clear();
            invokes.Clear();
            changed.Clear();
            string line;
            while (commands.TryDequeue(out line))
            {
            }
            quit = false;
            Time.timeScale = 1f;
            Application.isPlaying = true;
            PlayerPrefs.Forget();
        }
    }
}

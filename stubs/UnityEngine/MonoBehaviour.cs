// Stand-in for the engine's (UnityEngine) MonoBehaviour with its coroutines and Invoke timers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string method;
        internal bool done, stopped;
        internal object waitingOn;
        internal float resumeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Timer> timers = new List<Engine.Timer>();
        public bool useGUILayout = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            // When no method by that name exists, this returns a finished coroutine without a
            // message, while Unity logs an error that the coroutine could not be started.
            return Engine.Start(this, Engine.Invoke(this, method, value) as IEnumerator, method);
        }
        public void StopCoroutine(string method)
        {
            foreach (var c in coroutines.FindAll(c => c.method == method)) { c.stopped = true; coroutines.Remove(c); }
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.stopped = true;
            coroutines.Clear();
        }

        public void Invoke(string method, float time) { timers.Add(new Engine.Timer { method = method, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string method, float time, float repeatRate)
        {
            timers.Add(new Engine.Timer { method = method, at = Time.time + time, repeat = repeatRate });
        }
    }
}

// Stand-in for Unity's UnityEngine.Behaviour, MonoBehaviour, Coroutine and the yield instructions (engine stand-in;
// plain, draws nothing). The frame loop in Loop.cs sends the messages and resumes the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (this is MonoBehaviour && awoken && !destroyed && go.activeState)
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabledSelf && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Awake once, on the first time the object is active in the scene; then OnEnable if enabled.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
                if (destroyed || !go.activeState) return;
            }
            if (enabledSelf) EngineHost.Send(this, "OnEnable");
        }

        // Runs the routine to its first yield now; null (and an error) when the object is not active.
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMessage(GetType(), methodName, 0);
            if (m == null) throw new UnityException("Coroutine '" + methodName + "' couldn't be started!");
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (destroyed || go == null || !go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine, methodName = methodName ?? NameOf(routine) };
            EngineHost.coroutines.Add(co);
            EngineHost.Resume(co);
            return co;
        }

        // The compiler names an iterator's class "<Method>d__N".
        static string NameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int end = n.IndexOf('>');
            return n.StartsWith("<") && end > 1 ? n.Substring(1, end - 1) : n;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
                if (co.owner == this && co.methodName == methodName) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
                if (co.owner == this) co.Stop();
        }

        // Calls the method after that many seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Timer { target = this, method = methodName, due = EngineHost.time + time });
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;         // what the routine waits for (the yielded value)
        internal int yieldFrame;      // the frame it yielded in
        internal double resumeAt;     // for WaitForSeconds(Realtime)
        internal Coroutine child;     // a nested IEnumerator run as a coroutine of its own
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal void Stop()
        {
            if (done) return;
            done = true;
            EngineHost.coroutines.Remove(this);
            child?.Stop();
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}

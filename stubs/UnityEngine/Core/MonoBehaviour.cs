// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke, run by EngineHost's frame loop.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)Messages.Invoke(this, methodName, value, value != null, out var found);
            if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return routine == null ? null : EngineHost.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Func<Coroutine, bool> match)
        {
            foreach (var c in EngineHost.Coroutines.Where(c => c.owner == this && match(c))) c.done = true;
        }

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.Invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.Invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        public bool IsInvoking(string methodName) => EngineHost.Invokes.Any(i => i.owner == this && i.methodName == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}

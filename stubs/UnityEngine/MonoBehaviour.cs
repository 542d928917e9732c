// Stand-in for UnityEngine.MonoBehaviour with its coroutines (Coroutine, WaitForSeconds; a yielded
// IEnumerator or Coroutine is waited for) and InvokeRepeating/CancelInvoke by method name. The frame loop that drives them is StandInPlayer (StandInPlayer.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool attached, awoken, started, onState;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            StandInPlayer.coroutines.Add(c);
            StandInPlayer.Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in StandInPlayer.coroutines.Where(c => c.owner == (object)this)) c.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StandInPlayer.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => StandInPlayer.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => StandInPlayer.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs on top of its caller).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame = -1;
        internal double resumeAt;
        internal bool done;
        internal Exception error;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

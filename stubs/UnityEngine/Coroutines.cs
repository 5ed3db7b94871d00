// Stand-in for the Unity engine (UnityEngine), written for this project: what a coroutine may
// yield. Engine schedules them on virtual time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Base of the instructions a coroutine yields.</summary>
    public class YieldInstruction { }

    /// <summary>Waits this many virtual seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>A running coroutine: a stack of nested iterators owned by one MonoBehaviour.
    /// Yielding it waits until it has finished or was stopped.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;
        internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
    }
}

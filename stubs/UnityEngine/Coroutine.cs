// Stand-in for the Unity engine: a running coroutine, resumed by Host each frame after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private double resumeAt;
        private int startFrame;
        internal bool done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs the routine up to its first yield at once, then registers it.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            Coroutine c = new Coroutine(owner, routine);
            c.startFrame = Host.frameCount;
            running.Add(c);
            c.Run();
            return c;
        }

        // Resumes every coroutine whose wait is over (not those started in this frame).
        internal static void ResumeAll()
        {
            Coroutine[] snapshot = running.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner == null || !c.owner.gameObject.IsLive)
                {
                    c.done = true;
                    continue;
                }
                if (c.startFrame == Host.frameCount || !c.Ready())
                {
                    continue;
                }
                c.waitingOn = null;
                c.Run();
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Reset()
        {
            running.Clear();
        }

        private bool Ready()
        {
            if (waitingOn is WaitForSeconds)
            {
                return Time.scaledTotal + 1e-6 >= resumeAt;
            }
            AsyncOperation op = waitingOn as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            Coroutine inner = waitingOn as Coroutine;
            if (inner != null)
            {
                return inner.done;
            }
            // Any other yielded object, such as WaitForEndOfFrame or WaitForFixedUpdate, counts as
            // ready at the next resume after Update. Unity instead resumes it at the end of the
            // frame or after the physics step.
            return true;
        }

        // Steps the routine (and any nested routines) until it yields something to wait on, or ends.
        private void Run()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Host.ReportException(e);
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = yielded as WaitForSeconds;
                if (wait != null)
                {
                    resumeAt = Time.scaledTotal + wait.seconds;
                }
                waitingOn = yielded;
                return;
            }
            done = true;
        }
    }
}

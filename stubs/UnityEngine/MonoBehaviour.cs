// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): scripts, Invoke, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Engine state: [NonSerialized] keeps Instantiate from copying it.
        [NonSerialized] internal bool awoken, live, started;

        // Calls the parameterless method methodName after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Timer { target = this, method = methodName, due = Time.now + time });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.target == this && i.method == methodName); }

        // Runs the routine at once up to its first yield, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.coroutines.FindAll(c => c.owner == this && c.root == routine)) Engine.Stop(c);
        }
    }

    public class YieldInstruction
    {
    }

    // Waits scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;    // scaled time
        internal Coroutine waitFor;  // a yielded coroutine that must end first
        internal int frame;          // the frame it last ran in
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }
}

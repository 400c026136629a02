using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Runs on the main thread, in its next Update, the actions queued from any thread.
    /// </summary>
    public class DoOnMainThread : MonoBehaviour
    {
        private static readonly Queue<Action> s_Actions = new Queue<Action>();

        public static void QueueOnMainThread(Action i_Action)
        {
            lock (s_Actions)
            {
                s_Actions.Enqueue(i_Action);
            }
        }

        private void Update()
        {
            Action[] actions;

            // Taken out under the lock and run outside it, so an action may queue another.
            lock (s_Actions)
            {
                actions = s_Actions.ToArray();
                s_Actions.Clear();
            }

            foreach (Action action in actions)
            {
                action.InvokeSafe();
            }
        }
    }
}

/*
 * Keeps a static registry of named counters, each running its callback once its accumulated count
 * reaches a target drawn by Utils.Range from the registered bounds. Callers register an event once
 * by name, then feed counts to it by name; counts for unregistered names are dropped with a trace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class CounterEventSystem
    {
        class CounterEvent
        {
            System.Action action;
            int minCount;
            int maxCount;
            int target;
            int counter;

            public CounterEvent(int minCount, int maxCount, Action action)
            {
                this.minCount = minCount;
                this.maxCount = maxCount;
                this.action = action;

                // The target is drawn only here, so every cycle of this event uses the same
                // threshold.
                target = Utils.Range(this.minCount, this.maxCount);
                counter = 0;
            }

            public void AddToCounter(int count)
            {
                counter += count;
                Log.Trace("Added count {0} to event, counter = {2}, target {1}.", count, target, counter);
                // When the target is reached, the action runs and then the counter restarts at 0,
                // dropping any excess. With target 5, a counter of 4 plus 3 fires and leaves 0,
                // not 2. If the action throws, the reset is skipped.
                if(counter >= target)
                {
                    Log.Trace("Counter = {0}, target = {1}, triggering event.", counter, target);
                    action();
                    counter = 0;
                }
            }
        }
        private static Dictionary<string, CounterEvent> events;

        static CounterEventSystem()
        {
            events = new Dictionary<string, CounterEvent>(4);
        }

        public static void RegisterEvent(
            string eventName, int minCount, int maxCount, System.Action action)
        {
            // A duplicate name keeps the first registration; the new bounds and action are
            // discarded.
            if(events.ContainsKey(eventName))
            {
                Log.Trace("Counter event system already contains event {0}.", eventName);
                return;
            }
            Log.Trace("Register event {0} into system.", eventName);
            var evt = new CounterEvent(minCount, maxCount, action);
            events.Add(eventName, evt);
        }

        public static void AddToCounter(string eventName, int count)
        {
            if(!events.ContainsKey(eventName))
            {
                Log.Trace("Counter event system does not have event {0}.", eventName);
                return;
            }
            var evt = events[eventName];
            evt.AddToCounter(count);
        }
    }
}

/*
 * Routes messages by name. Register stores each callback under its message string, and
 * NotifyColleagues calls every callback stored for that string with the given argument. Both
 * methods lock the dictionary, so registering and notifying may happen on different threads.
 */
using System;
using System.Collections.Generic;

namespace UtiFramework
{
    /// <summary>
    /// Passes a message with its argument to every receiver registered for that message.
    /// </summary>
    public class Mediator
    {
        private readonly Dictionary<string, List<Action<object>>> receivers = new Dictionary<string, List<Action<object>>>();

        public void Register<T>(string message, Action<T> callback)
        {
            lock (this.receivers)
            {
                if (!this.receivers.ContainsKey(message))
                {
                    this.receivers[message] = new List<Action<object>>();
                }
                // The wrapper casts the argument back to T, so notifying with an argument of
                // another type throws InvalidCastException inside the callback. A callback
                // registered twice runs twice.
                this.receivers[message].Add(x => callback((T)x));
            }
        }

        public void NotifyColleagues<T>(string message, T arg)
        {
            List<Action<object>> callbacks;
            lock (this.receivers)
            {
                if (!this.receivers.TryGetValue(message, out callbacks))
                {
                    return;
                }
                // The callbacks run from a copy, outside the lock, so a callback may register
                // another receiver without deadlock. A callback that throws stops the ones after
                // it.
                callbacks = new List<Action<object>>(callbacks);
            }
            foreach (Action<object> callback in callbacks)
            {
                callback(arg);
            }
        }
    }
}

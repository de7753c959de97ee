/*
 * Type-keyed publish/subscribe hub for the game's events.
 */
using System;
using System.Collections.Generic;

namespace Renrevel
{
    public static class EventManager
    {
        private static readonly Dictionary<Type, Delegate> _handlers = new Dictionary<Type, Delegate>();

        public static void Subscribe<T>(Action<T> handler)
        {
            Delegate current;
            _handlers.TryGetValue(typeof(T), out current);
            // Holds one multicast delegate per event type. Combining with a null current value
            // yields just the new handler.
            _handlers[typeof(T)] = Delegate.Combine(current, handler);
        }

        public static void Unsubscribe<T>(Action<T> handler)
        {
            Delegate current;
            if (_handlers.TryGetValue(typeof(T), out current))
            {
                // Removing the last handler leaves a null entry, which Invoke skips.
                _handlers[typeof(T)] = Delegate.Remove(current, handler);
            }
        }

        public static void Invoke<T>(T evt)
        {
            // Delegates are immutable, so this is a snapshot of the current handlers.
            Delegate handlers;
            // An event type with no subscribers is dropped silently.
            if (_handlers.TryGetValue(typeof(T), out handlers) && handlers != null)
            {
                ((Action<T>)handlers)(evt);
            }
        }

        /// <summary>
        /// Shorthand for events that carry no data; it raises a new default instance.
        /// </summary>
        public static void Invoke<T>() where T : new()
        {
            Invoke(new T());
        }
    }
}

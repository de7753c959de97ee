/*
 * Base for components that exist once per type; SingleInstance<T>.Instance finds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renrevel
{
    public class SingleInstance : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the concrete runtime type, so each subclass registers under its own type rather
        /// than under SingleInstance.
        /// </summary>
        internal static readonly Dictionary<Type, SingleInstance> Instances = new Dictionary<Type, SingleInstance>();

        protected virtual void Awake()
        {
            // A later instance of the same type replaces the earlier registration.
            Instances[GetType()] = this;
        }

        protected virtual void OnDestroy()
        {
            SingleInstance registered;
            // Only the registered object removes the entry, so destroying a replaced duplicate
            // leaves the newer instance reachable.
            if (Instances.TryGetValue(GetType(), out registered) && ReferenceEquals(registered, this))
            {
                Instances.Remove(GetType());
            }
        }
    }
}

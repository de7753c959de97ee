/*
 * Runs an action after a delay given in seconds, using a coroutine on this component. The wait
 * uses scaled game time, and a pending action is dropped if the object is deactivated or destroyed
 * first.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Renrevel
{
    public class DelayedCallback : SingleInstance
    {
        public void Callback(float seconds, Action action)
        {
            StartCoroutine(WaitAndCall(seconds, action));
        }

        private IEnumerator WaitAndCall(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}

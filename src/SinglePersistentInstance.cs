/*
 * Extends the base Awake so the component survives scene loads.
 */
using UnityEngine;

namespace Renrevel
{
    public class SinglePersistentInstance : SingleInstance
    {
        public SinglePersistentInstance() { }

        protected override void Awake()
        {
            base.Awake();
            // Called after base.Awake, so the base setup runs first.
            DontDestroyOnLoad(this);
        }
    }
}

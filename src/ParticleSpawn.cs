/*
 * Destroys its game object a configured number of seconds after it starts, which ends the effect.
 */
using UnityEngine;

namespace Renrevel
{
    public class ParticleSpawn : MonoBehaviour
    {
        [SerializeField]
        private float effectDuration = 1f;

        private void Start()
        {
            Destroy(gameObject, effectDuration);
        }
    }
}

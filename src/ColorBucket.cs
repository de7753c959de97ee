/*
 * Shows a paint bucket whose paint image takes a given colour; the paint can be hidden or shown on
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class ColorBucket : MonoBehaviour
    {
        [SerializeField]
        private Image paint;

        public void UpdateBucket(Color color)
        {
            paint.color = color;
        }

        public void SetBucketPaintVisibility(bool visible)
        {
            paint.gameObject.SetActive(visible);
        }
    }
}

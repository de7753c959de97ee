/*
 * Tints the touch indicator image with a given colour, and destroys the indicator's whole game
 * object on request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class BoardUnitTouchIndicator : MonoBehaviour
    {
        [SerializeField]
        private Image indicator;

        public void ShowIndicator(Color color)
        {
            indicator.color = color;
        }

        public void DestroyWhenPossible()
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Concrete dropdown whose change handler does nothing, leaving all reactions to listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class UIDropdown : IDropdown
    {
        protected override void OnDropdownChanged(int buttonID, int buttonValue)
        {}
    }
}

/*
 * Defines pointer directions, two per axis, and popup image kinds, where an unset value reads
 * NONE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renrevel
{
    public enum PointerOrientation
    {
        TopDown,
        BottomUp,
        LeftRight,
        RightLeft,
    }

    public enum PopupImageType
    {
        NONE,
        SAVE_GAME,
        MULTIPLAYER,
        VIDEO
    }
}

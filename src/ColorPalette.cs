/*
 * The player's nine colours as "#RRGGBB" strings, stored in PlayerPrefs.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class ColorPalette
    {
        public string[] Colors;
    }
}

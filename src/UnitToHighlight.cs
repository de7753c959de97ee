/*
 * A row, column or box the tutorial highlights, with its colour and label.
 */
using System;
using UnityEngine;

namespace Renrevel
{
    [Serializable]
    public class UnitToHighlight
    {
        public Unit Unit;
        public bool FillCenter;
        public Color Color;
        public string Text;
    }
}

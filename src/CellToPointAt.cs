/*
 * A cell the tutorial pointer points at, and from which side.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class CellToPointAt
    {
        public int CellID;
        public PointerOrientation PointerOrientation;
    }
}

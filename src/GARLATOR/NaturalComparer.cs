using System;
using System.Collections.Generic;

namespace GARLATOR
{
    /// <summary>
    /// Compares strings in natural order: runs of digits compare by their numeric size, so
    /// "Item2" sorts before "Item10"; other text compares case-insensitively.
    /// </summary>
    class NaturalComparer : IComparer<string>, IDisposable
    {
        public int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int ix = 0, iy = 0;
            while (ix < x.Length && iy < y.Length)
            {
                if (char.IsDigit(x[ix]) && char.IsDigit(y[iy]))
                {
                    int sx = ix, sy = iy;
                    while (ix < x.Length && char.IsDigit(x[ix])) ix++;
                    while (iy < y.Length && char.IsDigit(y[iy])) iy++;
                    string nx = x.Substring(sx, ix - sx).TrimStart('0');
                    string ny = y.Substring(sy, iy - sy).TrimStart('0');
                    // More significant digits is the larger number; equal lengths compare digit by digit.
                    if (nx.Length != ny.Length) return nx.Length.CompareTo(ny.Length);
                    int iCmp = string.CompareOrdinal(nx, ny);
                    if (iCmp != 0) return iCmp;
                }
                else
                {
                    int iCmp = string.Compare(x[ix].ToString(), y[iy].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (iCmp != 0) return iCmp;
                    ix++;
                    iy++;
                }
            }
            return (x.Length - ix).CompareTo(y.Length - iy);
        }

        public void Dispose()
        {
        }
    }
}

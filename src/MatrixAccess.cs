/*
 * Row-major indexing helper over a raw double reference: Get returns the element at offset
 * row·Cols + col, with no bounds check. For example, Cols 3, row 1, col 2 gives offset 5.
 */
using System.Runtime.CompilerServices;

namespace EQlib
{
    public ref struct MatrixAccess
    {
        public readonly int Rows;
        public readonly int Cols;

        public MatrixAccess(int rows, int cols)
        {
            this.Rows = rows;
            this.Cols = cols;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ref double Get(ref double begin, int row, int col)
        {
            return ref Unsafe.Add(ref begin, row * Cols + col);
        }
    }
}

/*
 * Turns a row and column into an element reference of a row-major block starting at a, without
 * bounds checks.
 */
using System.Runtime.CompilerServices;

namespace EQlib {
    public struct MatrixView {
        public readonly int Rows, Cols;

        public MatrixView(int rows, int cols) {
            Rows = rows;
            Cols = cols;
        }

        public ref double Value(ref double a, int row, int col) {
            return ref Unsafe.Add(ref a, row * Cols + col);
        }
    }
}

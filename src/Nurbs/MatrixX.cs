using System;

namespace EQlib.Nurbs;

/// <summary>
/// Dense matrix of doubles, stored row by row.
/// </summary>
public class MatrixX
{
    private readonly double[] _values;

    public MatrixX(int rows, int cols)
    {
        Rows = rows;
        Cols = cols;
        _values = new double[rows * cols];
    }

    public int Rows { get; }

    public int Cols { get; }

    /// <summary>
    /// Stored row by row: entry (r, c) is element r·Cols + c, so (1, 2) of a 3×4 matrix is element
    /// 6.
    /// </summary>
    public double this[int row, int col]
    {
        get => _values[row * Cols + col];
        set => _values[row * Cols + col] = value;
    }

    /// <summary>
    /// The copy gets its own array, so later writes to either matrix leave the other unchanged.
    /// </summary>
    internal MatrixX Duplicate()
    {
        var result = new MatrixX(Rows, Cols);
        Array.Copy(_values, result._values, _values.Length);
        return result;
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EQlib
{
    /// <summary>
    /// What a compute asks an objective or constraint for: the value, the gradient and the
    /// Hessian.
    /// </summary>
    [Flags]
    public enum Request
    {
        None = 0,
        F = 1,
        Df = 2,
        Hm = 4,
        All = F | Df | Hm,
    }

    /// <summary>
    /// A vector of doubles over storage owned by the caller.
    /// </summary>
    public ref struct RefVector
    {
        private readonly Span<double> _data;

        public RefVector(Span<double> data) { _data = data; }

        public int Count => _data.Length;

        public ref double this[int index] => ref _data[index];

        public ref double Begin => ref MemoryMarshal.GetReference(_data);

        public void SetZero() => _data.Clear();
    }

    /// <summary>
    /// A row-major matrix of doubles over storage owned by the caller.
    /// </summary>
    public ref struct RefMatrix
    {
        private readonly Span<double> _data;

        public RefMatrix(Span<double> data, int rows, int cols)
        {
            _data = data;
            Rows = rows;
            Cols = cols;
        }

        public int Rows { get; }
        public int Cols { get; }

        public ref double this[int row, int col] => ref _data[row * Cols + col];

        public ref double Begin => ref MemoryMarshal.GetReference(_data);

        public void SetZero() => _data.Clear();
    }

    /// <summary>
    /// A term of the energy over its parameters: f, its gradient df and the upper triangle of its
    /// Hessian hm, in the order of Parameters.
    /// </summary>
    public interface IObjective
    {
        List<Variable> Parameters { get; }

        void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request);
    }

    public abstract class Objective : IObjective
    {
        protected Objective(int capacity)
        {
            Parameters = new List<Variable>(capacity);
        }

        public List<Variable> Parameters { get; }

        public abstract void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request);
    }
}

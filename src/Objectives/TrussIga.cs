/*
 * Evaluates an axial energy along a curve of control nodes, with gradient and Hessian, over the x,
 * y and z of every node. Add stores one record per integration point from the squared length of
 * the row-1 tangent: a stiffness W scaled by 1/|a1|⁴ and a prestress term V scaled by 1/|a1|².
 * Compute sums over all records, adding to f and accumulating into zeroed df and the upper
 * triangle of hm. With UpdateReference set, each record is re-based to the current tangent length
 * before use, rescaling V and W.
 */
using System;
using System.Collections.Generic;
using EQlib.Nurbs;

namespace EQlib.Objectives
{
    internal class TrussIga : Objective
    {
        /// <summary>
        /// Node k owns parameters 3k to 3k+2, matching the index arithmetic in Compute.
        /// </summary>
        public readonly List<Node> _nodes;
        private readonly double _area;
        /// <summary>
        /// Axial stiffness E·A shared by all points.
        /// </summary>
        private readonly double _d;
        private readonly List<Data> _data;
        public bool UpdateReference { get; private set; }

        public TrussIga(List<Node> nodes, double youngsModulus, double area, bool updateReference) : base(0)
        {
            foreach (var node in nodes)
            {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            _nodes = nodes;
            _area = area;
            _d = youngsModulus * area;
            _data = new List<Data>();
            UpdateReference = updateReference;
        }

        public int Add(MatrixX shapeFunctions, double prestress, double weight)
        {
            var a1 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 1);
            var lsq = a1.Dot(a1);
            // inv is 1 / |a1|^2, so a zero tangent gives infinity. For example, lsq = 4 gives
            // inv = 0.25, and w becomes 0.25 * d / 16 * weight.
            var inv = 1.0 / lsq;
            var w = 0.25 * _d * inv * inv * weight;
            // V carries prestress·area·weight/2 divided by the squared tangent length.
            var v = 0.5 * inv * _area * prestress * weight;
            // The squared reference length lsq becomes the record's RefA.
            _data.Add(new Data(lsq, w, v, shapeFunctions));
            return _data.Count - 1;
        }

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            // df and hm are reset, f is not: energy accumulates onto the caller's value.
            df.SetZero();
            hm.SetZero();
            var count = _nodes.Count;
            foreach (var data in _data)
            {
                var t = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 1);
                var tlsq = t.Dot(t);
                // Re-basing sets RefA to the current squared length, so d is zero and only V
                // contributes to force.
                if (UpdateReference)
                {
                    data.Set(tlsq);
                }

                // d is the change in squared tangent length.
                var d = tlsq - data.RefA;
                var wd = data.W * d;
                if (request.HasFlag(Request.F))
                {
                    f += 0.5 * wd * d + data.V * d;
                }

                // Axial force measure: prestress plus elastic part. It also gives the geometric
                // term 2 * force on the Hessian diagonal.
                var force = wd + data.V;
                // ∂(t·t)/∂t = 2t, so x, y and z are derivatives with respect to the tangent; node
                // i receives them times its row-1 value.
                var x = 2.0 * t.X * force;
                var y = 2.0 * t.Y * force;
                var z = 2.0 * t.Z * force;
                if (request.HasFlag(Request.Df))
                {
                    for (var i = 0; i < count; i++)
                    {
                        var ix = i * 3;
                        var ti = data.ShapeFunctions[1, i];
                        df[ix] += x * ti;
                        df[ix + 1] += y * ti;
                        df[ix + 2] += z * ti;
                    }
                }

                if (request.HasFlag(Request.Hm))
                {
                    // Second derivative in tangent space: 4W·t⊗t from the elastic part plus
                    // 2·force on the diagonal.
                    var x4w = 4.0 * data.W;
                    var xx = x4w * t.X * t.X + 2.0 * force;
                    var xy = x4w * t.X * t.Y;
                    var xz = x4w * t.X * t.Z;
                    var yy = x4w * t.Y * t.Y + 2.0 * force;
                    var yz = x4w * t.Y * t.Z;
                    var zz = x4w * t.Z * t.Z + 2.0 * force;
                    for (var i = 0; i < count; i++)
                    {
                        var ix = i * 3;
                        var ti = data.ShapeFunctions[1, i];
                        var ti2 = ti * ti;
                        // Only the upper triangle is written: the upper half of each node's own
                        // block and full blocks for j > i.
                        hm[ix, ix] += xx * ti2;
                        hm[ix, ix + 1] += xy * ti2;
                        hm[ix, ix + 2] += xz * ti2;
                        hm[ix + 1, ix + 1] += yy * ti2;
                        hm[ix + 1, ix + 2] += yz * ti2;
                        hm[ix + 2, ix + 2] += zz * ti2;
                        for (var j = i + 1; j < count; j++)
                        {
                            var jx = j * 3;
                            var tj = data.ShapeFunctions[1, j];
                            var tij = ti * tj;
                            hm[ix, jx] += xx * tij;
                            hm[ix, jx + 1] += xy * tij;
                            hm[ix, jx + 2] += xz * tij;
                            hm[ix + 1, jx] += xy * tij;
                            hm[ix + 1, jx + 1] += yy * tij;
                            hm[ix + 1, jx + 2] += yz * tij;
                            hm[ix + 2, jx] += xz * tij;
                            hm[ix + 2, jx + 1] += yz * tij;
                            hm[ix + 2, jx + 2] += zz * tij;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-point record; ShapeFunctions is fixed, while V, W and RefA change when Set re-bases.
        /// </summary>
        private class Data
        {
            public double V;
            public double W;
            public double RefA;

            public Data(double refA, double w, double v, MatrixX shapeFunctions)
            {
                V = v;
                W = w;
                RefA = refA;
                ShapeFunctions = shapeFunctions;
            }

            public MatrixX ShapeFunctions { get; }

            public void Set(double actA)
            {
                // Example: RefA = 4 and actA = 16 give wr = 0.5, so V halves, W is multiplied by
                // 0.125 and RefA becomes 16. With RefA positive, an actA of zero makes wr
                // infinite.
                var wr = Math.Sqrt(RefA / actA);
                V *= wr;
                W *= Math.Pow(wr, 3);
                RefA = actA;
            }
        }
    }
}

/*
 * Evaluates a membrane energy over a patch of control nodes, with its gradient and Hessian,
 * treating every node's x, y and z as parameters. Add is called once per integration point. It
 * evaluates two tangents from rows 1 and 2 of the shape-function matrix and stores a reference
 * metric, a rotated material weight and a prestress term. Compute walks all stored points and
 * compares the current metric with the stored one. It adds energy to f and writes gradient and
 * upper-triangle Hessian entries into df and hm through raw ref offsets. UpdateReference changes
 * what Add stores and makes Compute re-base each point to the current shape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EQlib.Nurbs;

namespace EQlib.Objectives
{
    internal class MembraneIga : Objective
    {
        /// <summary>
        /// Node k owns parameters 3k, 3k+1 and 3k+2, the order the constructor adds them and
        /// Compute writes df and hm. Tangents are re-evaluated from these nodes on every Add and
        /// Compute.
        /// </summary>
        private readonly List<Node> _nodes;
        private readonly double _thickness;
        /// <summary>
        /// Six material entries shared by all points; Add combines them with each point's own
        /// transformation.
        /// </summary>
        private readonly Weight3 _d;
        /// <summary>
        /// One record per integration point, at the index Add returned; Compute visits every record
        /// on each call and Clear empties the list.
        /// </summary>
        private readonly List<Data> _data;
        /// <summary>
        /// Add and Compute both branch on this flag, and the V that Add stores has a different form
        /// in each branch, so a point is read consistently only if the flag is the same when it is
        /// added and when it is computed.
        /// </summary>
        public bool UpdateReference { get; set; }

        public MembraneIga(List<Node> nodes, double youngsModulus, double poissonsRatio,
            double thickness, bool updateReference)
            : base(nodes.Count * 3)
        {
            foreach (var node in nodes)
            {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            // For example E = 1000, t = 0.1 and ν = 0.3 give d = 100 / 0.91 ≈ 109.9, an
            // off-diagonal νd ≈ 33.0 and a shear entry 0.35·d ≈ 38.5; a ratio of exactly 1 divides
            // by zero.
            var d = youngsModulus * thickness / (1.0 - Math.Pow(poissonsRatio, 2));
            _d = new Weight3(d, poissonsRatio * d, 0.0, d, 0.0, (1.0 - poissonsRatio) / 2.0 * d);
            _nodes = nodes;
            _thickness = thickness;
            _data = new List<Data>();
            UpdateReference = updateReference;
        }

        public int Add(MatrixX shapeFunctions, double weight, Vector3 prestress)
        {
            // Rows 1 and 2 of shapeFunctions give the two tangents at this point; Compute uses the
            // same rows again for the chain rule.
            var a1 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 1);
            var a2 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 2);
            // tran maps the tangent frame to a Cartesian one; refA is kept as the reference that
            // Compute subtracts from the current metric.
            var tran = Matrix3.CartesianTransformation(a1, a2, out var refA);
            if (!UpdateReference)
            {
                var w = Weight3.Create(tran, _d, weight / 4.0);
                // Prestress is rotated into the tangent frame once here and scaled by
                // thickness·weight/2, so Compute can use V as stored.
                var v = tran.TransposedDot(prestress) * (_thickness * weight / 2.0);
                _data.Add(new Data(refA, w, v, shapeFunctions));
            }
            else
            {
                // Here the prestress stays unrotated and is divided by the current tangent area
                // |a1 × a2|; Compute multiplies it back by the area of the then-current shape and
                // rotates it with the then-current tran.
                var area = a1.Cross(a2).Length;
                var p = prestress * _thickness * weight / 2.0;
                var w = Weight3.Create(tran, _d, weight / 4.0);
                var v = p / area;
                _data.Add(new Data(refA, w, v, shapeFunctions));
            }
            // The returned index is the record's position in _data and stays valid until Clear.
            return _data.Count - 1;
        }

        public void Clear() => _data.Clear();

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            // df and hm are zeroed before accumulation, but f is only added to, so its starting
            // value is kept.
            df.SetZero();
            hm.SetZero();
            var count = _nodes.Count;
            var size = count * 3;
            ref var dfBegin = ref df.Begin;
            ref var hmBegin = ref hm.Begin;
            // Row-major view over hm with 3·node-count columns, used only to turn row and column
            // into an offset.
            var m = new MatrixAccess(size, size);
            foreach (var data in _data)
            {
                var a1 = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 1);
                var a2 = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 2);
                // Current metric ordered (a1·a1, a2·a2, a1·a2), the same order as RefA and V.
                var actA = new Vector3(a1.Dot(a1), a2.Dot(a2), a1.Dot(a2));
                var v = data.V;
                // RefA becomes the current metric, so cm is zero: f gains nothing, b is zero and p
                // equals the prestress term, while the Hessian still gets material terms from W,
                // which keeps the frame from Add.
                if (UpdateReference)
                {
                    var tran = Matrix3.CartesianTransformation(a1, a2, out _);
                    var area = a1.Cross(a2).Length;
                    var p = data.V * area;
                    v = tran.TransposedDot(p);
                    data.RefA = actA;
                }
                var cm = actA - data.RefA;
                // b is the weighted strain W·cm, used both for the energy and for p.
                var b = data.W.Dot(cm);
                if (request.HasFlag(Request.F))
                {
                    f += 0.5 * b.Dot(cm) + v.Dot(cm);
                }

                // p1, p2 and p3 are the derivatives of the point's energy with respect to a1·a1,
                // a2·a2 and a1·a2.
                var p1 = v.X + b.X;
                var p2 = v.Y + b.Y;
                var p3 = v.Z + b.Z;

                if (request.HasFlag(Request.Df))
                {
                    // Chain rule: ∂(a1·a1)/∂a1 = 2a1 and ∂(a1·a2)/∂a1 = a2, so g1 is the
                    // derivative with respect to a1 and g2 likewise for a2.
                    var g1x = 2.0 * a1.X * p1 + a2.X * p3;
                    var g1y = 2.0 * a1.Y * p1 + a2.Y * p3;
                    var g1z = 2.0 * a1.Z * p1 + a2.Z * p3;
                    var g2x = 2.0 * a2.X * p2 + a1.X * p3;
                    var g2y = 2.0 * a2.Y * p2 + a1.Y * p3;
                    var g2z = 2.0 * a2.Z * p2 + a1.Z * p3;
                    // Node i receives g1 scaled by its row-1 value plus g2 scaled by its row-2
                    // value.
                    for (var i = 0; i < count; i++)
                    {
                        var ix = i * 3;
                        var xi = data.ShapeFunctions[1, i];
                        var yi = data.ShapeFunctions[2, i];
                        Unsafe.Add(ref dfBegin, ix) += g1x * xi + g2x * yi;
                        Unsafe.Add(ref dfBegin, ix + 1) += g1y * xi + g2y * yi;
                        Unsafe.Add(ref dfBegin, ix + 2) += g1z * xi + g2z * yi;
                    }
                }

                if (request.HasFlag(Request.Hm))
                {
                    // Outer products of the tangents feed the material part of the second
                    // derivatives.
                    var zaa = a1.OuterProduct();
                    var zab = a1.OuterProduct(a2);
                    var zbb = a2.OuterProduct();
                    // The twenty-one values are the distinct second-derivative entries with
                    // respect to the tangent components: six for a1 with a1, nine for a1 with a2
                    // and six for a2 with a2. Block diagonals carry the geometric terms 2·p1, p3
                    // and 2·p2.
                    var raa00 = 4.0 * zaa.W00 * data.W.W00 + 4.0 * zab.M00 * data.W.W02 + zbb.W00 * data.W.W22 + 2.0 * p1;
                    var raa01 = 4.0 * zaa.W01 * data.W.W00 + 2.0 * zab.M01 * data.W.W02 + 2.0 * zab.M10 * data.W.W02 + zbb.W01 * data.W.W22;
                    var raa02 = 4.0 * zaa.W02 * data.W.W00 + 2.0 * zab.M02 * data.W.W02 + 2.0 * zab.M20 * data.W.W02 + zbb.W02 * data.W.W22;
                    var rab00 = 4.0 * zab.M00 * data.W.W01 + 2.0 * zaa.W00 * data.W.W02 + 2.0 * zbb.W00 * data.W.W12 + zab.M00 * data.W.W22 + p3;
                    var rab01 = 4.0 * zab.M01 * data.W.W01 + 2.0 * zaa.W01 * data.W.W02 + 2.0 * zbb.W01 * data.W.W12 + zab.M10 * data.W.W22;
                    var rab02 = 4.0 * zab.M02 * data.W.W01 + 2.0 * zaa.W02 * data.W.W02 + 2.0 * zbb.W02 * data.W.W12 + zab.M20 * data.W.W22;
                    var rab10 = 4.0 * zaa.W11 * data.W.W00 + 4.0 * zab.M11 * data.W.W02 + zbb.W11 * data.W.W22 + 2.0 * p1;
                    var rab11 = 4.0 * zaa.W12 * data.W.W00 + 2.0 * zab.M12 * data.W.W02 + 2.0 * zab.M21 * data.W.W02 + zbb.W12 * data.W.W22;
                    var rab12 = 4.0 * zab.M10 * data.W.W01 + 2.0 * zaa.W01 * data.W.W02 + 2.0 * zbb.W01 * data.W.W12 + zab.M01 * data.W.W22;
                    var rab20 = 4.0 * zab.M11 * data.W.W01 + 2.0 * zaa.W11 * data.W.W02 + 2.0 * zbb.W11 * data.W.W12 + zab.M11 * data.W.W22 + p3;
                    var rab21 = 4.0 * zab.M12 * data.W.W01 + 2.0 * zaa.W12 * data.W.W02 + 2.0 * zbb.W12 * data.W.W12 + zab.M21 * data.W.W22;
                    var rab22 = 4.0 * zaa.W22 * data.W.W00 + 4.0 * zab.M22 * data.W.W02 + zbb.W22 * data.W.W22 + 2.0 * p1;
                    var rba00 = 4.0 * zab.M20 * data.W.W01 + 2.0 * zaa.W02 * data.W.W02 + 2.0 * zbb.W02 * data.W.W12 + zab.M02 * data.W.W22;
                    var rba01 = 4.0 * zab.M21 * data.W.W01 + 2.0 * zaa.W12 * data.W.W02 + 2.0 * zbb.W12 * data.W.W12 + zab.M12 * data.W.W22;
                    var rba02 = 4.0 * zab.M22 * data.W.W01 + 2.0 * zaa.W22 * data.W.W02 + 2.0 * zbb.W22 * data.W.W12 + zab.M22 * data.W.W22 + p3;
                    var rba10 = 4.0 * zbb.W00 * data.W.W11 + 4.0 * zab.M00 * data.W.W12 + zaa.W00 * data.W.W22 + 2.0 * p2;
                    var rba11 = 4.0 * zbb.W01 * data.W.W11 + 2.0 * zab.M01 * data.W.W12 + 2.0 * zab.M10 * data.W.W12 + zaa.W01 * data.W.W22;
                    var rba12 = 4.0 * zbb.W02 * data.W.W11 + 2.0 * zab.M02 * data.W.W12 + 2.0 * zab.M20 * data.W.W12 + zaa.W02 * data.W.W22;
                    var rba20 = 4.0 * zbb.W11 * data.W.W11 + 4.0 * zab.M11 * data.W.W12 + zaa.W11 * data.W.W22 + 2.0 * p2;
                    var rba21 = 4.0 * zbb.W12 * data.W.W11 + 2.0 * zab.M12 * data.W.W12 + 2.0 * zab.M21 * data.W.W12 + zaa.W12 * data.W.W22;
                    var rba22 = 4.0 * zbb.W22 * data.W.W11 + 4.0 * zab.M22 * data.W.W12 + 2.0 * p2 + zaa.W22 * data.W.W22;
                    // Only the upper triangle of hm is written: the upper half of each node's own
                    // block and the full 3×3 block for every later node j.
                    for (var i = 0; i < count; i++)
                    {
                        var ix = i * 3;
                        var si = data.ShapeFunctions[1, i];
                        var ti = data.ShapeFunctions[2, i];
                        var si2 = si * si;
                        var sit = si * ti;
                        var tis = ti * si;
                        var ti2 = ti * ti;
                        // Each entry mixes the tangent blocks by products of node i's row-1 value
                        // si and row-2 value ti.
                        m.Get(ref hmBegin, ix, ix) += raa00 * si2 + rab00 * tis + rab00 * sit + rba10 * ti2;
                        m.Get(ref hmBegin, ix, ix + 1) += raa01 * si2 + rab12 * tis + rab01 * sit + rba11 * ti2;
                        m.Get(ref hmBegin, ix, ix + 2) += raa02 * si2 + rba00 * tis + rab02 * sit + rba12 * ti2;
                        m.Get(ref hmBegin, ix + 1, ix + 1) += rab10 * si2 + rab20 * tis + rab20 * sit + rba20 * ti2;
                        m.Get(ref hmBegin, ix + 1, ix + 2) += rab11 * si2 + rba01 * tis + rab21 * sit + rba21 * ti2;
                        m.Get(ref hmBegin, ix + 2, ix + 2) += rab22 * si2 + rba02 * tis + rba02 * sit + rba22 * ti2;
                        // Blocks with j < i are not written.
                        for (var j = i + 1; j < count; j++)
                        {
                            var jx = j * 3;
                            var sj = data.ShapeFunctions[1, j];
                            var tj = data.ShapeFunctions[2, j];
                            var sisj = si * sj;
                            var sitj = si * tj;
                            var tisj = ti * sj;
                            var titj = ti * tj;
                            m.Get(ref hmBegin, ix, jx) += raa00 * sisj + rab00 * tisj + rab00 * sitj + rba10 * titj;
                            m.Get(ref hmBegin, ix, jx + 1) += raa01 * sisj + rab12 * tisj + rab01 * sitj + rba11 * titj;
                            m.Get(ref hmBegin, ix, jx + 2) += raa02 * sisj + rba00 * tisj + rab02 * sitj + rba12 * titj;
                            m.Get(ref hmBegin, ix + 1, jx) += raa01 * sisj + rab01 * tisj + rab12 * sitj + rba11 * titj;
                            m.Get(ref hmBegin, ix + 1, jx + 1) += rab10 * sisj + rab20 * tisj + rab20 * sitj + rba20 * titj;
                            m.Get(ref hmBegin, ix + 1, jx + 2) += rab11 * sisj + rba01 * tisj + rab21 * sitj + rba21 * titj;
                            m.Get(ref hmBegin, ix + 2, jx) += raa02 * sisj + rab02 * tisj + rba00 * sitj + rba12 * titj;
                            m.Get(ref hmBegin, ix + 2, jx + 1) += rab11 * sisj + rab21 * tisj + rba01 * sitj + rba21 * titj;
                            m.Get(ref hmBegin, ix + 2, jx + 2) += rab22 * sisj + rba02 * tisj + rba02 * sitj + rba22 * titj;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-point record whose V, W and RefA are set by Add, with RefA overwritten by Compute
        /// when re-basing.
        /// </summary>
        private class Data
        {
            public Vector3 V;
            public Weight3 W;
            public Vector3 RefA;
            public MatrixX ShapeFunctions;
            public Vector3 Prestress;
            public double Thickness;
            public double Weight;

            public Data(Vector3 refA, Weight3 w, Vector3 v, MatrixX shapeFunctions)
            {
                V = v;
                W = w;
                RefA = refA;
                ShapeFunctions = shapeFunctions;
            }

            private void Update(Weight3 d, Vector3 refA1, Vector3 refA2)
            {
                var tran = Matrix3.CartesianTransformation(refA1, refA2, out _);
                V = tran.TransposedDot(Prestress) * (Thickness * Weight / 2.0);
                W = Weight3.Create(tran, d, Weight / 4.0);
            }
        }

        /// <summary>
        /// Turns a row and column into a row-major offset from a ref double, with no bounds check.
        /// </summary>
        public ref struct MatrixAccess
        {
            public readonly int Rows;
            public readonly int Cols;

            public MatrixAccess(int rows, int cols)
            {
                Rows = rows;
                Cols = cols;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ref double Get(ref double begin, int row, int col)
            {
                // For Cols = 6, row 1 and column 4 give offset 10; Rows is not consulted.
                return ref Unsafe.Add(ref begin, row * Cols + col);
            }
        }
    }
}

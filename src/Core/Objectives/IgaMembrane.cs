/*
 * Computes an elastic surface energy with prestress, its gradient and the upper triangle of its
 * Hessian with respect to the X, Y and Z coordinates of a node list. The constructor registers
 * those coordinates and builds a thickness-scaled plane-stress matrix. Each Add call evaluates two
 * tangent vectors at one point from rows 1 and 2 of its shape-function matrix, then stores
 * reference metric values with weighted stiffness and prestress terms. Compute re-evaluates the
 * tangents for every stored point and sums each point's share into f, df and hm as the request
 * flags select.
 */
using System;
using System.Collections.Generic;
using EQlib.Nurbs;

namespace EQlib.Core.Objectives {
    class IgaMembrane : Objective {
        /// <summary>
        /// Per-point state fixed by Add: reference metric values, transformed stiffness and
        /// prestress weights, and the shape-function matrix that Compute reuses.
        /// </summary>
        class Data {
            public Vector3 RefA;
            public Weight3 WeightA;
            public Vector3 WeightPrestressA;

            public Data(Vector3 refA, Weight3 weightA, Vector3 weightPrestressA, MatrixX shapeFunctions) {
                RefA = refA;
                WeightA = weightA;
                WeightPrestressA = weightPrestressA;
                ShapeFunctions = shapeFunctions;
            }

            public MatrixX ShapeFunctions { get; }
        }

        readonly List<Node> _nodes;
        readonly double _thickness;
        readonly Weight3 _d;

        readonly List<Data> _data;

        public IgaMembrane(List<Node> nodes, double youngsModulus, double poissonsRatio, double thickness)
            : base(nodes.Count * 3) {
            // Node i's X, Y and Z land at indices 3i, 3i+1 and 3i+2, which is the layout Compute
            // uses for df and hm.
            foreach (var node in nodes) {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            {
                // dUni is E·t/(1−ν²). With E=210000, ν=0.3 and t=1 it is about 230769, the ν
                // coupling is about 69231 and the shear term (1−ν)/2·dUni is about 80769.
                var dUni = youngsModulus * thickness / (1 - Math.Pow(poissonsRatio, 2));
                _d = new Weight3(dUni, poissonsRatio * dUni, 0, dUni, 0, (1 - poissonsRatio) / 2 * dUni);
            }

            _nodes = nodes;
            _thickness = thickness;
            _data = new List<Data>();
        }

        /// <summary>
        /// Node positions at the time of the call fix the reference metric for this point; the
        /// return value is the index of the new entry.
        /// </summary>
        public int Add(MatrixX shapeFunctions, double weight, Vector3 prestress) {
            var a1 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 1);
            var a2 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 2);

            var t = Matrix3.CartesianTransformation(a1, a2, out var refA);
            // The stiffness weight uses weight/4 and the prestress below uses weight/2, the
            // factors that appear when strain is taken as half the metric change a used in
            // Compute.
            var weightA = Weight3.Create(t, _d, weight / 4);

            var weightPrestress = (t.TransposedDot(prestress) * (_thickness * weight / 2));
            _data.Add(new Data(refA, weightA, weightPrestress, shapeFunctions));

            return _data.Count - 1;
        }

        /// <summary>
        /// df and hm are cleared, but f is only added to, so its incoming value stays in the total;
        /// with no points added, df and hm end at zero.
        /// </summary>
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request) {
            df.SetZero();
            hm.SetZero();

            var n = _nodes.Count;
            foreach (var data in _data) {
                var d1 = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 1);
                var d2 = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 2);

                // a is the change of (a1·a1, a2·a2, a1·a2) since Add; at the reference positions
                // it is zero, and only the prestress term drives the gradient.
                var a = new Vector3(d1.Dot(d1), d2.Dot(d2), d1.Dot(d2)) - data.RefA;
                var re = data.WeightA.Dot(a);

                if (request.HasFlag(Request.F)) {
                    f += 0.5 * re.Dot(a) + data.WeightPrestressA.Dot(a);
                }

                // r0, r1 and r2 are ∂f/∂a; they are computed outside the flag checks because both
                // the gradient and the Hessian use them.
                var r0 = data.WeightPrestressA.X + re.X;
                var r1 = data.WeightPrestressA.Y + re.Y;
                var r2 = data.WeightPrestressA.Z + re.Z;

                if (request.HasFlag(Request.Df)) {
                    // With respect to d1, a1·a1 changes by 2·d1 and a1·a2 by d2, so g1 = ∂f/∂d1;
                    // g2 mirrors this for d2.
                    var g1x = 2 * d1.X * r0 + d2.X * r2;
                    var g1y = 2 * d1.Y * r0 + d2.Y * r2;
                    var g1z = 2 * d1.Z * r0 + d2.Z * r2;
                    var g2x = 2 * d2.X * r1 + d1.X * r2;
                    var g2y = 2 * d2.Y * r1 + d1.Y * r2;
                    var g2z = 2 * d2.Z * r1 + d1.Z * r2;

                    for (var i = 0; i < n; i++) {
                        var j = i * 3;
                        var nu = data.ShapeFunctions[1, i];
                        var nv = data.ShapeFunctions[2, i];

                        // d1 and d2 are node coordinates weighted by rows 1 and 2, so node i gets
                        // g1·Nu + g2·Nv.
                        df[j] += g1x * nu + g2x * nv;
                        df[j + 1] += g1y * nu + g2y * nv;
                        df[j + 2] += g1z * nu + g2z * nv;
                    }
                }

                if (request.HasFlag(Request.Hm)) {
                    // The Hessian in d1 and d2 is built as three 3×3 blocks: h00, h10, h20, h02,
                    // h12 and h04 for d1–d1; h05, h15, h25, h06, h16 and h26 for d2–d2; the other
                    // nine for d1–d2. Their diagonals add 2·r0, 2·r1 and r2, which are the
                    // constant second derivatives of a1·a1, a2·a2 and a1·a2 times r.
                    var d11 = d1.OuterProduct();
                    var d12 = d1.OuterProduct(d2);
                    var d22 = d2.OuterProduct();

                    var h00 = 4 * d11.W00 * data.WeightA.W00 + 4 * d12.M00 * data.WeightA.W02 + d22.W00 * data.WeightA.W22 + 2 * r0;
                    var h10 = 4 * d11.W01 * data.WeightA.W00 + 2 * d12.M01 * data.WeightA.W02 + 2 * d12.M10 * data.WeightA.W02 + d22.W01 * data.WeightA.W22;
                    var h20 = 4 * d11.W02 * data.WeightA.W00 + 2 * d12.M02 * data.WeightA.W02 + 2 * d12.M20 * data.WeightA.W02 + d22.W02 * data.WeightA.W22;

                    var h01 = 4 * d12.M00 * data.WeightA.W01 + 2 * d11.W00 * data.WeightA.W02 + 2 * d22.W00 * data.WeightA.W12 + d12.M00 * data.WeightA.W22 + r2;
                    var h11 = 4 * d12.M01 * data.WeightA.W01 + 2 * d11.W01 * data.WeightA.W02 + 2 * d22.W01 * data.WeightA.W12 + d12.M10 * data.WeightA.W22;
                    var h21 = 4 * d12.M02 * data.WeightA.W01 + 2 * d11.W02 * data.WeightA.W02 + 2 * d22.W02 * data.WeightA.W12 + d12.M20 * data.WeightA.W22;

                    var h02 = 4 * d11.W11 * data.WeightA.W00 + 4 * d12.M11 * data.WeightA.W02 + d22.W11 * data.WeightA.W22 + 2 * r0;
                    var h12 = 4 * d11.W12 * data.WeightA.W00 + 2 * d12.M12 * data.WeightA.W02 + 2 * d12.M21 * data.WeightA.W02 + d22.W12 * data.WeightA.W22;
                    var h22 = 4 * d12.M10 * data.WeightA.W01 + 2 * d11.W01 * data.WeightA.W02 + 2 * d22.W01 * data.WeightA.W12 + d12.M01 * data.WeightA.W22;

                    var h03 = 4 * d12.M11 * data.WeightA.W01 + 2 * d11.W11 * data.WeightA.W02 + 2 * d22.W11 * data.WeightA.W12 + d12.M11 * data.WeightA.W22 + r2;
                    var h13 = 4 * d12.M12 * data.WeightA.W01 + 2 * d11.W12 * data.WeightA.W02 + 2 * d22.W12 * data.WeightA.W12 + d12.M21 * data.WeightA.W22;
                    var h23 = 4 * d12.M20 * data.WeightA.W01 + 2 * d11.W02 * data.WeightA.W02 + 2 * d22.W02 * data.WeightA.W12 + d12.M02 * data.WeightA.W22;

                    var h04 = 4 * d11.W22 * data.WeightA.W00 + 4 * d12.M22 * data.WeightA.W02 + d22.W22 * data.WeightA.W22 + 2 * r0;
                    var h14 = 4 * d12.M21 * data.WeightA.W01 + 2 * d11.W12 * data.WeightA.W02 + 2 * d22.W12 * data.WeightA.W12 + d12.M12 * data.WeightA.W22;
                    var h24 = 4 * d12.M22 * data.WeightA.W01 + 2 * d11.W22 * data.WeightA.W02 + 2 * d22.W22 * data.WeightA.W12 + d12.M22 * data.WeightA.W22 + r2;

                    var h05 = 4 * d22.W00 * data.WeightA.W11 + 4 * d12.M00 * data.WeightA.W12 + d11.W00 * data.WeightA.W22 + 2 * r1;
                    var h15 = 4 * d22.W01 * data.WeightA.W11 + 2 * d12.M01 * data.WeightA.W12 + 2 * d12.M10 * data.WeightA.W12 + d11.W01 * data.WeightA.W22;
                    var h25 = 4 * d22.W02 * data.WeightA.W11 + 2 * d12.M02 * data.WeightA.W12 + 2 * d12.M20 * data.WeightA.W12 + d11.W02 * data.WeightA.W22;

                    var h06 = 4 * d22.W11 * data.WeightA.W11 + 4 * d12.M11 * data.WeightA.W12 + d11.W11 * data.WeightA.W22 + 2 * r1;
                    var h16 = 4 * d22.W12 * data.WeightA.W11 + 2 * d12.M12 * data.WeightA.W12 + 2 * d12.M21 * data.WeightA.W12 + d11.W12 * data.WeightA.W22;
                    var h26 = 4 * d22.W22 * data.WeightA.W11 + 4 * d12.M22 * data.WeightA.W12 + 2 * r1 + d11.W22 * data.WeightA.W22;

                    for (var i = 0; i < n; i++) {
                        var j = i * 3;

                        var nu0 = data.ShapeFunctions[1, i];
                        var nv0 = data.ShapeFunctions[2, i];

                        var n00 = nu0 * nu0;
                        var n10 = nu0 * nv0;
                        var n20 = nv0 * nu0;
                        var n30 = nv0 * nv0;

                        // Every write into hm has column ≥ row, so only the upper triangle is
                        // filled and the lower half keeps the zeros from SetZero.
                        hm[j, j] += h00 * n00 + h01 * n20 + h01 * n10 + h05 * n30;
                        hm[j, j + 1] += h10 * n00 + h22 * n20 + h11 * n10 + h15 * n30;
                        hm[j, j + 2] += h20 * n00 + h23 * n20 + h21 * n10 + h25 * n30;

                        hm[j + 1, j + 1] += h02 * n00 + h03 * n20 + h03 * n10 + h06 * n30;
                        hm[j + 1, j + 2] += h12 * n00 + h14 * n20 + h13 * n10 + h16 * n30;

                        hm[j + 2, j + 2] += h04 * n00 + h24 * n20 + h24 * n10 + h26 * n30;

                        // For each later node s the full 3×3 coupling block is written; the d1–d2
                        // block enters directly through Nu_i·Nv_s and transposed through
                        // Nv_i·Nu_s.
                        for (var s = i + 1; s < n; s++) {
                            var k = s * 3;

                            var nu1 = data.ShapeFunctions[1, s];
                            var nv1 = data.ShapeFunctions[2, s];

                            var n01 = nu0 * nu1;
                            var n11 = nu0 * nv1;
                            var n21 = nv0 * nu1;
                            var n31 = nv0 * nv1;

                            hm[j, k] += h00 * n01 + h01 * n21 + h01 * n11 + h05 * n31;
                            hm[j, k + 1] += h10 * n01 + h22 * n21 + h11 * n11 + h15 * n31;
                            hm[j, k + 2] += h20 * n01 + h23 * n21 + h21 * n11 + h25 * n31;

                            hm[j + 1, k] += h10 * n01 + h11 * n21 + h22 * n11 + h15 * n31;
                            hm[j + 1, k + 1] += h02 * n01 + h03 * n21 + h03 * n11 + h06 * n31;
                            hm[j + 1, k + 2] += h12 * n01 + h14 * n21 + h13 * n11 + h16 * n31;

                            hm[j + 2, k] += h20 * n01 + h21 * n21 + h23 * n11 + h25 * n31;
                            hm[j + 2, k + 1] += h12 * n01 + h13 * n21 + h14 * n11 + h16 * n31;
                            hm[j + 2, k + 2] += h04 * n01 + h24 * n21 + h24 * n11 + h26 * n31;
                        }
                    }
                }
            }
        }
    }
}

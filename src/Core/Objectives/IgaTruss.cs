/*
 * Computes an elastic curve energy with prestress, its gradient and the upper triangle of its
 * Hessian over the X, Y and Z coordinates of a node list. Each Add call fixes the squared tangent
 * length at one point from row 1 of its shape-function matrix and stores stiffness and prestress
 * weights scaled by it. Compute re-evaluates the tangent at every stored point and adds that
 * point's share into f, df and hm as the request flags select.
 */
using System.Collections.Generic;
using EQlib.Nurbs;

namespace EQlib.Core.Objectives {
    class IgaTruss : Objective {
        class Data {
            public double RefA;
            public double WeightA;
            public double WeightPrestressA;

            public Data(double refA, double weight, double weightPrestress, MatrixX shapeFunctions) {
                RefA = refA;
                WeightA = weight;
                WeightPrestressA = weightPrestress;
                ShapeFunctions = shapeFunctions;
            }

            public MatrixX ShapeFunctions { get; }
        }

        public readonly List<Node> _nodes;
        readonly double _area;
        readonly double _d;
        readonly List<Data> _data;

        public IgaTruss(List<Node> nodes, double youngsModulus, double area)
            : base(0) {

            foreach (var node in nodes) {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            _nodes = nodes;
            _area = area;
            // _d is the product of Young's modulus and area, the axial stiffness that Add scales
            // per point.
            _d = youngsModulus * area;
            _data = new List<Data>();
        }

        /// <summary>
        /// Current node positions define refA = a1·a1. For a1 = (2, 0, 0): refA = 4, inv = 0.25,
        /// weightA = _d·weight/64 and weightPrestress = area·prestress·weight/8. If a1 is zero, inv
        /// becomes positive infinity and both weights follow. Returns the new entry's index.
        /// </summary>
        public int Add(MatrixX shapeFunctions, double prestress, double weight) {
            var a1 = NurbsUtility.EvaluateGeometry(_nodes, shapeFunctions, 1);
            var refA = a1.Dot(a1);

            var inv = 1 / refA;
            var weightA = 0.25 * _d * inv * inv * weight;
            var weightPrestress = 0.5 * inv * _area * prestress * weight;

            _data.Add(new Data(refA, weightA, weightPrestress, shapeFunctions));

            return _data.Count - 1;
        }

        /// <summary>
        /// df and hm are reset but f is accumulated, so the caller's incoming f is kept in the sum.
        /// </summary>
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request) {
            df.SetZero();
            hm.SetZero();

            var count = _nodes.Count;
            foreach (var data in _data) {
                var a1 = NurbsUtility.EvaluateGeometry(_nodes, data.ShapeFunctions, 1);
                // a is the change of the squared tangent length since Add, so 0.5·re·a equals
                // 0.5·WeightA·a².
                var a = a1.Dot(a1) - data.RefA;

                var re = a * data.WeightA;

                if (request.HasFlag(Request.F)) {
                    f += 0.5 * re * a + data.WeightPrestressA * a;
                }

                // r is ∂f/∂a, shared by the gradient and the Hessian.
                var r = re + data.WeightPrestressA;

                // Gradient of a1·a1 is 2*a1, chained through r; rows of shape function index 1
                // give each node's share.
                var rx = 2 * a1.X * r;
                var ry = 2 * a1.Y * r;
                var rz = 2 * a1.Z * r;

                if (request.HasFlag(Request.Df)) {
                    for (var i = 0; i < count; i++) {
                        var j = i * 3;
                        var v = data.ShapeFunctions[1, i];

                        df[j] += rx * v;
                        df[j + 1] += ry * v;
                        df[j + 2] += rz * v;
                    }
                }

                if (request.HasFlag(Request.Hm)) {
                    var wa = data.WeightA;

                    // 2*r is added only on the diagonal of each node block, because that is where
                    // a1·a1 has nonzero curvature.
                    var h00 = 4 * wa * a1.X * a1.X + 2 * r;
                    var h01 = 4 * wa * a1.X * a1.Y;
                    var h02 = 4 * wa * a1.X * a1.Z;

                    var h11 = 4 * wa * a1.Y * a1.Y + 2 * r;
                    var h12 = 4 * wa * a1.Y * a1.Z;

                    var h22 = 4 * wa * a1.Z * a1.Z + 2 * r;

                    // Each node pair uses the same 3×3 block scaled by Nu_i·Nu_k; only entries
                    // with column ≥ row are written, so the lower half of hm stays zero.
                    for (var i = 0; i < count; i++) {
                        var j = i * 3;

                        var nu0 = data.ShapeFunctions[1, i];

                        var n00 = nu0 * nu0;
                        hm[j, j] += h00 * n00;
                        hm[j, j + 1] += h01 * n00;
                        hm[j, j + 2] += h02 * n00;

                        hm[j + 1, j + 1] += h11 * n00;
                        hm[j + 1, j + 2] += h12 * n00;

                        hm[j + 2, j + 2] += h22 * n00;

                        for (var k = i + 1; k < count; k++) {
                            var nu1 = data.ShapeFunctions[1, k];

                            var n01 = nu0 * nu1;

                            var l = k * 3;
                            hm[j, l] += h00 * n01;
                            hm[j, l + 1] += h01 * n01;
                            hm[j, l + 2] += h02 * n01;

                            hm[j + 1, l] += h01 * n01;
                            hm[j + 1, l + 1] += h11 * n01;
                            hm[j + 1, l + 2] += h12 * n01;

                            hm[j + 2, l] += h02 * n01;
                            hm[j + 2, l + 1] += h12 * n01;
                            hm[j + 2, l + 2] += h22 * n01;
                        }
                    }
                }
            }
        }
    }
}

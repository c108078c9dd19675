/*
 * Computes a two-node bar energy, its gradient and the upper triangle of its Hessian over node a's
 * coordinates at parameters 0–2 and node b's at 3–5. Set turns material, area, prestress and
 * reference length into the coefficients V and W and the squared reference length RefA. Compute
 * expresses everything through d, the change of the squared distance.
 */
using System;

namespace EQlib.Objectives {
    public class Truss : Objective {
        public enum Strategies {
            Default,
            UpdatedReference,
            VariationOfReference
        }

        /// <summary>
        /// A null refLength takes the nodes' distance at construction as the reference, so d starts
        /// at zero.
        /// </summary>
        public Truss(Node a, Node b, double youngsModulus, double area, double prestress, double? refLength) : base(0) {
            Parameters.Add(a.X);
            Parameters.Add(a.Y);
            Parameters.Add(a.Z);
            Parameters.Add(b.X);
            Parameters.Add(b.Y);
            Parameters.Add(b.Z);

            if (refLength is double l) {
                Set(youngsModulus, area, prestress, l);
            }
            else {
                Set(youngsModulus, area, prestress, a.DistanceTo(b));
            }
        }

        public double W { get; private set; }

        public double V { get; private set; }

        public double RefA { get; private set; }

        /// <summary>
        /// With E=1000, area 1, prestress 10 and reference length 2, this gives inv=0.5, V=2.5,
        /// W=31.25 and RefA=4. Set can be called again after construction to replace the
        /// coefficients.
        /// </summary>
        public void Set(double youngsModulus, double area, double prestress, double refLength) {
            var inv = 1 / refLength;
            V = 0.5 * prestress * area * inv;
            W = 0.25 * youngsModulus * area * Math.Pow(inv, 3);
            RefA = refLength * refLength;
        }

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request) {
            var dx = (double)Parameters[3] - (double)Parameters[0];
            var dy = (double)Parameters[4] - (double)Parameters[1];
            var dz = (double)Parameters[5] - (double)Parameters[2];
            // Continuing the Set example, a node distance of 2.2 gives d = 4.84 − 4 = 0.84 and f =
            // (2.5 + 0.5·0.84·31.25)·0.84 = 13.125.
            var d = dx * dx + dy * dy + dz * dz - RefA;

            if (request.HasFlag(Request.F)) {
                // f is overwritten, not accumulated, and equals V·d + 0.5·W·d².
                f = (V + 0.5 * d * W) * d;
            }

            if (request.HasFlag(Request.Df) || request.HasFlag(Request.Hm)) {
                // stress is ∂f/∂d; gx, gy and gz are ∂d/∂b, and their negatives are ∂d/∂a.
                var stress = V + d * W;
                var gx = 2 * dx;
                var gy = 2 * dy;
                var gz = 2 * dz;

                // These ±1 values are the derivatives of dx, dy and dz with respect to node a's
                // and node b's coordinates. Products of two of them give the sign of each Hessian
                // entry, which is negative across nodes.
                var dxm = -1;
                var dxp = 1;
                var dym = -1;
                var dyp = 1;
                var dzm = -1;
                var dzp = 1;

                if (request.HasFlag(Request.Df)) {
                    var lx = stress * gx;
                    var ly = stress * gy;
                    var lz = stress * gz;

                    // df entries are assigned rather than added, so each call replaces the
                    // previous gradient.
                    df[0] = lx * dxm;
                    df[1] = ly * dym;
                    df[2] = lz * dzm;

                    df[3] = lx * dxp;
                    df[4] = ly * dyp;
                    df[5] = lz * dzp;
                }

                // Each entry is d2f/dd2 times the product of the first derivatives of d, plus
                // 2*stress on same-axis pairs from the curvature of d itself.
                if (request.HasFlag(Request.Hm)) {
                    var hxx = gx * gx * W + 2 * stress;
                    var hxy = gx * gy * W;
                    var hxz = gx * gz * W;
                    var hyx = gx * gy * W;
                    var hyy = gy * gy * W + 2 * stress;
                    var hyz = gy * gz * W;
                    var hzx = gx * gz * W;
                    var hzy = gy * gz * W;
                    var hzz = gz * gz * W + 2 * stress;

                    // Only entries with column ≥ row are assigned; this method does not write the
                    // lower half of hm.
                    hm[0, 0] = dxm * dxm * hxx;
                    hm[0, 1] = dxm * dym * hxy;
                    hm[0, 2] = dxm * dzm * hxz;
                    hm[0, 3] = dxm * dxp * hxx;
                    hm[0, 4] = dxm * dyp * hxy;
                    hm[0, 5] = dxm * dzp * hxz;

                    hm[1, 1] = dym * dym * hyy;
                    hm[1, 2] = dym * dzm * hyz;
                    hm[1, 3] = dxp * dym * hyx;
                    hm[1, 4] = dym * dyp * hyy;
                    hm[1, 5] = dym * dzp * hyz;

                    hm[2, 2] = dzm * dzm * hzz;
                    hm[2, 3] = dxp * dzm * hzx;
                    hm[2, 4] = dyp * dzm * hzy;
                    hm[2, 5] = dzm * dzp * hzz;

                    hm[3, 3] = dxp * dxp * hxx;
                    hm[3, 4] = dxp * dyp * hxy;
                    hm[3, 5] = dxp * dzp * hxz;

                    hm[4, 4] = dyp * dyp * hyy;
                    hm[4, 5] = dyp * dzp * hyz;

                    hm[5, 5] = dzp * dzp * hzz;
                }
            }
        }
    }
}

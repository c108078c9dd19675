/*
 * Evaluates the axial energy of a straight bar between two nodes, with gradient and Hessian, over
 * the six coordinates of nodes a and b. Set stores a prestress term V, a stiffness term W and the
 * squared reference length RefA. Compute compares the current squared length with RefA, assigns f
 * and writes df and the upper triangle of hm. With UpdateReference set, Set(actA) re-bases the
 * reference before each evaluation, rescaling V and W by the length ratio.
 */
using System;

namespace EQlib.Objectives
{
    public class TrussLine : Objective
    {
        /// <summary>
        /// PK_II: the law below, axial force (prestress + E·(l² − L²)/(2L²))·A·l/L.
        /// </summary>
        public enum Strategies
        {
            PK_II
        }

        /// <summary>
        /// W, V and RefA are written only by the two Set overloads.
        /// </summary>
        public double W { get; private set; }
        public double V { get; private set; }
        public double RefA { get; private set; }
        public bool UpdateReference { get; private set; }

        public TrussLine(Node a, Node b, double youngsModulus, double area, double prestress, double? refLength,
            bool updateReference) : base(0)
        {
            Parameters.Add(a.X);
            Parameters.Add(a.Y);
            Parameters.Add(a.Z);
            Parameters.Add(b.X);
            Parameters.Add(b.Y);
            Parameters.Add(b.Z);
            // Without an explicit reference length, the node distance at construction is used.
            if (refLength != null)
            {
                Set(youngsModulus, area, prestress, refLength.Value);
            }
            else
            {
                Set(youngsModulus, area, prestress, a.DistanceTo(b));
            }

            UpdateReference = updateReference;
        }

        public void Set(double youngsModulus, double area, double prestress, double refLength)
        {
            // Example: E = 200, area = 2, prestress = 10, refLength = 2 give inv = 0.5, V =
            // 0.5·10·2·0.5 = 5, W = 0.25·200·2·0.125 = 12.5 and RefA = 4.
            var inv = 1.0 / refLength;
            // A zero reference length falls back to inv = 1 so that V and W stay finite.
            if (double.IsNaN(inv) || double.IsInfinity(inv)) inv = 1.0;
            V = 0.5 * prestress * area * inv;
            W = 0.25 * youngsModulus * area * Math.Pow(inv, 3);
            // The stored reference is the squared length, to match actA in Compute.
            RefA = refLength * refLength;
        }

        public void Set(double actA)
        {
            var inv = 1.0 / actA;
            if (double.IsNaN(inv) || double.IsInfinity(inv)) inv = 1.0;
            // wr is the old-to-new length ratio: RefA = 4 and actA = 9 give wr = 2/3, so V is
            // multiplied by 2/3 and W by 8/27. A zero actA falls back to inv = 1, giving wr =
            // √RefA.
            var wr = Math.Sqrt(RefA * inv);
            V *= wr;
            W *= Math.Pow(wr, 3);
            RefA = actA;
        }

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            // Parameters 0 to 2 are node a and 3 to 5 node b, so (dx, dy, dz) = b − a.
            var dx = (double)Parameters[3] - (double)Parameters[0];
            var dy = (double)Parameters[4] - (double)Parameters[1];
            var dz = (double)Parameters[5] - (double)Parameters[2];
            var actA = dx * dx + dy * dy + dz * dz;
            if (UpdateReference)
            {
                Set(actA);
            }

            var d = actA - RefA;
            if (request.HasFlag(Request.F))
            {
                // f is assigned rather than accumulated; d = 0 gives f = 0.
                f = (V + 0.5 * d * W) * d;
            }

            if (request.HasFlag(Request.Df) || request.HasFlag(Request.Hm))
            {
                // stress is ∂f/∂d = V + W·d; ∂d/∂b = 2(b − a), which node a receives negated.
                var stress = V + d * W;
                var wx = 2.0 * dx;
                var wy = 2.0 * dy;
                var wz = 2.0 * dz;
                if (request.HasFlag(Request.Df))
                {
                    var x = stress * wx;
                    var y = stress * wy;
                    var z = stress * wz;
                    df[0] = -x;
                    df[1] = -y;
                    df[2] = -z;
                    df[3] = x;
                    df[4] = y;
                    df[5] = z;
                }

                if (request.HasFlag(Request.Hm))
                {
                    // With wx = 2dx the elastic block is W·(2Δ)(2Δ)ᵀ plus 2·stress on the
                    // diagonal; the b–b block repeats a–a and a–b is its negative. Only the upper
                    // triangle is written.
                    var xx = wx * wx;
                    var xy = wx * wy;
                    var xz = wx * wz;
                    var yx = wx * wy;
                    var yy = wy * wy;
                    var yz = wy * wz;
                    var zx = wx * wz;
                    var zy = wy * wz;
                    var zz = wz * wz;
                    hm[0, 0] = xx * W + 2.0 * stress;
                    hm[0, 1] = xy * W;
                    hm[0, 2] = xz * W;
                    hm[0, 3] = -xx * W - 2.0 * stress;
                    hm[0, 4] = -xy * W;
                    hm[0, 5] = -xz * W;
                    hm[1, 1] = yy * W + 2.0 * stress;
                    hm[1, 2] = yz * W;
                    hm[1, 3] = -yx * W;
                    hm[1, 4] = -yy * W - 2.0 * stress;
                    hm[1, 5] = -yz * W;
                    hm[2, 2] = zz * W + 2.0 * stress;
                    hm[2, 3] = -zx * W;
                    hm[2, 4] = -zy * W;
                    hm[2, 5] = -zz * W - 2.0 * stress;
                    hm[3, 3] = xx * W + 2.0 * stress;
                    hm[3, 4] = xy * W;
                    hm[3, 5] = xz * W;
                    hm[4, 4] = yy * W + 2.0 * stress;
                    hm[4, 5] = yz * W;
                    hm[5, 5] = zz * W + 2.0 * stress;
                }
            }
        }
    }
}

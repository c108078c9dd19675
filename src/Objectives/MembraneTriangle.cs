/*
 * Evaluates the membrane energy of one flat triangle, with gradient and Hessian, over the nine
 * coordinates of nodes A, B and C. The edges B − A and C − A act as the two tangents, so the
 * metric, weight and prestress formulas of the patch version apply with constant derivatives. The
 * constructor runs Update once to fix RefA, V and W from the starting positions. Compute then
 * assigns f, all of df and the upper triangle of hm, calling Update first when UpdateReference is
 * set.
 */
using System;
using EQlib.Nurbs;

namespace EQlib.Objectives
{
    internal class MembraneTriangle : Objective
    {
        private readonly Node _nodeA;
        private readonly Node _nodeB;
        private readonly Node _nodeC;
        private readonly double _thickness;
        private readonly Weight3 _d;
        private readonly double _weight;
        private readonly Vector3 _prestress;
        /// <summary>
        /// W, V and RefA are produced together by Update and read by Compute.
        /// </summary>
        private Weight3 W { get; set; }
        private Vector3 V { get; set; }
        private Vector3 RefA { get; set; }
        /// <summary>
        /// Fixed at construction; when true, every Compute re-bases the reference to the current
        /// edges.
        /// </summary>
        private bool UpdateReference { get; set; }

        public MembraneTriangle(Node nodeA, Node nodeB, Node nodeC,
            double youngsModulus, double poissonsRatio, double thickness,
            Vector3 prestress, double weight, bool updateReference) : base(9)
        {
            Parameters.Add(nodeA.X);
            Parameters.Add(nodeA.Y);
            Parameters.Add(nodeA.Z);
            Parameters.Add(nodeB.X);
            Parameters.Add(nodeB.Y);
            Parameters.Add(nodeB.Z);
            Parameters.Add(nodeC.X);
            Parameters.Add(nodeC.Y);
            Parameters.Add(nodeC.Z);
            // Same plane-stress entries as MembraneIga: E = 1000, t = 0.1, ν = 0.3 give d ≈ 109.9.
            var d = youngsModulus * thickness / (1.0 - Math.Pow(poissonsRatio, 2));
            _d = new Weight3(d, poissonsRatio * d, 0.0, d, 0.0, (1.0 - poissonsRatio) / 2.0 * d);
            _nodeA = nodeA;
            _nodeB = nodeB;
            _nodeC = nodeC;
            _thickness = thickness;
            _prestress = prestress;
            _weight = weight;
            UpdateReference = updateReference;
            Update();
        }

        /// <summary>
        /// Re-bases the reference on the nodes' present positions, for use after they have moved.
        /// </summary>
        internal void Update()
        {
            var refA1 = _nodeB.Location - _nodeA.Location;
            var refA2 = _nodeC.Location - _nodeA.Location;
            Update(refA1, refA2);
        }

        private void Update(Vector3 refA1, Vector3 refA2)
        {
            var trans = Matrix3.CartesianTransformation(refA1, refA2, out var refA);
            double area = 0.5;
            // The area comes from the node positions and not from refA1 and refA2.
            var edgeB = _nodeB.Location - _nodeA.Location;
            var edgeC = _nodeC.Location - _nodeA.Location;
            // For A = (0,0,0), B = (2,0,0), C = (0,1,0) the cross product is (0,0,2), so area =
            // 0.5·2 = 1; V and W scale linearly with area, so a degenerate triangle zeroes both.
            area *= edgeB.Cross(edgeC).Length;
            // Prestress is rotated into the Cartesian frame and scaled by thickness·area·weight/2;
            // W gets area·weight/4.
            V = trans.TransposedDot(_prestress) * (_thickness * area * _weight / 2.0);
            W = Weight3.Create(trans, _d, area * _weight / 4.0);
            RefA = refA;
        }

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            var a1 = _nodeB.Location - _nodeA.Location;
            var a2 = _nodeC.Location - _nodeA.Location;
            if (UpdateReference)
            {
                // After re-basing, RefA equals the current metric, so a is zero and f is zero.
                Update(a1, a2);
            }

            // Metric difference ordered (a1·a1, a2·a2, a1·a2) minus the reference.
            var a = new Vector3(a1.Dot(a1), a2.Dot(a2), a1.Dot(a2)) - RefA;
            var c = W.Dot(a);
            // f is assigned here, not added to.
            f = 0.5 * c.Dot(a) + V.Dot(a);

            var p1 = V.X + c.X;
            var p2 = V.Y + c.Y;
            var p3 = V.Z + c.Z;
            // g1 and g2 are derivatives with respect to a1 = B − A and a2 = C − A, using
            // ∂(a1·a1)/∂a1 = 2a1 and ∂(a1·a2)/∂a1 = a2.
            var g1x = 2.0 * a1.X * p1 + a2.X * p3;
            var g1y = 2.0 * a1.Y * p1 + a2.Y * p3;
            var g1z = 2.0 * a1.Z * p1 + a2.Z * p3;
            var g2x = 2.0 * a2.X * p2 + a1.X * p3;
            var g2y = 2.0 * a2.Y * p2 + a1.Y * p3;
            var g2z = 2.0 * a2.Z * p2 + a1.Z * p3;

            var zaa = a1.OuterProduct();
            var zab = a1.OuterProduct(a2);
            var zbb = a2.OuterProduct();
            // Twenty-one distinct second-derivative entries with respect to the edge components,
            // the same formulas as in MembraneIga, with 2·p1, p3 and 2·p2 on the block diagonals.
            var raa00 = 4 * zaa.W00 * W.W00 + 4 * zab.M00 * W.W02 + zbb.W00 * W.W22 + 2 * p1;
            var raa01 = 4 * zaa.W01 * W.W00 + 2 * zab.M01 * W.W02 + 2 * zab.M10 * W.W02 + zbb.W01 * W.W22;
            var raa02 = 4 * zaa.W02 * W.W00 + 2 * zab.M02 * W.W02 + 2 * zab.M20 * W.W02 + zbb.W02 * W.W22;
            var rab00 = 4 * zab.M00 * W.W01 + 2 * zaa.W00 * W.W02 + 2 * zbb.W00 * W.W12 + zab.M00 * W.W22 + p3;
            var rab01 = 4 * zab.M01 * W.W01 + 2 * zaa.W01 * W.W02 + 2 * zbb.W01 * W.W12 + zab.M10 * W.W22;
            var rab02 = 4 * zab.M02 * W.W01 + 2 * zaa.W02 * W.W02 + 2 * zbb.W02 * W.W12 + zab.M20 * W.W22;
            var rab10 = 4 * zaa.W11 * W.W00 + 4 * zab.M11 * W.W02 + zbb.W11 * W.W22 + 2 * p1;
            var rab11 = 4 * zaa.W12 * W.W00 + 2 * zab.M12 * W.W02 + 2 * zab.M21 * W.W02 + zbb.W12 * W.W22;
            var rab12 = 4 * zab.M10 * W.W01 + 2 * zaa.W01 * W.W02 + 2 * zbb.W01 * W.W12 + zab.M01 * W.W22;
            var rab20 = 4 * zab.M11 * W.W01 + 2 * zaa.W11 * W.W02 + 2 * zbb.W11 * W.W12 + zab.M11 * W.W22 + p3;
            var rab21 = 4 * zab.M12 * W.W01 + 2 * zaa.W12 * W.W02 + 2 * zbb.W12 * W.W12 + zab.M21 * W.W22;
            var rab22 = 4 * zaa.W22 * W.W00 + 4 * zab.M22 * W.W02 + zbb.W22 * W.W22 + 2 * p1;
            var rba00 = 4 * zab.M20 * W.W01 + 2 * zaa.W02 * W.W02 + 2 * zbb.W02 * W.W12 + zab.M02 * W.W22;
            var rba01 = 4 * zab.M21 * W.W01 + 2 * zaa.W12 * W.W02 + 2 * zbb.W12 * W.W12 + zab.M12 * W.W22;
            var rba02 = 4 * zab.M22 * W.W01 + 2 * zaa.W22 * W.W02 + 2 * zbb.W22 * W.W12 + zab.M22 * W.W22 + p3;
            var rba10 = 4 * zbb.W00 * W.W11 + 4 * zab.M00 * W.W12 + zaa.W00 * W.W22 + 2 * p2;
            var rba11 = 4 * zbb.W01 * W.W11 + 2 * zab.M01 * W.W12 + 2 * zab.M10 * W.W12 + zaa.W01 * W.W22;
            var rba12 = 4 * zbb.W02 * W.W11 + 2 * zab.M02 * W.W12 + 2 * zab.M20 * W.W12 + zaa.W02 * W.W22;
            var rba20 = 4 * zbb.W11 * W.W11 + 4 * zab.M11 * W.W12 + zaa.W11 * W.W22 + 2 * p2;
            var rba21 = 4 * zbb.W12 * W.W11 + 2 * zab.M12 * W.W12 + 2 * zab.M21 * W.W12 + zaa.W12 * W.W22;
            var rba22 = 4 * zbb.W22 * W.W11 + 4 * zab.M22 * W.W12 + 2 * p2 + zaa.W22 * W.W22;

            // Node A enters both edges with a minus sign, so its gradient is −(g1 + g2); B gets g1
            // and C gets g2.
            df[0] = -g1x - g2x;
            df[1] = -g1y - g2y;
            df[2] = -g1z - g2z;
            df[3] = g1x;
            df[4] = g1y;
            df[5] = g1z;
            df[6] = g2x;
            df[7] = g2y;
            df[8] = g2z;
            // Node A's block sums all four edge blocks (a1a1 + a1a2 + a2a1 + a2a2); blocks
            // coupling A with B or C take negated sums of the matching pair. Only the upper
            // triangle of the 9×9 matrix is assigned.
            hm[0, 0] = raa00 + 2 * rab00 + rba10;
            hm[0, 1] = raa01 + rab01 + rab12 + rba11;
            hm[0, 2] = raa02 + rab02 + rba00 + rba12;
            hm[0, 3] = -raa00 - rab00;
            hm[0, 4] = -raa01 - rab12;
            hm[0, 5] = -raa02 - rba00;
            hm[0, 6] = -rab00 - rba10;
            hm[0, 7] = -rab01 - rba11;
            hm[0, 8] = -rab02 - rba12;
            hm[1, 1] = rab10 + 2 * rab20 + rba20;
            hm[1, 2] = rab11 + rab21 + rba01 + rba21;
            hm[1, 3] = -raa01 - rab01;
            hm[1, 4] = -rab10 - rab20;
            hm[1, 5] = -rab11 - rba01;
            hm[1, 6] = -rab12 - rba11;
            hm[1, 7] = -rab20 - rba20;
            hm[1, 8] = -rab21 - rba21;
            hm[2, 2] = rab22 + 2 * rba02 + rba22;
            hm[2, 3] = -raa02 - rab02;
            hm[2, 4] = -rab11 - rab21;
            hm[2, 5] = -rab22 - rba02;
            hm[2, 6] = -rba00 - rba12;
            hm[2, 7] = -rba01 - rba21;
            hm[2, 8] = -rba02 - rba22;
            // The B–B, B–C and C–C blocks are the a1a1, a1a2 and a2a2 parts without sign change.
            hm[3, 3] = raa00;
            hm[3, 4] = raa01;
            hm[3, 5] = raa02;
            hm[3, 6] = rab00;
            hm[3, 7] = rab01;
            hm[3, 8] = rab02;
            hm[4, 4] = rab10;
            hm[4, 5] = rab11;
            hm[4, 6] = rab12;
            hm[4, 7] = rab20;
            hm[4, 8] = rab21;
            hm[5, 5] = rab22;
            hm[5, 6] = rba00;
            hm[5, 7] = rba01;
            hm[5, 8] = rba02;
            hm[6, 6] = rba10;
            hm[6, 7] = rba11;
            hm[6, 8] = rba12;
            hm[7, 7] = rba20;
            hm[7, 8] = rba21;
            hm[8, 8] = rba22;
        }
    }
}

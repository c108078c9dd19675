/*
 * Applies loads at integration points of an isogeometric surface. A load enters as a potential
 * that is linear in the node coordinates, so its gradient is constant and its Hessian is zero.
 * Each registered point keeps a shape-function matrix, a weight and a load vector V.
 * UpdateReference sets V from the load scaled by the projected area of the tangent frame, and it
 * must run before Compute for V to be non-zero. Compute then adds −V·N_i to each node's gradient
 * slots, where N_i is the shape-function value in row 0.
 */
using EQlib.Differentiation;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EQlib.Nurbs;

namespace EQlib.Objectives
{
    using Point3d = Rhino.Geometry.Point3d;
    using Vector3d = Rhino.Geometry.Vector3d;


    class LoadIga : Objective
    {
        private class Data
        {
            /// <summary>
            /// Stays the zero vector until UpdateReference is called for this entry.
            /// </summary>
            public Vector3d V;
            public MatrixX ShapeFunctions;
            public double Weight;

            public Data(MatrixX shapeFunctions, double weight)
            {
                ShapeFunctions = shapeFunctions;
                Weight = weight;
            }
        }

        readonly List<Node> Nodes;
        readonly List<Data> DataList;

        /// <summary>
        /// Node i occupies parameters 3i, 3i+1 and 3i+2, matching the offsets used in Compute.
        /// </summary>
        public LoadIga(List<Node> nodes) : base(nodes.Count * 3)
        {
            foreach (var node in nodes)
            {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            this.Nodes = nodes;
            this.DataList = new List<Data>();
        }

        /// <summary>
        /// The returned index is the handle UpdateReference expects.
        /// </summary>
        public int Add(MatrixX shapeFunctions, double weight)
        {
            DataList.Add(new Data(shapeFunctions, weight));
            return DataList.Count - 1;
        }

        public void UpdateReference(int i, List<Point3d> points, Vector3d load, Rhino.Geometry.Plane projection)
        {
            var data = DataList[i];
            // Shape-function rows 1 and 2 give the two surface tangents at the point.
            var tu = NurbsUtility.EvaluateGeometry(points, data.ShapeFunctions, 1);
            var tv = NurbsUtility.EvaluateGeometry(points, data.ShapeFunctions, 2);
            UpdateReference(i, tu, tv, load, projection);
        }
        public void UpdateReference(int i, Vector3d a1, Vector3d a2, Vector3d load, Rhino.Geometry.Plane projection)
        {
            var data = DataList[i];
            // Projected area factor: (a1 × a2)·normal times weight. For example, a1 = (1,0,0), a2
            // = (0,1,0), normal (0,0,1) and weight 0.5 give 0.5, so V = 0.5·load.
            var proj = LinearAlgebra.Dot(LinearAlgebra.Cross(a1, a2), projection.Normal) * data.Weight;
            data.V = load * proj;
        }



        /// <summary>
        /// Only df and hm are written; f is left untouched. The gradient slots accumulate over all
        /// entries after being zeroed.
        /// </summary>
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            df.SetZero();
            hm.SetZero();

            int nodeCount = Nodes.Count;

            ref double dfBegin = ref df.Begin;

            foreach (var data in DataList)
            {
                // The gradient of the potential −V·Σ N_i x_i with respect to node i is −V·N_i.
                double Vx = -data.V.X;
                double Vy = -data.V.Y;
                double Vz = -data.V.Z;

                if (request.HasFlag(Request.Df))
                {
                    for (int i = 0; i < nodeCount; i++)
                    {
                        int o = i * 3;
                        var shape = data.ShapeFunctions[0, i];

                        Unsafe.Add(ref dfBegin, o + 0) += Vx * shape;
                        Unsafe.Add(ref dfBegin, o + 1) += Vy * shape;
                        Unsafe.Add(ref dfBegin, o + 2) += Vz * shape;
                    }
                }
            }
        }
    }
}

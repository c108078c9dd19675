/*
 * Sums a spring energy over sample points of a NURBS patch. Each sample's point is found from the
 * nodes by row 0 of its shape functions, and its deviation w from the sample's reference is scaled
 * by the sample's 3x3 weight to give r. The constructor registers the x, y and z of each node in
 * node order, so node i owns entries 3i to 3i + 2 of the gradient and Hessian. Add and Set store
 * and edit samples. Compute reads the current node locations on every call.
 */
using EQlib.Nurbs;
using Rhino.Geometry;
using System.Collections.Generic;

namespace EQlib.Objectives
{
    using Vector3d = Rhino.Geometry.Vector3d;
    using Point3d = Rhino.Geometry.Point3d;
    /// <summary>
    /// Springs pulling sample points on a NURBS patch toward reference points, each with its own
    /// 3x3 weight.
    /// </summary>
    public class OrientedSpringIga : Objective
    {
        #region Properties
        public List<Node> Nodes { get; }

        private readonly List<Data> _data = new List<Data>();
        #endregion





        #region Constructors and Static
        public OrientedSpringIga(List<Node> nodes) : base(nodes.Count * 3)
        {
            foreach(var node in nodes)
            {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            // The same list is used to evaluate points, so its order must match the shape
            // functions' columns.
            Nodes = nodes;
        }
        #endregion




        #region Methods

        /// <summary>
        /// Takes the current position at the sample point as the reference, so it starts with zero
        /// energy.
        /// </summary>
        public int Add(MatrixX shapeFunctions, Weight3 weight)
        {
            // With the reference at the current point, w starts at zero, so this sample adds no
            // energy or gradient until the nodes move.
            var location = NurbsUtility.EvaluateGeometry(Nodes, shapeFunctions, 0);
            return Add(shapeFunctions, location, weight);
        }

        public int Add(MatrixX shapeFunctions, Vector3d refX, Weight3 weight)
        {
            // The matrix is kept by reference. Compute reads row 0, columns 0 to Nodes.Count - 1,
            // so it needs at least that many columns.
            _data.Add(new Data(refX, weight, shapeFunctions));

            // The sample's index in _data, counting from 0.
            return _data.Count - 1;
        }


        /// <summary>
        /// Gives every sample point the same reference point and weight.
        /// </summary>
        public void Set(Point3d refX, Weight3 w)
        {
            // Only samples already added are changed; with none, nothing happens.
            foreach (var data in _data)
            {
                data.RefX = (Vector3d)refX;
                data.Weight = w;
            }
        }
        
        #endregion





        #region Override Methods
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            // df and hm are cleared here, so whatever the caller put in them is lost. f is not
            // cleared, and each sample adds to it.
            df.SetZero();
            hm.SetZero();

            var count = Nodes.Count;

            foreach (var data in _data)
            {
                // Deviation of the point on the surface, from row 0 of the shape functions, from
                // its reference.
                var w = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 0) - data.RefX;

                var weight = data.Weight;

                var r = weight.Dot(in w);

                if (request.HasFlag(Request.F))
                {
                    f += 0.5 * LinearAlgebra.Dot(r, w);
                }
                if (request.HasFlag(Request.Df))
                {
                    var w0 = r.X;
                    var w1 = r.Y;
                    var w2 = r.Z;

                    // The point is linear in the node locations, so node i's gradient block is r
                    // times its shape value. Example: with shape value 0.5 and r = (2, 0, 0),
                    // df[3i..3i+2] gains (1, 0, 0).
                    for (int i = 0; i < count; i++)
                    {
                        var i3 = i * 3;
                        var shape = data.ShapeFunctions[0, i];

                        df[i3 + 0] += w0 * shape;
                        df[i3 + 1] += w1 * shape;
                        df[i3 + 2] += w2 * shape;
                    }
                }
                if (request.HasFlag(Request.Hm))
                {
                    double w00 = weight.W00;
                    double w01 = weight.W01;
                    double w02 = weight.W02;
                    double w11 = weight.W11;
                    double w12 = weight.W12;
                    double w22 = weight.W22;

                    // No term depends on w, because the point is linear in the nodes. Each block
                    // is N_i·N_j times the symmetric weight.
                    for (int i = 0; i < count; i++)
                    {
                        var i3 = i * 3;
                        var shapeI = data.ShapeFunctions[0, i];

                        // For each node pair with j >= i the full 3x3 block is written. When i = j
                        // this fills that node's whole diagonal block, including entries below the
                        // diagonal.
                        for (int j = i; j < count; j++)
                        {
                            var j3 = j * 3;
                            var shapeJ = data.ShapeFunctions[0, j];

                            var i_j = shapeI * shapeJ;

                            hm[i3 + 0, j3 + 0] += w00 * i_j;
                            hm[i3 + 0, j3 + 1] += w01 * i_j;
                            hm[i3 + 0, j3 + 2] += w02 * i_j;

                            hm[i3 + 1, j3 + 0] += w01 * i_j;
                            hm[i3 + 1, j3 + 1] += w11 * i_j;
                            hm[i3 + 1, j3 + 2] += w12 * i_j;

                            hm[i3 + 2, j3 + 0] += w02 * i_j;
                            hm[i3 + 2, j3 + 1] += w12 * i_j;
                            hm[i3 + 2, j3 + 2] += w22 * i_j;
                        }
                    }
                }
            }
        }
        #endregion




        /// <summary>
        /// Data is a class, so the loop in Set can assign its fields in place.
        /// </summary>
        private class Data
        {
            public Vector3d RefX;
            public Weight3 Weight;

            public Data(Vector3d target, Weight3 weight, MatrixX shapeFunctions)
            {
                RefX = target;
                Weight = weight;
                ShapeFunctions = shapeFunctions;
            }

            public MatrixX ShapeFunctions { get; }
        }
    }
}

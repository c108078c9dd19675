/*
 * Penalises the deviation of the surface's unit normal from a reference normal at each registered
 * integration point, with energy 0.5·w·|n − refN|². The tangents are evaluated from the current
 * node positions and then seeded as dual numbers, whose derivative with respect to each node
 * coordinate is the matching shape-function derivative. The normalised cross product therefore
 * carries first derivatives that feed the gradient. The Hessian is built from products of those
 * first derivatives, and only its upper triangle is filled.
 */
using EQlib.Differentiation;
using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Nurbs;

namespace EQlib.Objectives
{
    public class NormalSpringIga : Objective
    {
        #region Properties
        public List<Node> Nodes { get; }

        /// <summary>
        /// One entry per integration point; it holds the reference normal, the weight and the shape
        /// functions.
        /// </summary>
        private readonly List<Data> _data = new List<Data>();
        #endregion





        #region Constructors and Static
        public NormalSpringIga(List<Node> nodes) : base(nodes.Count * 3)
        {
            foreach (var node in nodes)
            {
                Parameters.Add(node.X);
                Parameters.Add(node.Y);
                Parameters.Add(node.Z);
            }

            Nodes = nodes;
        }
        #endregion




        #region Methods

        /// <summary>
        /// Returns the entry's index in _data.
        /// </summary>
        public int Add(MatrixX shapeFunctions, Rhino.Geometry.Vector3d refN, double weight)
        {
            _data.Add(new Data(refN, weight, shapeFunctions));

            return _data.Count - 1;
        }


        /// <summary>
        /// Overwrites the reference normal of every registered point with the same vector.
        /// </summary>
        public void SetNormal(Rhino.Geometry.Vector3d refN)
        {
            foreach (var data in _data)
            {
                data.RefN = refN;
            }
        }

        #endregion





        #region Override Methods
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            // Cleared first because every entry below adds into df and hm with +=.
            df.SetZero();
            hm.SetZero();


            var count = Nodes.Count;

            foreach (var data in _data)
            {
                var weight = data.Weight;
                
                var tu = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 1);
                var tv = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 2);

                // Dual vectors with one derivative slot per parameter; their constant parts are
                // the current tangents.
                var tuD = new DDXVector3(Parameters.Count, tu.X, tu.Y, tu.Z);
                var tvD = new DDXVector3(Parameters.Count, tv.X, tv.Y, tv.Z);


                // Because tu = Σ N_i,u·P_i, ∂tu.X/∂x_i is the row-1 shape value for node i, and
                // likewise for Y, Z and for tv with row 2. Node i's coordinates sit at offsets 3i
                // to 3i+2.
                for (int i = 0; i < count; i++)
                {
                    int o = i * 3;
                    tuD.X.D(0 + o) = data.ShapeFunctions[1, i];
                    tuD.Y.D(1 + o) = data.ShapeFunctions[1, i];
                    tuD.Z.D(2 + o) = data.ShapeFunctions[1, i];
                    tvD.X.D(0 + o) = data.ShapeFunctions[2, i];
                    tvD.Y.D(1 + o) = data.ShapeFunctions[2, i];
                    tvD.Z.D(2 + o) = data.ShapeFunctions[2, i];
                }
                

                var n = LinearAlgebraD.Normalized(LinearAlgebraD.Cross(tuD, tvD));
                var dx = n.X - data.RefN.X;
                var dy = n.Y - data.RefN.Y;
                var dz = n.Z - data.RefN.Z;

                if (request.HasFlag(Request.F))
                {
                    // Example: n = (0,0,1), refN = (0,0.6,0.8) and weight 2 give differences (0,
                    // −0.6, 0.2), so f grows by 0.5·2·(0.36 + 0.04) = 0.4.
                    f += 0.5 * weight * (Math.Pow(dx.Constant, 2) + Math.Pow(dy.Constant, 2) + Math.Pow(dz.Constant, 2));
                }
                if (request.HasFlag(Request.Df))
                {
                    for (int i = 0; i < df.Size; i++)
                    {
                        double v = 0;

                        // Chain rule of 0.5·w·d² for each component: w·d·∂d.
                        v += dx.D(i) * dx.Constant * weight;
                        v += dy.D(i) * dy.Constant * weight;
                        v += dz.D(i) * dz.Constant * weight;

                        df[i] += v;
                    }
                }
                if (request.HasFlag(Request.Hm))
                {
                    for (int i = 0; i < df.Size; i++)
                    {
                        // j starts at i, so only the upper triangle is written. Each term is
                        // w·∂d_i·∂d_j, using products of first derivatives only.
                        for (int j = i; j < df.Size; j++)
                        {
                            double t = 0;

                            t += dx.D(i) * weight * dx.D(j);
                            t += dy.D(i) * weight * dy.D(j);
                            t += dz.D(i) * weight * dz.D(j);

                            hm[i, j] += t;
                        }
                    }
                }
            }
        }
        #endregion




        private class Data
        {
            public Rhino.Geometry.Vector3d RefN;
            public double Weight;

            public Data(Rhino.Geometry.Vector3d refN, double weight, MatrixX shapeFunctions)
            {
                RefN = refN;
                Weight = weight;
                ShapeFunctions = shapeFunctions;
            }

            public MatrixX ShapeFunctions { get; }
        }
    }
}

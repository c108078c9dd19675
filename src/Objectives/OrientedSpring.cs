/*
 * Anchors one node to a reference location with a 3×3 weight. The energy is 0.5·w·d, where d is
 * the displacement from RefX and w = Weight.Dot(d); the gradient is w, and the Hessian's upper
 * triangle is taken from Weight's six components.
 */
using Rhino.Geometry;

namespace EQlib.Objectives
{
    public class OrientedSpring : Objective
    {
        #region Properties
        public Node Node { get; }
        public Vector3d RefX { get; set; }
        public Weight3 Weight { get; set; }
        #endregion




        #region Constructors and Static
        public OrientedSpring(Node node, Weight3 weight) : base(3)
        {
            Parameters.Add(node.X);
            Parameters.Add(node.Y);
            Parameters.Add(node.Z);

            this.Node = node;
            // The reference starts at the node's position at construction, so the energy and
            // gradient begin at zero.
            this.RefX = (Vector3d)node;
            this.Weight = weight;
        }
        #endregion




        #region Override Methods
        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            var d = (Vector3d)Node - RefX;

            var w = Weight.Dot(in d);

            if (request.HasFlag(Request.F))
            {
                f = 0.5 * LinearAlgebra.Dot(w, d);
            }
            if (request.HasFlag(Request.Df))
            {
                df[0] = w.X;
                df[1] = w.Y;
                df[2] = w.Z;
            }
            if (request.HasFlag(Request.Hm))
            {
                // Only the upper triangle is written; the lower entries of hm are left as they
                // were.
                hm[0, 0] = Weight.W00;
                hm[0, 1] = Weight.W01;
                hm[0, 2] = Weight.W02;
                hm[1, 1] = Weight.W11;
                hm[1, 2] = Weight.W12;
                hm[2, 2] = Weight.W22;
            }
        }
        #endregion
    }
}

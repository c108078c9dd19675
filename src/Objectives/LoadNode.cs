/*
 * Point load on one node, modelled as a linear potential: the gradient is always −Load, the
 * Hessian is zero, f is not written and the request flags are not checked.
 */
namespace EQlib.Objectives
{
    using Vector3d = Rhino.Geometry.Vector3d;
    class LoadNode : Objective
    {
        public Vector3d Load { get; set; }
        public LoadNode(Node node, Vector3d load) : base(3)
        {
            Parameters.Add(node.X);
            Parameters.Add(node.Y);
            Parameters.Add(node.Z);
            this.Load = load;
        }

        public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
        {
            df[0] = -Load.X;
            df[1] = -Load.Y;
            df[2] = -Load.Z;
            hm.SetZero();
        }
    }
}

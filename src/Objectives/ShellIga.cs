/*
 * Treats a shell as an energy over the x, y, z coordinates of a node list, and gives the solver
 * that energy, its gradient and its Hessian through Compute. Each integration point is registered
 * with Add as a matrix of shape-function rows plus a weight. One of the UpdateReference overloads
 * then stores its reference metric, reference curvature, prestress vector and scaled material
 * weights in a private Data record. On each call, Compute rebuilds the base vectors and their
 * second derivatives from the current nodes and measures metric and curvature changes against
 * those references. It forms derivatives with respect to the base vectors first, then spreads them
 * to node coordinates through products of shape-function values.
 */
using EQlib.Nurbs;
using Rhino.Geometry;
using System.Collections.Generic;

namespace EQlib.Objectives;

/// <summary>
/// Objective class for IGA shell.
/// </summary>
internal class ShellIga : Objective
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="nodes">The node list.</param>
    public ShellIga(List<Node> nodes) : base(nodes.Count * 3)
    {
        // push nodal coordinates to the parameters
        foreach (var n in nodes)
        {
            // Each node adds three parameters in x, y, z order, so node i owns variable indices
            // 3i, 3i+1 and 3i+2. Compute writes df and hm with exactly this layout, and the total
            // matches the nodes.Count * 3 passed to the base constructor.
            Parameters.Add(n.X);
            Parameters.Add(n.Y);
            Parameters.Add(n.Z);
        }

        // The caller's list is kept by reference, not copied. It is passed to
        // NurbsUtility.EvaluateGeometry on every evaluation, so its order must stay the same as
        // the parameters pushed above.
        Nodes = nodes;
        // Starts empty. With no points added, Compute only resets f, df and hm and leaves them at
        // zero.
        DataList = [];
    }

    private readonly List<Node> Nodes;
    /// <summary>
    /// Holds one entry per integration point, in the order Add was called. The index Add returns is
    /// the position in this list.
    /// </summary>
    private readonly List<Data> DataList;

    /// <summary>
    /// Add a data.
    /// </summary>
    /// <param name="shapeFunctions">The shape function.</param>
    /// <param name="weight">The weight.</param>
    /// <returns>The internal index of the data.</returns>
    public int Add(MatrixX shapeFunctions, double weight)
    {
        // Entries are appended and never removed, so adding the same inputs twice gives two points
        // that both count in Compute. Compute reads rows 1 to 5 of the matrix at column i for
        // every node i, so it needs one column per node.
        DataList.Add(new Data(shapeFunctions, weight));
        // Example: after three calls this returns 2 for the third point. That is the index
        // UpdateReference(i, ...) expects for it.
        return DataList.Count - 1;
    }

    /// <summary>
    /// Update reference.
    /// </summary>
    /// <param name="i">The internal index.</param>
    /// <param name="a1">The reference membrane vector.</param>
    /// <param name="a2">The reference membrane vector.</param>
    /// <param name="a11">The reference bending vector.</param>
    /// <param name="a12">The reference bending vector.</param>
    /// <param name="a22">The reference bending vector.</param>
    /// <param name="cm">The constitutive matrix.</param>
    /// <param name="cb">The constitutive matrix.</param>
    /// <param name="prestress">The prestress.</param>
    /// <param name="thickness">The thickness.</param>
    public void UpdateReference(int i, Vector3d a1, Vector3d a2, Vector3d a11, Vector3d a12, Vector3d a22, Weight3 cm, Weight3 cb, Vector3d prestress, double thickness)
    {
        // Data is a class, so the assignments below change the entry held in DataList itself. An
        // index that Add never returned makes the list indexer throw ArgumentOutOfRangeException.
        var data = DataList[i];

        // CartesianTransformation maps the strain components measured along the curvilinear base
        // vectors a1, a2 into a local Cartesian frame; the out value refA is stored as the
        // membrane reference the current metric is measured against.
        var t = Matrix3.CartesianTransformation(a1, a2, out var refA);

        // commit to interim data
        var da = 0.5 * LinearAlgebra.Norm(LinearAlgebra.Cross(a1, a2)) * thickness * data.Weight;
        // da is half of |a1 × a2|, times thickness, times the point weight. With a1 = (1,0,0), a2
        // = (0,1,0), thickness 0.1 and weight 2: 0.5·1·0.1·2 = 0.1. Vm is the prestress carried
        // through the transformation and scaled by half of da. Compute dots it with the metric
        // change y, which gives the term linear in strain.
        data.Vm = 0.5 * t.TransposedDot(prestress) * da;
        // The 0.25 factor applies to the membrane weights only. Compute later takes 0.5·y·Wm·y, so
        // both factors act on the membrane quadratic form. The bending weights below get neither
        // factor.
        data.Wm = 0.25 * Weight3.Create(t, cm, da);
        // Compute subtracts RefAm from the current (a1·a1, a2·a2, a1·a2), so its components are
        // read in the order 11, 22, 12.
        data.RefAm = refA;

        // If a1 and a2 are parallel, their cross product is zero and this normal has no defined
        // direction.
        var normal = LinearAlgebra.Normalized(LinearAlgebra.Cross(a1, a2));
        // Built from cb with the same transformation t and the same da as the membrane weights.
        data.Wb = Weight3.Create(t, cb, da);
        // Components are ordered 11, 22, 12 (a11, a22, a12 projected on the normal). This matches
        // y2 in Compute, which puts the row-5 vector second and the row-4 vector third.
        data.RefAb = new Vector3d(LinearAlgebra.Dot(a11, normal), LinearAlgebra.Dot(a22, normal), LinearAlgebra.Dot(a12, normal));
    }

    /// <summary>
    /// Update reference.
    /// </summary>
    /// <param name="c">The constitutive matrix.</param>
    /// <param name="prestress">The prestress.</param>
    /// <param name="thickness">The thickness.</param>
    public void UpdateReference(Weight3 c, Vector3d prestress, double thickness)
    {
        // Rebuilds every point's reference from the node positions at the moment of the call.
        // Calling it after the nodes have moved makes that moved shape the new reference state.
        foreach (var data in DataList)
        {
            // Rows 1 and 2 give the tangent vectors. Rows 3, 4 and 5 below are used as a11, a12
            // and a22, the same row numbering Compute reads.
            var a1 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 1);
            var a2 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 2);
            var t = Matrix3.CartesianTransformation(a1, a2, out var refA);

            // commit to interim data
            var da = 0.5 * LinearAlgebra.Norm(LinearAlgebra.Cross(a1, a2)) * thickness * data.Weight;
            data.Vm = 0.5 * t.TransposedDot(prestress) * da;
            // A single c serves both membrane and bending here, whereas the other overload takes
            // cm and cb separately.
            data.Wm = 0.25 * Weight3.Create(t, c, da); // m.T c m * A
            data.RefAm = refA;

            var a = LinearAlgebra.Normalized(LinearAlgebra.Cross(a1, a2));
            var a11 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 3);
            var a12 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 4);
            var a22 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 5);
            // Same c as the membrane weights, without the 0.25 factor given to Wm.
            data.Wb = Weight3.Create(t, c, da);
            // Same 11, 22, 12 order as the other overload, so the row-5 vector fills the second
            // slot.
            data.RefAb = new Vector3d(LinearAlgebra.Dot(a11, a), LinearAlgebra.Dot(a22, a), LinearAlgebra.Dot(a12, a));
        }
    }

    /// <summary>
    /// One record per point. ShapeFunctions and Weight are fixed by Add. Vm, Wm and RefAm
    /// (membrane) and Wb and RefAb (bending) are written by an UpdateReference overload. Compute
    /// only reads the record.
    /// </summary>
    private class Data
    {
        /// <summary>
        /// Vector3d is a struct, so Vm, RefAm and RefAb stay zero vectors until an UpdateReference
        /// overload writes them. Each point needs such a call before Compute gives meaningful
        /// values.
        /// </summary>
        public Vector3d Vm;
        public Weight3 Wm;
        public Vector3d RefAm;

        public Weight3 Wb;
        public Vector3d RefAb;

        /// <summary>
        /// Row index is the derivative row passed to EvaluateGeometry (1 and 2 first derivatives, 3
        /// to 5 second derivatives). Column index is the node.
        /// </summary>
        public MatrixX ShapeFunctions;
        public double Weight;
        public Data(MatrixX shapeFunctions, double weight)
        {
            ShapeFunctions = shapeFunctions;
            Weight = weight;
        }
    }

    /// <inheritdoc/>
    public override void Compute(ref double f, ref RefVector df, ref RefMatrix hm, Request request)
    {
        // The outputs are reset, not added to, so each call returns only this objective's
        // contribution. Everything after this accumulates with +=.
        f = 0;
        df.SetZero();
        hm.SetZero();

        var n = Nodes.Count;
        // For every point, the Hessian loops below visit every pair of nodes, so the work per
        // point grows with n squared even where the shape-function entries are zero.
        foreach (var data in DataList)
        {
            // a1 and a2 are the tangent vectors. a3, a4 and a5 come from rows 3, 4 and 5, which
            // UpdateReference stores as a11, a12 and a22.
            var a1 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 1);
            var a2 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 2);
            var a3 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 3);
            var a4 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 4);
            var a5 = NurbsUtility.EvaluateGeometry(Nodes, data.ShapeFunctions, 5);
            // a is the unnormalized normal, la its length and a0 the unit normal. If a1 and a2 are
            // parallel, la is zero, and a0 and every later term divided by la become non-finite.
            var a = LinearAlgebra.Cross(a1, a2);
            var la = a.Length;
            var a0 = a / la;

            // y is the metric change in 11, 22, 12 order. Example: a1 = (2,0,0) with RefAm.X = 1
            // gives y.X = 4 − 1 = 3.
            var y = new Vector3d(LinearAlgebra.Dot(a1, a1), LinearAlgebra.Dot(a2, a2), LinearAlgebra.Dot(a1, a2)) - data.RefAm;
            var wm = data.Wm;
            // pm1 = Wm·y is the membrane resultant. Added to Vm below, it gives s11, s22 and s12.
            var pm1 = wm.Dot(y);
            // y2 is the curvature change. a5 is placed in the second slot and a4 in the third so
            // the order 11, 22, 12 matches RefAb.
            var y2 = new Vector3d(LinearAlgebra.Dot(a3, a0), LinearAlgebra.Dot(a5, a0), LinearAlgebra.Dot(a4, a0)) - data.RefAb;
            var wb = data.Wb;
            var pm2 = wb.Dot(y2);
            // The energy is Vm·y plus the membrane and bending quadratic forms. The derivative
            // terms below are built whether or not this flag is set.
            if (request.HasFlag(Request.F)) f += LinearAlgebra.Dot(data.Vm, y) + 0.5 * LinearAlgebra.Dot(pm1, y) + 0.5 * LinearAlgebra.Dot(pm2, y2);

            // we1, we2 and we3 are the bending resultants for the 11, 22 and 12 slots of y2, that
            // is, the derivative of the bending energy with respect to y2.
            double we1 = pm2.X, we2 = pm2.Y, we3 = pm2.Z;
            // wt1 repeats a0. wt2 = a2 × a0 is ∂la/∂a1, and wt3 = a0 × a1 is ∂la/∂a2.
            double wt11 = a.X / la, wt12 = a.Y / la, wt13 = a.Z / la;
            double wt21 = wt13 * a2.Y - wt12 * a2.Z, wt22 = wt11 * a2.Z - wt13 * a2.X, wt23 = wt12 * a2.X - wt11 * a2.Y;
            double wt31 = wt12 * a1.Z - wt13 * a1.Y, wt32 = wt13 * a1.X - wt11 * a1.Z, wt33 = wt11 * a1.Y - wt12 * a1.X;
            // wp is 1/la with its square and cube. wps = −a/la² is the factor by which a change in
            // la rescales a0.
            double wp = 1 / la, wp2 = wp * wp, wp3 = wp2 * wp;
            double wps1 = -a.X * wp2, wps2 = -a.Y * wp2, wps3 = -a.Z * wp2;

            // dn_kj = ∂a0_k/∂e_j, where k runs over x, y, z and the six entries e1..e6 are a1.x,
            // a1.y, a1.z, a2.x, a2.y, a2.z. Each equals wps_k·∂la/∂e_j plus wp times the change of
            // a1 × a2. Example: ∂(a1×a2)/∂a1.x = (0, −a2.Z, a2.Y), so dn21 = wps2·wt21 − wp·a2.Z.
            double dn11 = wps1 * wt21, dn12 = wps1 * wt22 + wp * a2.Z, dn13 = wps1 * wt23 - wp * a2.Y;
            double dn14 = wps1 * wt31, dn15 = wps1 * wt32 - wp * a1.Z, dn16 = wps1 * wt33 + wp * a1.Y;
            double dn21 = wps2 * wt21 - wp * a2.Z, dn22 = wps2 * wt22, dn23 = wps2 * wt23 + wp * a2.X;
            double dn24 = wps2 * wt31 + wp * a1.Z, dn25 = wps2 * wt32, dn26 = wps2 * wt33 - wp * a1.X;
            double dn31 = wps3 * wt21 + wp * a2.Y, dn32 = wps3 * wt22 - wp * a2.X, dn33 = wps3 * wt23;
            double dn34 = wps3 * wt31 - wp * a1.Y, dn35 = wps3 * wt32 + wp * a1.X, dn36 = wps3 * wt33;

            // b is the derivative of the bending energy with respect to a0: we1·a3 + we2·a5 +
            // we3·a4, following the slot order of y2.
            double bx = we1 * a3.X + we2 * a5.X + we3 * a4.X;
            double by = we1 * a3.Y + we2 * a5.Y + we3 * a4.Y;
            double bz = we1 * a3.Z + we2 * a5.Z + we3 * a4.Z;
            // df3, df4 and df5 are the derivatives with respect to a3, a4 and a5. df4 takes we3
            // and df5 takes we2 because a4 sits in the third slot of y2 and a5 in the second.
            double df3x = we1 * a0.X, df3y = we1 * a0.Y, df3z = we1 * a0.Z;
            double df4x = we3 * a0.X, df4y = we3 * a0.Y, df4z = we3 * a0.Z;
            double df5x = we2 * a0.X, df5y = we2 * a0.Y, df5z = we2 * a0.Z;
            // df1 and df2 carry b through dn, giving the bending gradient with respect to a1 and
            // a2 via the normal.
            double df1x = bx * dn11 + by * dn21 + bz * dn31;
            double df1y = bx * dn12 + by * dn22 + bz * dn32;
            double df1z = bx * dn13 + by * dn23 + bz * dn33;
            double df2x = bx * dn14 + by * dn24 + bz * dn34;
            double df2y = bx * dn15 + by * dn25 + bz * dn35;
            double df2z = bx * dn16 + by * dn26 + bz * dn36;
            // s adds the prestress vector to the membrane resultant, giving the full coefficient
            // of y in the energy derivative.
            double s11 = pm1.X + data.Vm.X, s22 = pm1.Y + data.Vm.Y, s12 = pm1.Z + data.Vm.Z;
            // With y = (a1·a1, a2·a2, a1·a2), the derivative with respect to a1 is 2·a1·s11 +
            // a2·s12, and with respect to a2 it is 2·a2·s22 + a1·s12.
            df1x += 2.0 * a1.X * s11 + a2.X * s12;
            df1y += 2.0 * a1.Y * s11 + a2.Y * s12;
            df1z += 2.0 * a1.Z * s11 + a2.Z * s12;
            df2x += 2.0 * a2.X * s22 + a1.X * s12;
            df2y += 2.0 * a2.Y * s22 + a1.Y * s12;
            df2z += 2.0 * a2.Z * s22 + a1.Z * s12;

            // a1a1, a2a2 and a0a0 are read through symmetric W fields. a1a2 mixes two vectors, so
            // all nine of its M entries are used.
            var a1a1 = LinearAlgebra.OuterProduct(a1);
            var a1a2 = LinearAlgebra.OuterProduct(a1, a2);
            var a2a2 = LinearAlgebra.OuterProduct(a2);
            var a0a0 = LinearAlgebra.OuterProduct(a0);

            // p_kl = ∂a0_k/∂a_l = δ_kl/la − a_k·a_l/la³. r = 2a/la³ is the derivative of wps with
            // respect to la.
            double p00 = -a.X * a.X * wp3 + wp, p01 = -a.X * a.Y * wp3, p02 = -a.X * a.Z * wp3;
            double p11 = -a.Y * a.Y * wp3 + wp, p12 = -a.Y * a.Z * wp3, p22 = -a.Z * a.Z * wp3 + wp;
            double r0 = 2.0 * a.X * wp3, r1 = 2.0 * a.Y * wp3, r2 = 2.0 * a.Z * wp3;

            // h_jl = ∂²la/∂e_j∂e_l, formed only for j ≤ l. Example: ∂a/∂a1.x = (0, −a2.Z, a2.Y),
            // so h11 = p11·a2.Z² − 2·p12·a2.Y·a2.Z + p22·a2.Y². Entries pairing an a1 entry with
            // an a2 entry also gain the ±wt terms from the second derivative of a1 × a2.
            double h11 = p11 * a2a2.W22 - p12 * a2a2.W12 - p12 * a2a2.W12 + p22 * a2a2.W11;
            double h12 = p02 * a2a2.W12 - p01 * a2a2.W22 + p12 * a2a2.W02 - p22 * a2a2.W01;
            double h13 = p01 * a2a2.W12 - p02 * a2a2.W11 - p11 * a2a2.W02 + p12 * a2a2.W01;
            double h14 = p12 * a1a2.M12 - p11 * a1a2.M22 + p12 * a1a2.M21 - p22 * a1a2.M11;
            double h15 = p01 * a1a2.M22 - p02 * a1a2.M21 - p12 * a1a2.M02 + p22 * a1a2.M01 + wt13;
            double h16 = p02 * a1a2.M11 - p01 * a1a2.M12 + p11 * a1a2.M02 - p12 * a1a2.M01 - wt12;
            double h22 = p00 * a2a2.W22 - p02 * a2a2.W02 - p02 * a2a2.W02 + p22 * a2a2.W00;
            double h23 = p01 * a2a2.W02 - p00 * a2a2.W12 + p02 * a2a2.W01 - p12 * a2a2.W00;
            double h24 = p01 * a1a2.M22 - p02 * a1a2.M12 - p12 * a1a2.M20 + p22 * a1a2.M10 - wt13;
            double h25 = p02 * a1a2.M02 - p00 * a1a2.M22 + p02 * a1a2.M20 - p22 * a1a2.M00;
            double h26 = p00 * a1a2.M12 - p01 * a1a2.M02 - p02 * a1a2.M10 + p12 * a1a2.M00 + wt11;
            double h33 = p00 * a2a2.W11 - p01 * a2a2.W01 - p01 * a2a2.W01 + p11 * a2a2.W00;
            double h34 = p02 * a1a2.M11 - p01 * a1a2.M21 + p11 * a1a2.M20 - p12 * a1a2.M10 + wt12;
            double h35 = p00 * a1a2.M21 - p01 * a1a2.M20 - p02 * a1a2.M01 + p12 * a1a2.M00 - wt11;
            double h36 = p01 * a1a2.M01 - p00 * a1a2.M11 + p01 * a1a2.M10 - p11 * a1a2.M00;
            double h44 = p11 * a1a1.W22 - p12 * a1a1.W12 - p12 * a1a1.W12 + p22 * a1a1.W11;
            double h45 = p02 * a1a1.W12 - p01 * a1a1.W22 + p12 * a1a1.W02 - p22 * a1a1.W01;
            double h46 = p01 * a1a1.W12 - p02 * a1a1.W11 - p11 * a1a1.W02 + p12 * a1a1.W01;
            double h55 = p00 * a1a1.W22 - p02 * a1a1.W02 - p02 * a1a1.W02 + p22 * a1a1.W00;
            double h56 = p01 * a1a1.W02 - p00 * a1a1.W12 + p02 * a1a1.W01 - p12 * a1a1.W00;
            double h66 = p00 * a1a1.W11 - p01 * a1a1.W01 - p01 * a1a1.W01 + p11 * a1a1.W00;

            // dd1, dd2 and dd3 are the second derivatives of a0.x, a0.y and a0.z with respect to
            // entries j and l, for j ≤ l. Each combines r times the two first derivatives of la,
            // wps times h, wp² times first derivatives of a1 × a2, and ±wp where the cross
            // product's second derivative reaches that component.
            double dd1_11 = r0 * wt21 * wt21 + wps1 * h11;
            double dd1_12 = r0 * wt21 * wt22 + wps1 * h12 - wp2 * wt21 * a2.Z;
            double dd1_13 = r0 * wt21 * wt23 + wps1 * h13 + wp2 * wt21 * a2.Y;
            double dd1_14 = r0 * wt21 * wt31 + wps1 * h14;
            double dd1_15 = r0 * wt21 * wt32 + wps1 * h15 + wp2 * wt21 * a1.Z;
            double dd1_16 = r0 * wt21 * wt33 + wps1 * h16 - wp2 * wt21 * a1.Y;
            double dd1_22 = r0 * wt22 * wt22 + wps1 * h22 - wp2 * wt22 * a2.Z - wp2 * wt22 * a2.Z;
            double dd1_23 = r0 * wt22 * wt23 + wps1 * h23 - wp2 * wt23 * a2.Z + wp2 * wt22 * a2.Y;
            double dd1_24 = r0 * wt22 * wt31 + wps1 * h24 - wp2 * wt31 * a2.Z;
            double dd1_25 = r0 * wt22 * wt32 + wps1 * h25 + wp2 * wt22 * a1.Z - wp2 * wt32 * a2.Z;
            double dd1_26 = r0 * wt22 * wt33 + wps1 * h26 - wp2 * wt33 * a2.Z - wp2 * wt22 * a1.Y + wp;
            double dd1_33 = r0 * wt23 * wt23 + wps1 * h33 + wp2 * wt23 * a2.Y + wp2 * wt23 * a2.Y;
            double dd1_34 = r0 * wt23 * wt31 + wps1 * h34 + wp2 * wt31 * a2.Y;
            double dd1_35 = r0 * wt23 * wt32 + wps1 * h35 + wp2 * wt23 * a1.Z + wp2 * wt32 * a2.Y - wp;
            double dd1_36 = r0 * wt23 * wt33 + wps1 * h36 - wp2 * wt23 * a1.Y + wp2 * wt33 * a2.Y;
            double dd1_44 = r0 * wt31 * wt31 + wps1 * h44;
            double dd1_45 = r0 * wt31 * wt32 + wps1 * h45 + wp2 * wt31 * a1.Z;
            double dd1_46 = r0 * wt31 * wt33 + wps1 * h46 - wp2 * wt31 * a1.Y;
            double dd1_55 = r0 * wt32 * wt32 + wps1 * h55 + wp2 * wt32 * a1.Z + wp2 * wt32 * a1.Z;
            double dd1_56 = r0 * wt32 * wt33 + wps1 * h56 + wp2 * wt33 * a1.Z - wp2 * wt32 * a1.Y;
            double dd1_66 = r0 * wt33 * wt33 + wps1 * h66 - wp2 * wt33 * a1.Y - wp2 * wt33 * a1.Y;

            double dd2_11 = r1 * wt21 * wt21 + wps2 * h11 + wp2 * wt21 * a2.Z + wp2 * wt21 * a2.Z;
            double dd2_12 = r1 * wt21 * wt22 + wps2 * h12 + wp2 * wt22 * a2.Z;
            double dd2_13 = r1 * wt21 * wt23 + wps2 * h13 - wp2 * wt21 * a2.X + wp2 * wt23 * a2.Z;
            double dd2_14 = r1 * wt21 * wt31 + wps2 * h14 - wp2 * wt21 * a1.Z + wp2 * wt31 * a2.Z;
            double dd2_15 = r1 * wt21 * wt32 + wps2 * h15 + wp2 * wt32 * a2.Z;
            double dd2_16 = r1 * wt21 * wt33 + wps2 * h16 + wp2 * wt21 * a1.X + wp2 * wt33 * a2.Z - wp;
            double dd2_22 = r1 * wt22 * wt22 + wps2 * h22;
            double dd2_23 = r1 * wt22 * wt23 + wps2 * h23 - wp2 * wt22 * a2.X;
            double dd2_24 = r1 * wt22 * wt31 + wps2 * h24 - wp2 * wt22 * a1.Z;
            double dd2_25 = r1 * wt22 * wt32 + wps2 * h25;
            double dd2_26 = r1 * wt22 * wt33 + wps2 * h26 + wp2 * wt22 * a1.X;
            double dd2_33 = r1 * wt23 * wt23 + wps2 * h33 - wp2 * wt23 * a2.X - wp2 * wt23 * a2.X;
            double dd2_34 = r1 * wt23 * wt31 + wps2 * h34 - wp2 * wt23 * a1.Z - wp2 * wt31 * a2.X + wp;
            double dd2_35 = r1 * wt23 * wt32 + wps2 * h35 - wp2 * wt32 * a2.X;
            double dd2_36 = r1 * wt23 * wt33 + wps2 * h36 + wp2 * wt23 * a1.X - wp2 * wt33 * a2.X;
            double dd2_44 = r1 * wt31 * wt31 + wps2 * h44 - wp2 * wt31 * a1.Z - wp2 * wt31 * a1.Z;
            double dd2_45 = r1 * wt31 * wt32 + wps2 * h45 - wp2 * wt32 * a1.Z;
            double dd2_46 = r1 * wt31 * wt33 + wps2 * h46 + wp2 * wt31 * a1.X - wp2 * wt33 * a1.Z;
            double dd2_55 = r1 * wt32 * wt32 + wps2 * h55;
            double dd2_56 = r1 * wt32 * wt33 + wps2 * h56 + wp2 * wt32 * a1.X;
            double dd2_66 = r1 * wt33 * wt33 + wps2 * h66 + wp2 * wt33 * a1.X + wp2 * wt33 * a1.X;

            double dd3_11 = r2 * wt21 * wt21 + wps3 * h11 - wp2 * wt21 * a2.Y - wp2 * wt21 * a2.Y;
            double dd3_12 = r2 * wt21 * wt22 + wps3 * h12 - wp2 * wt22 * a2.Y + wp2 * wt21 * a2.X;
            double dd3_13 = r2 * wt21 * wt23 + wps3 * h13 - wp2 * wt23 * a2.Y;
            double dd3_14 = r2 * wt21 * wt31 + wps3 * h14 - wp2 * wt31 * a2.Y + wp2 * wt21 * a1.Y;
            double dd3_15 = r2 * wt21 * wt32 + wps3 * h15 - wp2 * wt21 * a1.X - wp2 * wt32 * a2.Y + wp;
            double dd3_16 = r2 * wt21 * wt33 + wps3 * h16 - wp2 * wt33 * a2.Y;
            double dd3_22 = r2 * wt22 * wt22 + wps3 * h22 + wp2 * wt22 * a2.X + wp2 * wt22 * a2.X;
            double dd3_23 = r2 * wt22 * wt23 + wps3 * h23 + wp2 * wt23 * a2.X;
            double dd3_24 = r2 * wt22 * wt31 + wps3 * h24 + wp2 * wt22 * a1.Y + wp2 * wt31 * a2.X - wp;
            double dd3_25 = r2 * wt22 * wt32 + wps3 * h25 - wp2 * wt22 * a1.X + wp2 * wt32 * a2.X;
            double dd3_26 = r2 * wt22 * wt33 + wps3 * h26 + wp2 * wt33 * a2.X;
            double dd3_33 = r2 * wt23 * wt23 + wps3 * h33;
            double dd3_34 = r2 * wt23 * wt31 + wps3 * h34 + wp2 * wt23 * a1.Y;
            double dd3_35 = r2 * wt23 * wt32 + wps3 * h35 - wp2 * wt23 * a1.X;
            double dd3_36 = r2 * wt23 * wt33 + wps3 * h36;
            double dd3_44 = r2 * wt31 * wt31 + wps3 * h44 + wp2 * wt31 * a1.Y + wp2 * wt31 * a1.Y;
            double dd3_45 = r2 * wt31 * wt32 + wps3 * h45 - wp2 * wt31 * a1.X + wp2 * wt32 * a1.Y;
            double dd3_46 = r2 * wt31 * wt33 + wps3 * h46 + wp2 * wt33 * a1.Y;
            double dd3_55 = r2 * wt32 * wt32 + wps3 * h55 - wp2 * wt32 * a1.X - wp2 * wt32 * a1.X;
            double dd3_56 = r2 * wt32 * wt33 + wps3 * h56 - wp2 * wt33 * a1.X;
            double dd3_66 = r2 * wt33 * wt33 + wps3 * h66;

            // These are the entries of [a3 a5 a4]·Wb·[a3 a5 a4]ᵀ, the second derivative of the
            // bending energy with respect to a0. Only xx, xy, xz, yy, yz and zz are formed.
            double kxx = wb.W00 * a3.X * a3.X + wb.W01 * a3.X * a5.X + wb.W01 * a5.X * a3.X + wb.W02 * a3.X * a4.X + wb.W02 * a4.X * a3.X + wb.W11 * a5.X * a5.X + wb.W12 * a4.X * a5.X + wb.W12 * a5.X * a4.X + wb.W22 * a4.X * a4.X;
            double kxy = wb.W00 * a3.X * a3.Y + wb.W01 * a3.X * a5.Y + wb.W01 * a5.X * a3.Y + wb.W02 * a3.X * a4.Y + wb.W02 * a4.X * a3.Y + wb.W11 * a5.X * a5.Y + wb.W12 * a4.X * a5.Y + wb.W12 * a5.X * a4.Y + wb.W22 * a4.X * a4.Y;
            double kxz = wb.W00 * a3.X * a3.Z + wb.W01 * a3.X * a5.Z + wb.W01 * a5.X * a3.Z + wb.W02 * a3.X * a4.Z + wb.W02 * a4.X * a3.Z + wb.W11 * a5.X * a5.Z + wb.W12 * a5.X * a4.Z + wb.W12 * a4.X * a5.Z + wb.W22 * a4.X * a4.Z;
            // m_p(αβ) = ∂²E/∂a0_α∂a_p,β for p = 3, 4, 5. It uses the Wb row of that slot (row 0
            // for a3, 2 for a4, 1 for a5) times a0_β. The resultant we1, we3 or we2 is added on
            // the diagonal because the first derivative with respect to a_p is that resultant
            // times a0.
            double m3xx = wb.W00 * a3.X * a0.X + wb.W01 * a5.X * a0.X + wb.W02 * a4.X * a0.X + we1;
            double m3xy = wb.W00 * a3.X * a0.Y + wb.W01 * a5.X * a0.Y + wb.W02 * a4.X * a0.Y;
            double m3xz = wb.W00 * a3.X * a0.Z + wb.W01 * a5.X * a0.Z + wb.W02 * a4.X * a0.Z;
            double m4xx = wb.W02 * a3.X * a0.X + wb.W12 * a5.X * a0.X + wb.W22 * a4.X * a0.X + we3;
            double m4xy = wb.W02 * a3.X * a0.Y + wb.W12 * a5.X * a0.Y + wb.W22 * a4.X * a0.Y;
            double m4xz = wb.W02 * a3.X * a0.Z + wb.W12 * a5.X * a0.Z + wb.W22 * a4.X * a0.Z;
            double m5xx = wb.W01 * a3.X * a0.X + wb.W11 * a5.X * a0.X + wb.W12 * a4.X * a0.X + we2;
            double m5xy = wb.W01 * a3.X * a0.Y + wb.W11 * a5.X * a0.Y + wb.W12 * a4.X * a0.Y;
            double m5xz = wb.W01 * a3.X * a0.Z + wb.W11 * a5.X * a0.Z + wb.W12 * a4.X * a0.Z;
            double kyy = wb.W00 * a3.Y * a3.Y + wb.W01 * a3.Y * a5.Y + wb.W01 * a5.Y * a3.Y + wb.W02 * a3.Y * a4.Y + wb.W02 * a4.Y * a3.Y + wb.W11 * a5.Y * a5.Y + wb.W12 * a5.Y * a4.Y + wb.W12 * a4.Y * a5.Y + wb.W22 * a4.Y * a4.Y;
            double kyz = wb.W00 * a3.Y * a3.Z + wb.W01 * a3.Y * a5.Z + wb.W01 * a5.Y * a3.Z + wb.W02 * a3.Y * a4.Z + wb.W02 * a4.Y * a3.Z + wb.W11 * a5.Y * a5.Z + wb.W12 * a5.Y * a4.Z + wb.W12 * a4.Y * a5.Z + wb.W22 * a4.Y * a4.Z;
            double m3yx = wb.W00 * a3.Y * a0.X + wb.W01 * a5.Y * a0.X + wb.W02 * a4.Y * a0.X;
            double m3yy = wb.W00 * a3.Y * a0.Y + wb.W01 * a5.Y * a0.Y + wb.W02 * a4.Y * a0.Y + we1;
            double m3yz = wb.W00 * a3.Y * a0.Z + wb.W01 * a5.Y * a0.Z + wb.W02 * a4.Y * a0.Z;
            double m4yx = wb.W02 * a3.Y * a0.X + wb.W12 * a5.Y * a0.X + wb.W22 * a4.Y * a0.X;
            double m4yy = wb.W02 * a3.Y * a0.Y + wb.W12 * a5.Y * a0.Y + wb.W22 * a4.Y * a0.Y + we3;
            double m4yz = wb.W02 * a3.Y * a0.Z + wb.W12 * a5.Y * a0.Z + wb.W22 * a4.Y * a0.Z;
            double m5yx = wb.W01 * a3.Y * a0.X + wb.W11 * a5.Y * a0.X + wb.W12 * a4.Y * a0.X;
            double m5yy = wb.W01 * a3.Y * a0.Y + wb.W11 * a5.Y * a0.Y + wb.W12 * a4.Y * a0.Y + we2;
            double m5yz = wb.W01 * a3.Y * a0.Z + wb.W11 * a5.Y * a0.Z + wb.W12 * a4.Y * a0.Z;
            double kzz = wb.W00 * a3.Z * a3.Z + wb.W01 * a3.Z * a5.Z + wb.W01 * a5.Z * a3.Z + wb.W02 * a3.Z * a4.Z + wb.W02 * a4.Z * a3.Z + wb.W11 * a5.Z * a5.Z + wb.W12 * a5.Z * a4.Z + wb.W12 * a4.Z * a5.Z + wb.W22 * a4.Z * a4.Z;
            double m3zx = wb.W00 * a3.Z * a0.X + wb.W01 * a5.Z * a0.X + wb.W02 * a4.Z * a0.X;
            double m3zy = wb.W00 * a3.Z * a0.Y + wb.W01 * a5.Z * a0.Y + wb.W02 * a4.Z * a0.Y;
            double m3zz = wb.W00 * a3.Z * a0.Z + wb.W01 * a5.Z * a0.Z + wb.W02 * a4.Z * a0.Z + we1;
            double m4zx = wb.W02 * a3.Z * a0.X + wb.W12 * a5.Z * a0.X + wb.W22 * a4.Z * a0.X;
            double m4zy = wb.W02 * a3.Z * a0.Y + wb.W12 * a5.Z * a0.Y + wb.W22 * a4.Z * a0.Y;
            double m4zz = wb.W02 * a3.Z * a0.Z + wb.W12 * a5.Z * a0.Z + wb.W22 * a4.Z * a0.Z + we3;
            double m5zx = wb.W01 * a3.Z * a0.X + wb.W11 * a5.Z * a0.X + wb.W12 * a4.Z * a0.X;
            double m5zy = wb.W01 * a3.Z * a0.Y + wb.W11 * a5.Z * a0.Y + wb.W12 * a4.Z * a0.Y;
            double m5zz = wb.W01 * a3.Z * a0.Z + wb.W11 * a5.Z * a0.Z + wb.W12 * a4.Z * a0.Z + we2;

            // b(αβ)(pq) = Wb(slot p, slot q)·a0_α·a0_β is the second derivative with respect to
            // a_p and a_q for p, q in 3..5. Because a0a0 is symmetric, pairs such as bxy34 and
            // bxy43 hold equal values.
            double bxx33 = wb.W00 * a0a0.W00;
            double bxy33 = wb.W00 * a0a0.W01;
            double bxz33 = wb.W00 * a0a0.W02;
            double bxx34 = wb.W02 * a0a0.W00;
            double bxy34 = wb.W02 * a0a0.W01;
            double bxz34 = wb.W02 * a0a0.W02;
            double bxx35 = wb.W01 * a0a0.W00;
            double bxy35 = wb.W01 * a0a0.W01;
            double bxz35 = wb.W01 * a0a0.W02;
            double byy33 = wb.W00 * a0a0.W11;
            double byz33 = wb.W00 * a0a0.W12;
            double bxy43 = wb.W02 * a0a0.W01;
            double byy34 = wb.W02 * a0a0.W11;
            double byz34 = wb.W02 * a0a0.W12;
            double bxy53 = wb.W01 * a0a0.W01;
            double byy35 = wb.W01 * a0a0.W11;
            double byz35 = wb.W01 * a0a0.W12;
            double bzz33 = wb.W00 * a0a0.W22;
            double bxz43 = wb.W02 * a0a0.W02;
            double byz43 = wb.W02 * a0a0.W12;
            double bzz34 = wb.W02 * a0a0.W22;
            double bxz53 = wb.W01 * a0a0.W02;
            double byz53 = wb.W01 * a0a0.W12;
            double bzz35 = wb.W01 * a0a0.W22;
            double bxx44 = wb.W22 * a0a0.W00;
            double bxy44 = wb.W22 * a0a0.W01;
            double bxz44 = wb.W22 * a0a0.W02;
            double bxx45 = wb.W12 * a0a0.W00;
            double bxy45 = wb.W12 * a0a0.W01;
            double bxz45 = wb.W12 * a0a0.W02;
            double byy44 = wb.W22 * a0a0.W11;
            double byz44 = wb.W22 * a0a0.W12;
            double bxy54 = wb.W12 * a0a0.W01;
            double byy45 = wb.W12 * a0a0.W11;
            double byz45 = wb.W12 * a0a0.W12;
            double bzz44 = wb.W22 * a0a0.W22;
            double bxz54 = wb.W12 * a0a0.W02;
            double byz54 = wb.W12 * a0a0.W12;
            double bzz45 = wb.W12 * a0a0.W22;
            double bxx55 = wb.W11 * a0a0.W00;
            double bxy55 = wb.W11 * a0a0.W01;
            double bxz55 = wb.W11 * a0a0.W02;
            double byy55 = wb.W11 * a0a0.W11;
            double byz55 = wb.W11 * a0a0.W12;
            double bzz55 = wb.W11 * a0a0.W22;

            // kjl gathers the full stiffness with respect to the base vector entries j and l (1..6
            // = a1.xyz, a2.xyz). It is the normal-based bending part here; the membrane part is
            // added below.
            double k11 = kxx * dn11 * dn11 + kxy * dn11 * dn21 + kxy * dn21 * dn11 + kxz * dn11 * dn31 + kxz * dn31 * dn11 + kyy * dn21 * dn21 + kyz * dn21 * dn31 + kyz * dn31 * dn21 + kzz * dn31 * dn31 + bx * dd1_11 + by * dd2_11 + bz * dd3_11;
            double k12 = kxx * dn11 * dn12 + kxy * dn11 * dn22 + kxy * dn21 * dn12 + kxz * dn11 * dn32 + kxz * dn31 * dn12 + kyy * dn21 * dn22 + kyz * dn21 * dn32 + kyz * dn31 * dn22 + kzz * dn31 * dn32 + bx * dd1_12 + by * dd2_12 + bz * dd3_12;
            double k13 = kxx * dn11 * dn13 + kxy * dn11 * dn23 + kxy * dn21 * dn13 + kxz * dn11 * dn33 + kxz * dn31 * dn13 + kyy * dn21 * dn23 + kyz * dn21 * dn33 + kyz * dn31 * dn23 + kzz * dn31 * dn33 + bx * dd1_13 + by * dd2_13 + bz * dd3_13;
            double k14 = kxx * dn11 * dn14 + kxy * dn11 * dn24 + kxy * dn21 * dn14 + kxz * dn11 * dn34 + kxz * dn31 * dn14 + kyy * dn21 * dn24 + kyz * dn21 * dn34 + kyz * dn31 * dn24 + kzz * dn31 * dn34 + bx * dd1_14 + by * dd2_14 + bz * dd3_14;
            double k15 = kxx * dn11 * dn15 + kxy * dn11 * dn25 + kxy * dn21 * dn15 + kxz * dn11 * dn35 + kxz * dn31 * dn15 + kyy * dn21 * dn25 + kyz * dn21 * dn35 + kyz * dn31 * dn25 + kzz * dn31 * dn35 + bx * dd1_15 + by * dd2_15 + bz * dd3_15;
            double k16 = kxx * dn11 * dn16 + kxy * dn11 * dn26 + kxy * dn21 * dn16 + kxz * dn11 * dn36 + kxz * dn31 * dn16 + kyy * dn21 * dn26 + kyz * dn21 * dn36 + kyz * dn31 * dn26 + kzz * dn31 * dn36 + bx * dd1_16 + by * dd2_16 + bz * dd3_16;
            // c_j_p(β) = Σ_k m_p(kβ)·dn_kj couples base entry j with component β of a_p. Example:
            // c1_3x = m3xx·dn11 + m3yx·dn21 + m3zx·dn31.
            double c1_3x = m3xx * dn11 + m3yx * dn21 + m3zx * dn31;
            double c1_3y = m3xy * dn11 + m3yy * dn21 + m3zy * dn31;
            double c1_3z = m3xz * dn11 + m3yz * dn21 + m3zz * dn31;
            double c1_4x = m4xx * dn11 + m4yx * dn21 + m4zx * dn31;
            double c1_4y = m4xy * dn11 + m4yy * dn21 + m4zy * dn31;
            double c1_4z = m4xz * dn11 + m4yz * dn21 + m4zz * dn31;
            double c1_5x = m5xx * dn11 + m5yx * dn21 + m5zx * dn31;
            double c1_5y = m5xy * dn11 + m5yy * dn21 + m5zy * dn31;
            double c1_5z = m5xz * dn11 + m5yz * dn21 + m5zz * dn31;
            // As with the first row, kjl is only formed for j ≤ l. The assembly reuses k14
            // wherever the (4,1) pair is needed.
            double k22 = kxx * dn12 * dn12 + kxy * dn12 * dn22 + kxy * dn22 * dn12 + kxz * dn12 * dn32 + kxz * dn32 * dn12 + kyy * dn22 * dn22 + kyz * dn22 * dn32 + kyz * dn32 * dn22 + kzz * dn32 * dn32 + bx * dd1_22 + by * dd2_22 + bz * dd3_22;
            double k23 = kxx * dn12 * dn13 + kxy * dn12 * dn23 + kxy * dn22 * dn13 + kxz * dn12 * dn33 + kxz * dn32 * dn13 + kyy * dn22 * dn23 + kyz * dn22 * dn33 + kyz * dn32 * dn23 + kzz * dn32 * dn33 + bx * dd1_23 + by * dd2_23 + bz * dd3_23;
            double k24 = kxx * dn12 * dn14 + kxy * dn12 * dn24 + kxy * dn22 * dn14 + kxz * dn12 * dn34 + kxz * dn32 * dn14 + kyy * dn22 * dn24 + kyz * dn22 * dn34 + kyz * dn32 * dn24 + kzz * dn32 * dn34 + bx * dd1_24 + by * dd2_24 + bz * dd3_24;
            double k25 = kxx * dn12 * dn15 + kxy * dn12 * dn25 + kxy * dn22 * dn15 + kxz * dn12 * dn35 + kxz * dn32 * dn15 + kyy * dn22 * dn25 + kyz * dn22 * dn35 + kyz * dn32 * dn25 + kzz * dn32 * dn35 + bx * dd1_25 + by * dd2_25 + bz * dd3_25;
            double k26 = kxx * dn12 * dn16 + kxy * dn12 * dn26 + kxy * dn22 * dn16 + kxz * dn12 * dn36 + kxz * dn32 * dn16 + kyy * dn22 * dn26 + kyz * dn22 * dn36 + kyz * dn32 * dn26 + kzz * dn32 * dn36 + bx * dd1_26 + by * dd2_26 + bz * dd3_26;
            double c2_3x = m3xx * dn12 + m3yx * dn22 + m3zx * dn32;
            double c2_3y = m3xy * dn12 + m3yy * dn22 + m3zy * dn32;
            double c2_3z = m3xz * dn12 + m3yz * dn22 + m3zz * dn32;
            double c2_4x = m4xx * dn12 + m4yx * dn22 + m4zx * dn32;
            double c2_4y = m4xy * dn12 + m4yy * dn22 + m4zy * dn32;
            double c2_4z = m4xz * dn12 + m4yz * dn22 + m4zz * dn32;
            double c2_5x = m5xx * dn12 + m5yx * dn22 + m5zx * dn32;
            double c2_5y = m5xy * dn12 + m5yy * dn22 + m5zy * dn32;
            double c2_5z = m5xz * dn12 + m5yz * dn22 + m5zz * dn32;
            double k33 = kxx * dn13 * dn13 + kxy * dn13 * dn23 + kxy * dn23 * dn13 + kxz * dn13 * dn33 + kxz * dn33 * dn13 + kyy * dn23 * dn23 + kyz * dn23 * dn33 + kyz * dn33 * dn23 + kzz * dn33 * dn33 + bx * dd1_33 + by * dd2_33 + bz * dd3_33;
            double k34 = kxx * dn13 * dn14 + kxy * dn13 * dn24 + kxy * dn23 * dn14 + kxz * dn13 * dn34 + kxz * dn33 * dn14 + kyy * dn23 * dn24 + kyz * dn23 * dn34 + kyz * dn33 * dn24 + kzz * dn33 * dn34 + bx * dd1_34 + by * dd2_34 + bz * dd3_34;
            double k35 = kxx * dn13 * dn15 + kxy * dn13 * dn25 + kxy * dn23 * dn15 + kxz * dn13 * dn35 + kxz * dn33 * dn15 + kyy * dn23 * dn25 + kyz * dn23 * dn35 + kyz * dn33 * dn25 + kzz * dn33 * dn35 + bx * dd1_35 + by * dd2_35 + bz * dd3_35;
            double k36 = kxx * dn13 * dn16 + kxy * dn13 * dn26 + kxy * dn23 * dn16 + kxz * dn13 * dn36 + kxz * dn33 * dn16 + kyy * dn23 * dn26 + kyz * dn23 * dn36 + kyz * dn33 * dn26 + kzz * dn33 * dn36 + bx * dd1_36 + by * dd2_36 + bz * dd3_36;
            double c3_3x = m3xx * dn13 + m3yx * dn23 + m3zx * dn33;
            double c3_3y = m3xy * dn13 + m3yy * dn23 + m3zy * dn33;
            double c3_3z = m3xz * dn13 + m3yz * dn23 + m3zz * dn33;
            double c3_4x = m4xx * dn13 + m4yx * dn23 + m4zx * dn33;
            double c3_4y = m4xy * dn13 + m4yy * dn23 + m4zy * dn33;
            double c3_4z = m4xz * dn13 + m4yz * dn23 + m4zz * dn33;
            double c3_5x = m5xx * dn13 + m5yx * dn23 + m5zx * dn33;
            double c3_5y = m5xy * dn13 + m5yy * dn23 + m5zy * dn33;
            double c3_5z = m5xz * dn13 + m5yz * dn23 + m5zz * dn33;
            double k44 = kxx * dn14 * dn14 + kxy * dn14 * dn24 + kxy * dn24 * dn14 + kxz * dn14 * dn34 + kxz * dn34 * dn14 + kyy * dn24 * dn24 + kyz * dn24 * dn34 + kyz * dn34 * dn24 + kzz * dn34 * dn34 + bx * dd1_44 + by * dd2_44 + bz * dd3_44;
            double k45 = kxx * dn14 * dn15 + kxy * dn14 * dn25 + kxy * dn24 * dn15 + kxz * dn14 * dn35 + kxz * dn34 * dn15 + kyy * dn24 * dn25 + kyz * dn24 * dn35 + kyz * dn34 * dn25 + kzz * dn34 * dn35 + bx * dd1_45 + by * dd2_45 + bz * dd3_45;
            double k46 = kxx * dn14 * dn16 + kxy * dn14 * dn26 + kxy * dn24 * dn16 + kxz * dn14 * dn36 + kxz * dn34 * dn16 + kyy * dn24 * dn26 + kyz * dn24 * dn36 + kyz * dn34 * dn26 + kzz * dn34 * dn36 + bx * dd1_46 + by * dd2_46 + bz * dd3_46;
            double c4_3x = m3xx * dn14 + m3yx * dn24 + m3zx * dn34;
            double c4_3y = m3xy * dn14 + m3yy * dn24 + m3zy * dn34;
            double c4_3z = m3xz * dn14 + m3yz * dn24 + m3zz * dn34;
            double c4_4x = m4xx * dn14 + m4yx * dn24 + m4zx * dn34;
            double c4_4y = m4xy * dn14 + m4yy * dn24 + m4zy * dn34;
            double c4_4z = m4xz * dn14 + m4yz * dn24 + m4zz * dn34;
            double c4_5x = m5xx * dn14 + m5yx * dn24 + m5zx * dn34;
            double c4_5y = m5xy * dn14 + m5yy * dn24 + m5zy * dn34;
            double c4_5z = m5xz * dn14 + m5yz * dn24 + m5zz * dn34;
            double k55 = kxx * dn15 * dn15 + kxy * dn15 * dn25 + kxy * dn25 * dn15 + kxz * dn15 * dn35 + kxz * dn35 * dn15 + kyy * dn25 * dn25 + kyz * dn25 * dn35 + kyz * dn35 * dn25 + kzz * dn35 * dn35 + bx * dd1_55 + by * dd2_55 + bz * dd3_55;
            double k56 = kxx * dn15 * dn16 + kxy * dn15 * dn26 + kxy * dn25 * dn16 + kxz * dn15 * dn36 + kxz * dn35 * dn16 + kyy * dn25 * dn26 + kyz * dn25 * dn36 + kyz * dn35 * dn26 + kzz * dn35 * dn36 + bx * dd1_56 + by * dd2_56 + bz * dd3_56;
            double c5_3x = m3xx * dn15 + m3yx * dn25 + m3zx * dn35;
            double c5_3y = m3xy * dn15 + m3yy * dn25 + m3zy * dn35;
            double c5_3z = m3xz * dn15 + m3yz * dn25 + m3zz * dn35;
            double c5_4x = m4xx * dn15 + m4yx * dn25 + m4zx * dn35;
            double c5_4y = m4xy * dn15 + m4yy * dn25 + m4zy * dn35;
            double c5_4z = m4xz * dn15 + m4yz * dn25 + m4zz * dn35;
            double c5_5x = m5xx * dn15 + m5yx * dn25 + m5zx * dn35;
            double c5_5y = m5xy * dn15 + m5yy * dn25 + m5zy * dn35;
            double c5_5z = m5xz * dn15 + m5yz * dn25 + m5zz * dn35;
            double k66 = kxx * dn16 * dn16 + kxy * dn16 * dn26 + kxy * dn26 * dn16 + kxz * dn16 * dn36 + kxz * dn36 * dn16 + kyy * dn26 * dn26 + kyz * dn26 * dn36 + kyz * dn36 * dn26 + kzz * dn36 * dn36 + bx * dd1_66 + by * dd2_66 + bz * dd3_66;
            double c6_3x = m3xx * dn16 + m3yx * dn26 + m3zx * dn36;
            double c6_3y = m3xy * dn16 + m3yy * dn26 + m3zy * dn36;
            double c6_3z = m3xz * dn16 + m3yz * dn26 + m3zz * dn36;
            double c6_4x = m4xx * dn16 + m4yx * dn26 + m4zx * dn36;
            double c6_4y = m4xy * dn16 + m4yy * dn26 + m4zy * dn36;
            double c6_4z = m4xz * dn16 + m4yz * dn26 + m4zz * dn36;
            double c6_5x = m5xx * dn16 + m5yx * dn26 + m5zx * dn36;
            double c6_5y = m5xy * dn16 + m5yy * dn26 + m5zy * dn36;
            double c6_5z = m5xz * dn16 + m5yz * dn26 + m5zz * dn36;

            // Adds the membrane part. For k11, ∂y/∂a1.x = (2a1.x, 0, a2.x), so Wm contributes
            // 4a1.x²·W00 + 4a1.x·a2.x·W02 + a2.x²·W22. The terms 2·s11 (a1 diagonal), 2·s22 (a2
            // diagonal) and s12 (k14, k25, k36) come from the second derivatives of a1·a1, a2·a2
            // and a1·a2.
            k11 += 4.0 * a1a1.W00 * wm.W00 + 4.0 * a1a2.M00 * wm.W02 + a2a2.W00 * wm.W22 + 2.0 * s11;
            k12 += 4.0 * a1a1.W01 * wm.W00 + 2.0 * a1a2.M01 * wm.W02 + 2.0 * a1a2.M10 * wm.W02 + a2a2.W01 * wm.W22;
            k13 += 4.0 * a1a1.W02 * wm.W00 + 2.0 * a1a2.M02 * wm.W02 + 2.0 * a1a2.M20 * wm.W02 + a2a2.W02 * wm.W22;
            k14 += 4.0 * a1a2.M00 * wm.W01 + 2.0 * a1a1.W00 * wm.W02 + 2.0 * a2a2.W00 * wm.W12 + a1a2.M00 * wm.W22 + s12;
            k15 += 4.0 * a1a2.M01 * wm.W01 + 2.0 * a1a1.W01 * wm.W02 + 2.0 * a2a2.W01 * wm.W12 + a1a2.M10 * wm.W22;
            k16 += 4.0 * a1a2.M02 * wm.W01 + 2.0 * a1a1.W02 * wm.W02 + 2.0 * a2a2.W02 * wm.W12 + a1a2.M20 * wm.W22;
            k22 += 4.0 * a1a1.W11 * wm.W00 + 4.0 * a1a2.M11 * wm.W02 + a2a2.W11 * wm.W22 + 2.0 * s11;
            k23 += 4.0 * a1a1.W12 * wm.W00 + 2.0 * a1a2.M12 * wm.W02 + 2.0 * a1a2.M21 * wm.W02 + a2a2.W12 * wm.W22;
            k24 += 4.0 * a1a2.M10 * wm.W01 + 2.0 * a1a1.W01 * wm.W02 + 2.0 * a2a2.W01 * wm.W12 + a1a2.M01 * wm.W22;
            k25 += 4.0 * a1a2.M11 * wm.W01 + 2.0 * a1a1.W11 * wm.W02 + 2.0 * a2a2.W11 * wm.W12 + a1a2.M11 * wm.W22 + s12;
            k26 += 4.0 * a1a2.M12 * wm.W01 + 2.0 * a1a1.W12 * wm.W02 + 2.0 * a2a2.W12 * wm.W12 + a1a2.M21 * wm.W22;
            k33 += 4.0 * a1a1.W22 * wm.W00 + 4.0 * a1a2.M22 * wm.W02 + a2a2.W22 * wm.W22 + 2.0 * s11;
            k34 += 4.0 * a1a2.M20 * wm.W01 + 2.0 * a1a1.W02 * wm.W02 + 2.0 * a2a2.W02 * wm.W12 + a1a2.M02 * wm.W22;
            k35 += 4.0 * a1a2.M21 * wm.W01 + 2.0 * a1a1.W12 * wm.W02 + 2.0 * a2a2.W12 * wm.W12 + a1a2.M12 * wm.W22;
            k36 += 4.0 * a1a2.M22 * wm.W01 + 2.0 * a1a1.W22 * wm.W02 + 2.0 * a2a2.W22 * wm.W12 + a1a2.M22 * wm.W22 + s12;
            k44 += 4.0 * a2a2.W00 * wm.W11 + 4.0 * a1a2.M00 * wm.W12 + a1a1.W00 * wm.W22 + 2.0 * s22;
            k45 += 4.0 * a2a2.W01 * wm.W11 + 2.0 * a1a2.M01 * wm.W12 + 2.0 * a1a2.M10 * wm.W12 + a1a1.W01 * wm.W22;
            k46 += 4.0 * a2a2.W02 * wm.W11 + 2.0 * a1a2.M02 * wm.W12 + 2.0 * a1a2.M20 * wm.W12 + a1a1.W02 * wm.W22;
            k55 += 4.0 * a2a2.W11 * wm.W11 + 4.0 * a1a2.M11 * wm.W12 + a1a1.W11 * wm.W22 + 2.0 * s22;
            k56 += 4.0 * a2a2.W12 * wm.W11 + 2.0 * a1a2.M12 * wm.W12 + 2.0 * a1a2.M21 * wm.W12 + a1a1.W12 * wm.W22;
            k66 += 4.0 * a2a2.W22 * wm.W11 + 4.0 * a1a2.M22 * wm.W12 + 2.0 * s22 + a1a1.W22 * wm.W22;

            // a_p = Σ_i N_p,i·x_i, so the derivative with respect to component α of node i is Σ_p
            // df_p,α·N_p,i. Example: node 2 writes slots 6, 7 and 8.
            if (request.HasFlag(Request.Df))
            {
                for (var i = 0; i < n; i++)
                {
                    var i0 = i * 3;
                    var N1 = data.ShapeFunctions[1, i];
                    var N2 = data.ShapeFunctions[2, i];
                    var N3 = data.ShapeFunctions[3, i];
                    var N4 = data.ShapeFunctions[4, i];
                    var N5 = data.ShapeFunctions[5, i];
                    df[i0] += df1x * N1 + df2x * N2 + df3x * N3 + df4x * N4 + df5x * N5;
                    df[i0 + 1] += df1y * N1 + df2y * N2 + df3y * N3 + df4y * N4 + df5y * N5;
                    df[i0 + 2] += df1z * N1 + df2z * N2 + df3z * N3 + df4z * N4 + df5z * N5;
                }
            }

            // Unlike f and df, this Hessian assembly has no request check and runs on every call.
            for (var i = 0; i < n; i++)
            {
                var i0 = i * 3;
                var N1 = data.ShapeFunctions[1, i];
                var N2 = data.ShapeFunctions[2, i];
                var N3 = data.ShapeFunctions[3, i];
                var N4 = data.ShapeFunctions[4, i];
                var N5 = data.ShapeFunctions[5, i];

                // Products of the shape-function values for one node, with pq standing for the row
                // pair.
                var M11 = N1 * N1;
                var M12 = N1 * N2;
                var M13 = N1 * N3;
                var M14 = N1 * N4;
                var M15 = N1 * N5;
                var M22 = N2 * N2;
                var M23 = N2 * N3;
                var M24 = N2 * N4;
                var M25 = N2 * N5;
                var M33 = N3 * N3;
                var M34 = N3 * N4;
                var M35 = N3 * N5;
                var M44 = N4 * N4;
                var M45 = N4 * N5;
                var M55 = N5 * N5;

                // Diagonal 3×3 block of node i. Only xx, xy, xz, yy, yz and zz are written, so the
                // lower part stays untouched. Each mixed term appears twice (k14·M12 + k14·M12)
                // because, within one node, the (a1,a2) and (a2,a1) orders give equal products.
                hm[i0, i0] += k11 * M11 + k14 * M12 + k14 * M12 + c1_3x * M13 + c1_3x * M13 + c1_4x * M14 + c1_4x * M14 + c1_5x * M15 + c1_5x * M15 +
                    k44 * M22 + c4_3x * M23 + c4_3x * M23 + c4_4x * M24 + c4_4x * M24 + c4_5x * M25 + c4_5x * M25 +
                    bxx33 * M33 + bxx34 * M34 + bxx34 * M34 + bxx35 * M35 + bxx35 * M35 + bxx44 * M44 + bxx45 * M45 + bxx45 * M45 + bxx55 * M55;

                // Pairs the x of one base vector with the y of another in both orientations.
                // Example: k15 pairs a1.x with a2.y, and k24 pairs a1.y with a2.x.
                hm[i0, i0 + 1] += k12 * M11 + k15 * M12 + c1_3y * M13 + c1_4y * M14 + c1_5y * M15 +
                    k24 * M12 + c2_3x * M13 + c2_4x * M14 + c2_5x * M15 +
                    k45 * M22 + c4_3y * M23 + c4_4y * M24 + c4_5y * M25 + c5_3x * M23 + c5_4x * M24 + c5_5x * M25 +
                    bxy33 * M33 + bxy34 * M34 + bxy35 * M35 + bxy43 * M34 + bxy53 * M35 + bxy44 * M44 + bxy45 * M45 + bxy54 * M45 + bxy55 * M55;

                hm[i0, i0 + 2] += k13 * M11 + k16 * M12 + c1_3z * M13 + c1_4z * M14 + c1_5z * M15 +
                    k34 * M12 + c3_3x * M13 + c3_4x * M14 + c3_5x * M15 +
                    k46 * M22 + c4_3z * M23 + c4_4z * M24 + c4_5z * M25 + c6_3x * M23 + c6_4x * M24 + c6_5x * M25 +
                    bxz33 * M33 + bxz34 * M34 + bxz35 * M35 + bxz43 * M34 + bxz53 * M35 + bxz44 * M44 + bxz45 * M45 + bxz54 * M45 + bxz55 * M55;

                hm[i0 + 1, i0 + 1] += k22 * M11 + k25 * M12 + k25 * M12 + c2_3y * M13 + c2_3y * M13 + c2_4y * M14 + c2_4y * M14 + c2_5y * M15 + c2_5y * M15 +
                    k55 * M22 + c5_3y * M23 + c5_3y * M23 + c5_4y * M24 + c5_4y * M24 + c5_5y * M25 + c5_5y * M25 +
                    byy33 * M33 + byy34 * M34 + byy34 * M34 + byy35 * M35 + byy35 * M35 + byy44 * M44 + byy45 * M45 + byy45 * M45 + byy55 * M55;

                hm[i0 + 1, i0 + 2] += k23 * M11 + k26 * M12 + c2_3z * M13 + c2_4z * M14 + c2_5z * M15 +
                    k35 * M12 + c3_3y * M13 + c3_4y * M14 + c3_5y * M15 +
                    k56 * M22 + c5_3z * M23 + c5_4z * M24 + c5_5z * M25 + c6_3y * M23 + c6_4y * M24 + c6_5y * M25 +
                    byz33 * M33 + byz34 * M34 + byz35 * M35 + byz43 * M34 + byz53 * M35 + byz44 * M44 + byz45 * M45 + byz54 * M45 + byz55 * M55;

                hm[i0 + 2, i0 + 2] += k33 * M11 + k36 * M12 + k36 * M12 + c3_3z * M13 + c3_3z * M13 + c3_4z * M14 + c3_4z * M14 + c3_5z * M15 + c3_5z * M15 +
                    k66 * M22 + c6_3z * M23 + c6_3z * M23 + c6_4z * M24 + c6_4z * M24 + c6_5z * M25 + c6_5z * M25 +
                    bzz33 * M33 + bzz34 * M34 + bzz34 * M34 + bzz35 * M35 + bzz35 * M35 + bzz44 * M44 + bzz45 * M45 + bzz45 * M45 + bzz55 * M55;

                // Only j > i is visited, and every column here is at least 3 past i0. Together
                // with the diagonal blocks, this means hm receives entries only where the row is
                // at most the column.
                for (var j = i + 1; j < n; j++)
                {
                    var j0 = j * 3;
                    var N1b = data.ShapeFunctions[1, j];
                    var N2b = data.ShapeFunctions[2, j];
                    var N3b = data.ShapeFunctions[3, j];
                    var N4b = data.ShapeFunctions[4, j];
                    var N5b = data.ShapeFunctions[5, j];

                    // The first factor belongs to node i and the second to node j. Here M12b and
                    // M21b differ, so each mixed pair is written out in both orders.
                    var M11b = N1 * N1b;
                    var M12b = N1 * N2b;
                    var M13b = N1 * N3b;
                    var M14b = N1 * N4b;
                    var M15b = N1 * N5b;
                    var M21b = N2 * N1b;
                    var M22b = N2 * N2b;
                    var M23b = N2 * N3b;
                    var M24b = N2 * N4b;
                    var M25b = N2 * N5b;
                    var M31b = N3 * N1b;
                    var M32b = N3 * N2b;
                    var M33b = N3 * N3b;
                    var M34b = N3 * N4b;
                    var M35b = N3 * N5b;
                    var M41b = N4 * N1b;
                    var M42b = N4 * N2b;
                    var M43b = N4 * N3b;
                    var M44b = N4 * N4b;
                    var M45b = N4 * N5b;
                    var M51b = N5 * N1b;
                    var M52b = N5 * N2b;
                    var M53b = N5 * N3b;
                    var M54b = N5 * N4b;
                    var M55b = N5 * N5b;

                    // Rows and columns belong to different nodes, so all nine entries of the block
                    // are written.
                    hm[i0, j0] += k11 * M11b + k14 * M12b + k14 * M21b + c1_3x * M13b + c1_3x * M31b + c1_4x * M14b + c1_4x * M41b + c1_5x * M15b + c1_5x * M51b +
                        k44 * M22b + c4_3x * M23b + c4_3x * M32b + c4_4x * M24b + c4_4x * M42b + c4_5x * M25b + c4_5x * M52b +
                        bxx33 * M33b + bxx34 * M34b + bxx34 * M43b + bxx35 * M35b + bxx35 * M53b + bxx44 * M44b + bxx45 * M45b + bxx45 * M54b + bxx55 * M55b;
                    hm[i0, j0 + 1] += k12 * M11b + k15 * M12b + c1_3y * M13b + c1_4y * M14b + c1_5y * M15b +
                        k24 * M21b + c2_3x * M31b + c2_4x * M41b + c2_5x * M51b +
                        k45 * M22b + c4_3y * M23b + c4_4y * M24b + c4_5y * M25b + c5_3x * M32b + c5_4x * M42b + c5_5x * M52b +
                        bxy33 * M33b + bxy34 * M34b + bxy35 * M35b + bxy43 * M43b + bxy53 * M53b + bxy44 * M44b + bxy45 * M45b + bxy54 * M54b + bxy55 * M55b;
                    hm[i0, j0 + 2] += k13 * M11b + k16 * M12b + c1_3z * M13b + c1_4z * M14b + c1_5z * M15b +
                        k34 * M21b + c3_3x * M31b + c3_4x * M41b + c3_5x * M51b +
                        k46 * M22b + c4_3z * M23b + c4_4z * M24b + c4_5z * M25b + c6_3x * M32b + c6_4x * M42b + c6_5x * M52b +
                        bxz33 * M33b + bxz34 * M34b + bxz35 * M35b + bxz43 * M43b + bxz53 * M53b + bxz44 * M44b + bxz45 * M45b + bxz54 * M54b + bxz55 * M55b;
                    // Mirrors hm[i0, j0 + 1] with the shape-function products swapped: the y of
                    // node i against the x of node j.
                    hm[i0 + 1, j0] += k12 * M11b + k15 * M21b + c1_3y * M31b + c1_4y * M41b + c1_5y * M51b +
                        k24 * M12b + c2_3x * M13b + c2_4x * M14b + c2_5x * M15b +
                        k45 * M22b + c4_3y * M32b + c4_4y * M42b + c4_5y * M52b + c5_3x * M23b + c5_4x * M24b + c5_5x * M25b +
                        bxy33 * M33b + bxy34 * M43b + bxy35 * M53b + bxy43 * M34b + bxy53 * M35b + bxy44 * M44b + bxy45 * M54b + bxy54 * M45b + bxy55 * M55b;
                    hm[i0 + 1, j0 + 1] += k22 * M11b + k25 * M12b + k25 * M21b + c2_3y * M13b + c2_3y * M31b + c2_4y * M14b + c2_4y * M41b + c2_5y * M15b + c2_5y * M51b +
                        k55 * M22b + c5_3y * M23b + c5_3y * M32b + c5_4y * M24b + c5_4y * M42b + c5_5y * M25b + c5_5y * M52b +
                        byy33 * M33b + byy34 * M34b + byy34 * M43b + byy35 * M35b + byy35 * M53b + byy44 * M44b + byy45 * M45b + byy45 * M54b + byy55 * M55b;
                    hm[i0 + 1, j0 + 2] += k23 * M11b + k26 * M12b + c2_3z * M13b + c2_4z * M14b + c2_5z * M15b +
                        k35 * M21b + c3_3y * M31b + c3_4y * M41b + c3_5y * M51b +
                        k56 * M22b + c5_3z * M23b + c5_4z * M24b + c5_5z * M25b + c6_3y * M32b + c6_4y * M42b + c6_5y * M52b +
                        byz33 * M33b + byz34 * M34b + byz35 * M35b + byz43 * M43b + byz53 * M53b + byz44 * M44b + byz45 * M45b + byz54 * M54b + byz55 * M55b;
                    // Pairs the z of node i with the x of node j, using k34 and c3 in the
                    // positions that k16 and c1 held for the transposed entry.
                    hm[i0 + 2, j0] += k13 * M11b + k16 * M21b + c1_3z * M31b + c1_4z * M41b + c1_5z * M51b +
                        k34 * M12b + c3_3x * M13b + c3_4x * M14b + c3_5x * M15b +
                        k46 * M22b + c4_3z * M32b + c4_4z * M42b + c4_5z * M52b + c6_3x * M23b + c6_4x * M24b + c6_5x * M25b +
                        bxz33 * M33b + bxz34 * M43b + bxz35 * M53b + bxz43 * M34b + bxz53 * M35b + bxz44 * M44b + bxz45 * M54b + bxz54 * M45b + bxz55 * M55b;
                    hm[i0 + 2, j0 + 1] += k23 * M11b + k26 * M21b + c2_3z * M31b + c2_4z * M41b + c2_5z * M51b +
                        k35 * M12b + c3_3y * M13b + c3_4y * M14b + c3_5y * M15b +
                        k56 * M22b + c5_3z * M32b + c5_4z * M42b + c5_5z * M52b + c6_3y * M23b + c6_4y * M24b + c6_5y * M25b +
                        byz33 * M33b + byz34 * M43b + byz35 * M53b + byz43 * M34b + byz53 * M35b + byz44 * M44b + byz45 * M54b + byz54 * M45b + byz55 * M55b;
                    // Mirrors the zz diagonal form, but with distinct node factors, so every pair
                    // such as M12b and M21b appears separately.
                    hm[i0 + 2, j0 + 2] += k33 * M11b + k36 * M12b + k36 * M21b + c3_3z * M13b + c3_3z * M31b + c3_4z * M14b + c3_4z * M41b + c3_5z * M15b + c3_5z * M51b +
                        k66 * M22b + c6_3z * M23b + c6_3z * M32b + c6_4z * M24b + c6_4z * M42b + c6_5z * M25b + c6_5z * M52b +
                        bzz33 * M33b + bzz34 * M34b + bzz34 * M43b + bzz35 * M35b + bzz35 * M53b + bzz44 * M44b + bzz45 * M45b + bzz45 * M54b + bzz55 * M55b;
                }
            }
        }
    }
}

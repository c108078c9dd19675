namespace EQlib
{
    /// <summary>
    /// A 3×3 matrix of doubles; Mij is row i, column j.
    /// </summary>
    public struct Matrix3
    {
        public double M00, M01, M02, M10, M11, M12, M20, M21, M22;

        public Matrix3(double m00, double m01, double m02, double m10, double m11, double m12,
            double m20, double m21, double m22)
        {
            M00 = m00; M01 = m01; M02 = m02;
            M10 = m10; M11 = m11; M12 = m12;
            M20 = m20; M21 = m21; M22 = m22;
        }

        /// <summary>
        /// T of the base vectors a1, a2, with refA their metric (a1·a1, a2·a2, a1·a2): it takes a
        /// difference a of that metric to the Green–Lagrange strains (ε11, ε22, 2ε12) = ½·T·a in the
        /// Cartesian frame e1 = a1 / |a1|, e2 ⊥ e1 in the tangent plane.
        /// </summary>
        public static Matrix3 CartesianTransformation(Vector3 a1, Vector3 a2, out Vector3 refA)
        {
            refA = new Vector3(a1.Dot(a1), a2.Dot(a2), a1.Dot(a2));
            var det = refA.X * refA.Y - refA.Z * refA.Z;
            // Contravariant base vectors g1, g2 (gi·aj = δij).
            var g1 = (a1 * refA.Y - a2 * refA.Z) / det;
            var g2 = (a2 * refA.X - a1 * refA.Z) / det;
            var e1 = a1 / a1.Length;
            var e2 = a2 - e1 * e1.Dot(a2);
            e2 /= e2.Length;
            double t11 = e1.Dot(g1), t12 = e1.Dot(g2), t21 = e2.Dot(g1), t22 = e2.Dot(g2);
            return new Matrix3(t11 * t11, t12 * t12, 2 * t11 * t12,
                t21 * t21, t22 * t22, 2 * t21 * t22,
                2 * t11 * t21, 2 * t12 * t22, 2 * (t11 * t22 + t12 * t21));
        }

        /// <summary>
        /// Mᵀ·v.
        /// </summary>
        public Vector3 TransposedDot(Vector3 v) =>
            new Vector3(M00 * v.X + M10 * v.Y + M20 * v.Z, M01 * v.X + M11 * v.Y + M21 * v.Z,
                M02 * v.X + M12 * v.Y + M22 * v.Z);
    }
}

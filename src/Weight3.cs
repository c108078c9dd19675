namespace EQlib
{
    /// <summary>
    /// A symmetric 3×3 matrix of doubles, held as its upper triangle.
    /// </summary>
    public struct Weight3
    {
        public double W00, W01, W02, W11, W12, W22;

        public Weight3(double w00, double w01, double w02, double w11, double w12, double w22)
        {
            W00 = w00; W01 = w01; W02 = w02;
            W11 = w11; W12 = w12; W22 = w22;
        }

        /// <summary>
        /// factor·Tᵀ·d·T: with T from Matrix3.CartesianTransformation and factor A / 4, ½·aᵀ·W·a is
        /// the energy ½·εᵀ·d·ε·A of the strains ε = ½·T·a.
        /// </summary>
        public static Weight3 Create(Matrix3 trans, Weight3 d, double factor)
        {
            var c0 = new Vector3(trans.M00, trans.M10, trans.M20);
            var c1 = new Vector3(trans.M01, trans.M11, trans.M21);
            var c2 = new Vector3(trans.M02, trans.M12, trans.M22);
            var d0 = d.Dot(c0) * factor;
            var d1 = d.Dot(c1) * factor;
            var d2 = d.Dot(c2) * factor;
            return new Weight3(c0.Dot(d0), c0.Dot(d1), c0.Dot(d2), c1.Dot(d1), c1.Dot(d2), c2.Dot(d2));
        }

        public Vector3 Dot(Vector3 v) =>
            new Vector3(W00 * v.X + W01 * v.Y + W02 * v.Z, W01 * v.X + W11 * v.Y + W12 * v.Z,
                W02 * v.X + W12 * v.Y + W22 * v.Z);
    }
}

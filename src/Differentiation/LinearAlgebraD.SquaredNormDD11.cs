/*
 * Computes the squared Euclidean length of a 3D vector and returns a scalar of the same kind. Each
 * component carries a constant part plus first- and second-derivative slots for eleven variables,
 * indexed 0 to 10. The value is the sum of the squared constants. Each first-derivative slot Di
 * follows from the chain rule as 2x·x_i + 2y·y_i + 2z·z_i. Each second-derivative slot DiDj
 * follows from the product rule, which adds 2(x_i·x_j + y_i·y_j + z_i·z_j) to a term built from
 * the components' own second derivatives. The method reads only its argument and writes only the
 * new result, so there is no shared state and no required call order.
 */
namespace EQlib.Differentiation
{
    /// <summary> Provides methods to work with vectors and their norms. </summary>
    public static partial class LinearAlgebraD
    {
        /// <summary> Computes the squared norm of a 3D vector. </summary>
        /// <param name="v"> The input vector. </param>
        /// <returns> The squared norm of the input vector. </returns>
        public static DD11Scalar SquaredNorm(DD11Vector3 v)
        {
            // The value part is x² + y² + z² over the constants alone; for constants (1, 2, 3) it
            // is 1 + 4 + 9 = 14. Squaring doubles means a very large constant, such as 1e200,
            // makes this value positive infinity. A NaN constant spreads to the value and, through
            // the doubled factors below, to every derivative slot.
            DD11Scalar ret = new DD11Scalar(v.X.Constant * v.X.Constant + v.Y.Constant * v.Y.Constant + v.Z.Constant * v.Z.Constant);
            // These are the outer derivative of the square, d(x²)/dx = 2x, computed once and
            // reused by all eleven first-derivative slots and every second-derivative slot; with
            // constants (1, 2, 3) they are 2, 4 and 6.
            double doubleX = 2.0 * v.X.Constant;
            double doubleY = 2.0 * v.Y.Constant;
            double doubleZ = 2.0 * v.Z.Constant;
            // Factor on the cross term of the product rule: the second derivative of x² is 2x·x_ij
            // + 2·x_i·x_j, and this constant supplies the 2 in the second half.
            const double two = 2.0;

            // Each first-derivative slot is the dot product of (2x, 2y, 2z) with the components'
            // matching slots. Example: constants (1, 2, 3) with X.D0 = 1 and Y.D0, Z.D0 both 0
            // gives D0 = 2·1·1 = 2.
            ret.D0 = doubleX * v.X.D0 + doubleY * v.Y.D0 + doubleZ * v.Z.D0;
            ret.D1 = doubleX * v.X.D1 + doubleY * v.Y.D1 + doubleZ * v.Z.D1;
            ret.D2 = doubleX * v.X.D2 + doubleY * v.Y.D2 + doubleZ * v.Z.D2;
            ret.D3 = doubleX * v.X.D3 + doubleY * v.Y.D3 + doubleZ * v.Z.D3;
            ret.D4 = doubleX * v.X.D4 + doubleY * v.Y.D4 + doubleZ * v.Z.D4;
            ret.D5 = doubleX * v.X.D5 + doubleY * v.Y.D5 + doubleZ * v.Z.D5;
            ret.D6 = doubleX * v.X.D6 + doubleY * v.Y.D6 + doubleZ * v.Z.D6;
            ret.D7 = doubleX * v.X.D7 + doubleY * v.Y.D7 + doubleZ * v.Z.D7;
            ret.D8 = doubleX * v.X.D8 + doubleY * v.Y.D8 + doubleZ * v.Z.D8;
            ret.D9 = doubleX * v.X.D9 + doubleY * v.Y.D9 + doubleZ * v.Z.D9;
            // The last first-derivative slot is index 10, so the rows above cover indices 0
            // through 10; supporting another variable would need a new line here and a new row and
            // column of second-derivative lines below.
            ret.D10 = doubleX * v.X.D10 + doubleY * v.Y.D10 + doubleZ * v.Z.D10;
            // Second-derivative slots are written only for index pairs with i ≤ j, row by row:
            // D0D0 through D0D10, then D1D1 onward, 66 assignments in all for 11 variables. Each
            // has two parts: (2x, 2y, 2z) applied to the components' own second-derivative slot,
            // and two times the dot product of the components' first-derivative slots i and j.
            // With the example above, where X.D0 = 1 and X.D0D0 = 0, D0D0 = 0 + 2·(1·1) = 2.
            ret.D0D0 = doubleX * v.X.D0D0 + doubleY * v.Y.D0D0 + doubleZ * v.Z.D0D0 + two * (v.X.D0 * v.X.D0 + v.Y.D0 * v.Y.D0 + v.Z.D0 * v.Z.D0);
            // Mixed pairs use both indices in the cross term. If only X depends on variable 0
            // (X.D0 = 1) and only Y on variable 1 (Y.D1 = 1), then X.D0·X.D1, Y.D0·Y.D1 and
            // Z.D0·Z.D1 are all zero, and D0D1 reduces to the first part alone.
            ret.D0D1 = doubleX * v.X.D0D1 + doubleY * v.Y.D0D1 + doubleZ * v.Z.D0D1 + two * (v.X.D0 * v.X.D1 + v.Y.D0 * v.Y.D1 + v.Z.D0 * v.Z.D1);
            ret.D0D2 = doubleX * v.X.D0D2 + doubleY * v.Y.D0D2 + doubleZ * v.Z.D0D2 + two * (v.X.D0 * v.X.D2 + v.Y.D0 * v.Y.D2 + v.Z.D0 * v.Z.D2);
            ret.D0D3 = doubleX * v.X.D0D3 + doubleY * v.Y.D0D3 + doubleZ * v.Z.D0D3 + two * (v.X.D0 * v.X.D3 + v.Y.D0 * v.Y.D3 + v.Z.D0 * v.Z.D3);
            ret.D0D4 = doubleX * v.X.D0D4 + doubleY * v.Y.D0D4 + doubleZ * v.Z.D0D4 + two * (v.X.D0 * v.X.D4 + v.Y.D0 * v.Y.D4 + v.Z.D0 * v.Z.D4);
            ret.D0D5 = doubleX * v.X.D0D5 + doubleY * v.Y.D0D5 + doubleZ * v.Z.D0D5 + two * (v.X.D0 * v.X.D5 + v.Y.D0 * v.Y.D5 + v.Z.D0 * v.Z.D5);
            ret.D0D6 = doubleX * v.X.D0D6 + doubleY * v.Y.D0D6 + doubleZ * v.Z.D0D6 + two * (v.X.D0 * v.X.D6 + v.Y.D0 * v.Y.D6 + v.Z.D0 * v.Z.D6);
            ret.D0D7 = doubleX * v.X.D0D7 + doubleY * v.Y.D0D7 + doubleZ * v.Z.D0D7 + two * (v.X.D0 * v.X.D7 + v.Y.D0 * v.Y.D7 + v.Z.D0 * v.Z.D7);
            ret.D0D8 = doubleX * v.X.D0D8 + doubleY * v.Y.D0D8 + doubleZ * v.Z.D0D8 + two * (v.X.D0 * v.X.D8 + v.Y.D0 * v.Y.D8 + v.Z.D0 * v.Z.D8);
            ret.D0D9 = doubleX * v.X.D0D9 + doubleY * v.Y.D0D9 + doubleZ * v.Z.D0D9 + two * (v.X.D0 * v.X.D9 + v.Y.D0 * v.Y.D9 + v.Z.D0 * v.Z.D9);
            ret.D0D10 = doubleX * v.X.D0D10 + doubleY * v.Y.D0D10 + doubleZ * v.Z.D0D10 + two * (v.X.D0 * v.X.D10 + v.Y.D0 * v.Y.D10 + v.Z.D0 * v.Z.D10);
            // The row for index 1 starts at D1D1 rather than D1D0, so the pair (1, 0) is not
            // assigned. The cross term is symmetric in i and j, so the formula would give the same
            // value as D0D1 whenever the components' mixed slots are symmetric too.
            ret.D1D1 = doubleX * v.X.D1D1 + doubleY * v.Y.D1D1 + doubleZ * v.Z.D1D1 + two * (v.X.D1 * v.X.D1 + v.Y.D1 * v.Y.D1 + v.Z.D1 * v.Z.D1);
            ret.D1D2 = doubleX * v.X.D1D2 + doubleY * v.Y.D1D2 + doubleZ * v.Z.D1D2 + two * (v.X.D1 * v.X.D2 + v.Y.D1 * v.Y.D2 + v.Z.D1 * v.Z.D2);
            ret.D1D3 = doubleX * v.X.D1D3 + doubleY * v.Y.D1D3 + doubleZ * v.Z.D1D3 + two * (v.X.D1 * v.X.D3 + v.Y.D1 * v.Y.D3 + v.Z.D1 * v.Z.D3);
            ret.D1D4 = doubleX * v.X.D1D4 + doubleY * v.Y.D1D4 + doubleZ * v.Z.D1D4 + two * (v.X.D1 * v.X.D4 + v.Y.D1 * v.Y.D4 + v.Z.D1 * v.Z.D4);
            ret.D1D5 = doubleX * v.X.D1D5 + doubleY * v.Y.D1D5 + doubleZ * v.Z.D1D5 + two * (v.X.D1 * v.X.D5 + v.Y.D1 * v.Y.D5 + v.Z.D1 * v.Z.D5);
            ret.D1D6 = doubleX * v.X.D1D6 + doubleY * v.Y.D1D6 + doubleZ * v.Z.D1D6 + two * (v.X.D1 * v.X.D6 + v.Y.D1 * v.Y.D6 + v.Z.D1 * v.Z.D6);
            ret.D1D7 = doubleX * v.X.D1D7 + doubleY * v.Y.D1D7 + doubleZ * v.Z.D1D7 + two * (v.X.D1 * v.X.D7 + v.Y.D1 * v.Y.D7 + v.Z.D1 * v.Z.D7);
            ret.D1D8 = doubleX * v.X.D1D8 + doubleY * v.Y.D1D8 + doubleZ * v.Z.D1D8 + two * (v.X.D1 * v.X.D8 + v.Y.D1 * v.Y.D8 + v.Z.D1 * v.Z.D8);
            ret.D1D9 = doubleX * v.X.D1D9 + doubleY * v.Y.D1D9 + doubleZ * v.Z.D1D9 + two * (v.X.D1 * v.X.D9 + v.Y.D1 * v.Y.D9 + v.Z.D1 * v.Z.D9);
            ret.D1D10 = doubleX * v.X.D1D10 + doubleY * v.Y.D1D10 + doubleZ * v.Z.D1D10 + two * (v.X.D1 * v.X.D10 + v.Y.D1 * v.Y.D10 + v.Z.D1 * v.Z.D10);
            ret.D2D2 = doubleX * v.X.D2D2 + doubleY * v.Y.D2D2 + doubleZ * v.Z.D2D2 + two * (v.X.D2 * v.X.D2 + v.Y.D2 * v.Y.D2 + v.Z.D2 * v.Z.D2);
            ret.D2D3 = doubleX * v.X.D2D3 + doubleY * v.Y.D2D3 + doubleZ * v.Z.D2D3 + two * (v.X.D2 * v.X.D3 + v.Y.D2 * v.Y.D3 + v.Z.D2 * v.Z.D3);
            ret.D2D4 = doubleX * v.X.D2D4 + doubleY * v.Y.D2D4 + doubleZ * v.Z.D2D4 + two * (v.X.D2 * v.X.D4 + v.Y.D2 * v.Y.D4 + v.Z.D2 * v.Z.D4);
            ret.D2D5 = doubleX * v.X.D2D5 + doubleY * v.Y.D2D5 + doubleZ * v.Z.D2D5 + two * (v.X.D2 * v.X.D5 + v.Y.D2 * v.Y.D5 + v.Z.D2 * v.Z.D5);
            ret.D2D6 = doubleX * v.X.D2D6 + doubleY * v.Y.D2D6 + doubleZ * v.Z.D2D6 + two * (v.X.D2 * v.X.D6 + v.Y.D2 * v.Y.D6 + v.Z.D2 * v.Z.D6);
            ret.D2D7 = doubleX * v.X.D2D7 + doubleY * v.Y.D2D7 + doubleZ * v.Z.D2D7 + two * (v.X.D2 * v.X.D7 + v.Y.D2 * v.Y.D7 + v.Z.D2 * v.Z.D7);
            ret.D2D8 = doubleX * v.X.D2D8 + doubleY * v.Y.D2D8 + doubleZ * v.Z.D2D8 + two * (v.X.D2 * v.X.D8 + v.Y.D2 * v.Y.D8 + v.Z.D2 * v.Z.D8);
            ret.D2D9 = doubleX * v.X.D2D9 + doubleY * v.Y.D2D9 + doubleZ * v.Z.D2D9 + two * (v.X.D2 * v.X.D9 + v.Y.D2 * v.Y.D9 + v.Z.D2 * v.Z.D9);
            ret.D2D10 = doubleX * v.X.D2D10 + doubleY * v.Y.D2D10 + doubleZ * v.Z.D2D10 + two * (v.X.D2 * v.X.D10 + v.Y.D2 * v.Y.D10 + v.Z.D2 * v.Z.D10);
            ret.D3D3 = doubleX * v.X.D3D3 + doubleY * v.Y.D3D3 + doubleZ * v.Z.D3D3 + two * (v.X.D3 * v.X.D3 + v.Y.D3 * v.Y.D3 + v.Z.D3 * v.Z.D3);
            ret.D3D4 = doubleX * v.X.D3D4 + doubleY * v.Y.D3D4 + doubleZ * v.Z.D3D4 + two * (v.X.D3 * v.X.D4 + v.Y.D3 * v.Y.D4 + v.Z.D3 * v.Z.D4);
            ret.D3D5 = doubleX * v.X.D3D5 + doubleY * v.Y.D3D5 + doubleZ * v.Z.D3D5 + two * (v.X.D3 * v.X.D5 + v.Y.D3 * v.Y.D5 + v.Z.D3 * v.Z.D5);
            ret.D3D6 = doubleX * v.X.D3D6 + doubleY * v.Y.D3D6 + doubleZ * v.Z.D3D6 + two * (v.X.D3 * v.X.D6 + v.Y.D3 * v.Y.D6 + v.Z.D3 * v.Z.D6);
            ret.D3D7 = doubleX * v.X.D3D7 + doubleY * v.Y.D3D7 + doubleZ * v.Z.D3D7 + two * (v.X.D3 * v.X.D7 + v.Y.D3 * v.Y.D7 + v.Z.D3 * v.Z.D7);
            ret.D3D8 = doubleX * v.X.D3D8 + doubleY * v.Y.D3D8 + doubleZ * v.Z.D3D8 + two * (v.X.D3 * v.X.D8 + v.Y.D3 * v.Y.D8 + v.Z.D3 * v.Z.D8);
            ret.D3D9 = doubleX * v.X.D3D9 + doubleY * v.Y.D3D9 + doubleZ * v.Z.D3D9 + two * (v.X.D3 * v.X.D9 + v.Y.D3 * v.Y.D9 + v.Z.D3 * v.Z.D9);
            ret.D3D10 = doubleX * v.X.D3D10 + doubleY * v.Y.D3D10 + doubleZ * v.Z.D3D10 + two * (v.X.D3 * v.X.D10 + v.Y.D3 * v.Y.D10 + v.Z.D3 * v.Z.D10);
            ret.D4D4 = doubleX * v.X.D4D4 + doubleY * v.Y.D4D4 + doubleZ * v.Z.D4D4 + two * (v.X.D4 * v.X.D4 + v.Y.D4 * v.Y.D4 + v.Z.D4 * v.Z.D4);
            ret.D4D5 = doubleX * v.X.D4D5 + doubleY * v.Y.D4D5 + doubleZ * v.Z.D4D5 + two * (v.X.D4 * v.X.D5 + v.Y.D4 * v.Y.D5 + v.Z.D4 * v.Z.D5);
            ret.D4D6 = doubleX * v.X.D4D6 + doubleY * v.Y.D4D6 + doubleZ * v.Z.D4D6 + two * (v.X.D4 * v.X.D6 + v.Y.D4 * v.Y.D6 + v.Z.D4 * v.Z.D6);
            ret.D4D7 = doubleX * v.X.D4D7 + doubleY * v.Y.D4D7 + doubleZ * v.Z.D4D7 + two * (v.X.D4 * v.X.D7 + v.Y.D4 * v.Y.D7 + v.Z.D4 * v.Z.D7);
            ret.D4D8 = doubleX * v.X.D4D8 + doubleY * v.Y.D4D8 + doubleZ * v.Z.D4D8 + two * (v.X.D4 * v.X.D8 + v.Y.D4 * v.Y.D8 + v.Z.D4 * v.Z.D8);
            ret.D4D9 = doubleX * v.X.D4D9 + doubleY * v.Y.D4D9 + doubleZ * v.Z.D4D9 + two * (v.X.D4 * v.X.D9 + v.Y.D4 * v.Y.D9 + v.Z.D4 * v.Z.D9);
            ret.D4D10 = doubleX * v.X.D4D10 + doubleY * v.Y.D4D10 + doubleZ * v.Z.D4D10 + two * (v.X.D4 * v.X.D10 + v.Y.D4 * v.Y.D10 + v.Z.D4 * v.Z.D10);
            ret.D5D5 = doubleX * v.X.D5D5 + doubleY * v.Y.D5D5 + doubleZ * v.Z.D5D5 + two * (v.X.D5 * v.X.D5 + v.Y.D5 * v.Y.D5 + v.Z.D5 * v.Z.D5);
            ret.D5D6 = doubleX * v.X.D5D6 + doubleY * v.Y.D5D6 + doubleZ * v.Z.D5D6 + two * (v.X.D5 * v.X.D6 + v.Y.D5 * v.Y.D6 + v.Z.D5 * v.Z.D6);
            ret.D5D7 = doubleX * v.X.D5D7 + doubleY * v.Y.D5D7 + doubleZ * v.Z.D5D7 + two * (v.X.D5 * v.X.D7 + v.Y.D5 * v.Y.D7 + v.Z.D5 * v.Z.D7);
            ret.D5D8 = doubleX * v.X.D5D8 + doubleY * v.Y.D5D8 + doubleZ * v.Z.D5D8 + two * (v.X.D5 * v.X.D8 + v.Y.D5 * v.Y.D8 + v.Z.D5 * v.Z.D8);
            ret.D5D9 = doubleX * v.X.D5D9 + doubleY * v.Y.D5D9 + doubleZ * v.Z.D5D9 + two * (v.X.D5 * v.X.D9 + v.Y.D5 * v.Y.D9 + v.Z.D5 * v.Z.D9);
            ret.D5D10 = doubleX * v.X.D5D10 + doubleY * v.Y.D5D10 + doubleZ * v.Z.D5D10 + two * (v.X.D5 * v.X.D10 + v.Y.D5 * v.Y.D10 + v.Z.D5 * v.Z.D10);
            ret.D6D6 = doubleX * v.X.D6D6 + doubleY * v.Y.D6D6 + doubleZ * v.Z.D6D6 + two * (v.X.D6 * v.X.D6 + v.Y.D6 * v.Y.D6 + v.Z.D6 * v.Z.D6);
            ret.D6D7 = doubleX * v.X.D6D7 + doubleY * v.Y.D6D7 + doubleZ * v.Z.D6D7 + two * (v.X.D6 * v.X.D7 + v.Y.D6 * v.Y.D7 + v.Z.D6 * v.Z.D7);
            ret.D6D8 = doubleX * v.X.D6D8 + doubleY * v.Y.D6D8 + doubleZ * v.Z.D6D8 + two * (v.X.D6 * v.X.D8 + v.Y.D6 * v.Y.D8 + v.Z.D6 * v.Z.D8);
            ret.D6D9 = doubleX * v.X.D6D9 + doubleY * v.Y.D6D9 + doubleZ * v.Z.D6D9 + two * (v.X.D6 * v.X.D9 + v.Y.D6 * v.Y.D9 + v.Z.D6 * v.Z.D9);
            ret.D6D10 = doubleX * v.X.D6D10 + doubleY * v.Y.D6D10 + doubleZ * v.Z.D6D10 + two * (v.X.D6 * v.X.D10 + v.Y.D6 * v.Y.D10 + v.Z.D6 * v.Z.D10);
            ret.D7D7 = doubleX * v.X.D7D7 + doubleY * v.Y.D7D7 + doubleZ * v.Z.D7D7 + two * (v.X.D7 * v.X.D7 + v.Y.D7 * v.Y.D7 + v.Z.D7 * v.Z.D7);
            ret.D7D8 = doubleX * v.X.D7D8 + doubleY * v.Y.D7D8 + doubleZ * v.Z.D7D8 + two * (v.X.D7 * v.X.D8 + v.Y.D7 * v.Y.D8 + v.Z.D7 * v.Z.D8);
            ret.D7D9 = doubleX * v.X.D7D9 + doubleY * v.Y.D7D9 + doubleZ * v.Z.D7D9 + two * (v.X.D7 * v.X.D9 + v.Y.D7 * v.Y.D9 + v.Z.D7 * v.Z.D9);
            ret.D7D10 = doubleX * v.X.D7D10 + doubleY * v.Y.D7D10 + doubleZ * v.Z.D7D10 + two * (v.X.D7 * v.X.D10 + v.Y.D7 * v.Y.D10 + v.Z.D7 * v.Z.D10);
            ret.D8D8 = doubleX * v.X.D8D8 + doubleY * v.Y.D8D8 + doubleZ * v.Z.D8D8 + two * (v.X.D8 * v.X.D8 + v.Y.D8 * v.Y.D8 + v.Z.D8 * v.Z.D8);
            ret.D8D9 = doubleX * v.X.D8D9 + doubleY * v.Y.D8D9 + doubleZ * v.Z.D8D9 + two * (v.X.D8 * v.X.D9 + v.Y.D8 * v.Y.D9 + v.Z.D8 * v.Z.D9);
            ret.D8D10 = doubleX * v.X.D8D10 + doubleY * v.Y.D8D10 + doubleZ * v.Z.D8D10 + two * (v.X.D8 * v.X.D10 + v.Y.D8 * v.Y.D10 + v.Z.D8 * v.Z.D10);
            ret.D9D9 = doubleX * v.X.D9D9 + doubleY * v.Y.D9D9 + doubleZ * v.Z.D9D9 + two * (v.X.D9 * v.X.D9 + v.Y.D9 * v.Y.D9 + v.Z.D9 * v.Z.D9);
            ret.D9D10 = doubleX * v.X.D9D10 + doubleY * v.Y.D9D10 + doubleZ * v.Z.D9D10 + two * (v.X.D9 * v.X.D10 + v.Y.D9 * v.Y.D10 + v.Z.D9 * v.Z.D10);
            // The final diagonal entry for index 10 closes the triangle. For a component whose
            // only nonzero slot is D10 = 3, the cross term adds 2·9 = 18 here.
            ret.D10D10 = doubleX * v.X.D10D10 + doubleY * v.Y.D10D10 + doubleZ * v.Z.D10D10 + two * (v.X.D10 * v.X.D10 + v.Y.D10 * v.Y.D10 + v.Z.D10 * v.Z.D10);
            // The result is a new scalar; the input vector is only read, never assigned, so its
            // slots are unchanged by this method.
            return ret;
        }
    }
}

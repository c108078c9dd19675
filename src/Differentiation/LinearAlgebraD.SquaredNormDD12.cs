/*
 * Squared length of a 3-vector whose components each carry a value, a gradient over twelve
 * variables and the second derivatives among them, returned as one scalar of the same kind. The
 * value is x² + y² + z². Each first derivative follows from the chain rule as 2x·x_i + 2y·y_i +
 * 2z·z_i. Each second derivative adds 2x_i·x_j + 2y_i·y_j + 2z_i·z_j to the same sum taken over
 * the components' own second derivatives. The doubled constants are computed once and shared by
 * all ninety derivative formulas, and only pairs with the first index not above the second are
 * written.
 */
namespace EQlib.Differentiation {
    public static partial class LinearAlgebraD {
        /// <summary>
        /// No square root is taken, so the result stays defined at the zero vector. For v = (0, 0,
        /// 0) the value and all twelve first derivatives come out 0, while the second derivatives
        /// still receive the product terms built from the component gradients. Very large
        /// components can overflow double arithmetic to infinity, and a NaN in a component constant
        /// reaches every first- and second-order field.
        /// </summary>
        public static DD12Scalar SquaredNorm(DD12Vector3 v) {
            // The value comes from the component constants alone; for v = (1, 2, 3) it is 1 + 4 +
            // 9 = 14. Every derivative field this method sets is assigned explicitly below,
            // whatever the constructor leaves in them.
            DD12Scalar retval = new DD12Scalar(v.X.Constant * v.X.Constant + v.Y.Constant * v.Y.Constant + v.Z.Constant * v.Z.Constant);
            // First derivative calculation
            double doubleX = v.X.Constant * 2;
            double doubleY = v.Y.Constant * 2;
            double doubleZ = v.Z.Constant * 2;
            // Chain rule for gradient index 0: sum over components of (2·component)·(that
            // component's derivative). Example: v = (1, 2, 3) with X.D0 = 1 and Y.D0 = Z.D0 = 0
            // gives D0 = 2·1·1 = 2. With Z.D0 = 1 instead, it would be 2·3·1 = 6.
            retval.D0 = doubleX * v.X.D0 + doubleY * v.Y.D0 + doubleZ * v.Z.D0;
            // The remaining indices through D11 follow the same pattern. The indices are
            // independent, so the order of these twelve lines does not matter, but each one is
            // needed because no other step fills that field.
            retval.D1 = doubleX * v.X.D1 + doubleY * v.Y.D1 + doubleZ * v.Z.D1;
            retval.D2 = doubleX * v.X.D2 + doubleY * v.Y.D2 + doubleZ * v.Z.D2;
            retval.D3 = doubleX * v.X.D3 + doubleY * v.Y.D3 + doubleZ * v.Z.D3;
            retval.D4 = doubleX * v.X.D4 + doubleY * v.Y.D4 + doubleZ * v.Z.D4;
            retval.D5 = doubleX * v.X.D5 + doubleY * v.Y.D5 + doubleZ * v.Z.D5;
            retval.D6 = doubleX * v.X.D6 + doubleY * v.Y.D6 + doubleZ * v.Z.D6;
            retval.D7 = doubleX * v.X.D7 + doubleY * v.Y.D7 + doubleZ * v.Z.D7;
            retval.D8 = doubleX * v.X.D8 + doubleY * v.Y.D8 + doubleZ * v.Z.D8;
            retval.D9 = doubleX * v.X.D9 + doubleY * v.Y.D9 + doubleZ * v.Z.D9;
            retval.D10 = doubleX * v.X.D10 + doubleY * v.Y.D10 + doubleZ * v.Z.D10;
            // Last first-order entry. The second-order block below reads only v and the doubled
            // constants, never these retval fields, so moving either block ahead of the other
            // would not change any result.
            retval.D11 = doubleX * v.X.D11 + doubleY * v.Y.D11 + doubleZ * v.Z.D11;
            // Second derivative calculation
            retval.D0D0 = doubleX * v.X.D0D0 + doubleY * v.Y.D0D0 + doubleZ * v.Z.D0D0 + 2 * (v.X.D0 * v.X.D0) + 2 * (v.Y.D0 * v.Y.D0) + 2 * (v.Z.D0 * v.Z.D0);
            // In the mixed entries, the product term pairs index 0 of each component with index 1
            // of that same component, never across components. With X.D0 = 1, Y.D1 = 1 and nothing
            // else set, D0D1 = 0, since X.D1 and Y.D0 are both 0.
            retval.D0D1 = doubleX * v.X.D0D1 + doubleY * v.Y.D0D1 + doubleZ * v.Z.D0D1 + 2 * (v.X.D0 * v.X.D1) + 2 * (v.Y.D0 * v.Y.D1) + 2 * (v.Z.D0 * v.Z.D1);
            retval.D0D2 = doubleX * v.X.D0D2 + doubleY * v.Y.D0D2 + doubleZ * v.Z.D0D2 + 2 * (v.X.D0 * v.X.D2) + 2 * (v.Y.D0 * v.Y.D2) + 2 * (v.Z.D0 * v.Z.D2);
            retval.D0D3 = doubleX * v.X.D0D3 + doubleY * v.Y.D0D3 + doubleZ * v.Z.D0D3 + 2 * (v.X.D0 * v.X.D3) + 2 * (v.Y.D0 * v.Y.D3) + 2 * (v.Z.D0 * v.Z.D3);
            retval.D0D4 = doubleX * v.X.D0D4 + doubleY * v.Y.D0D4 + doubleZ * v.Z.D0D4 + 2 * (v.X.D0 * v.X.D4) + 2 * (v.Y.D0 * v.Y.D4) + 2 * (v.Z.D0 * v.Z.D4);
            retval.D0D5 = doubleX * v.X.D0D5 + doubleY * v.Y.D0D5 + doubleZ * v.Z.D0D5 + 2 * (v.X.D0 * v.X.D5) + 2 * (v.Y.D0 * v.Y.D5) + 2 * (v.Z.D0 * v.Z.D5);
            retval.D0D6 = doubleX * v.X.D0D6 + doubleY * v.Y.D0D6 + doubleZ * v.Z.D0D6 + 2 * (v.X.D0 * v.X.D6) + 2 * (v.Y.D0 * v.Y.D6) + 2 * (v.Z.D0 * v.Z.D6);
            retval.D0D7 = doubleX * v.X.D0D7 + doubleY * v.Y.D0D7 + doubleZ * v.Z.D0D7 + 2 * (v.X.D0 * v.X.D7) + 2 * (v.Y.D0 * v.Y.D7) + 2 * (v.Z.D0 * v.Z.D7);
            retval.D0D8 = doubleX * v.X.D0D8 + doubleY * v.Y.D0D8 + doubleZ * v.Z.D0D8 + 2 * (v.X.D0 * v.X.D8) + 2 * (v.Y.D0 * v.Y.D8) + 2 * (v.Z.D0 * v.Z.D8);
            retval.D0D9 = doubleX * v.X.D0D9 + doubleY * v.Y.D0D9 + doubleZ * v.Z.D0D9 + 2 * (v.X.D0 * v.X.D9) + 2 * (v.Y.D0 * v.Y.D9) + 2 * (v.Z.D0 * v.Z.D9);
            retval.D0D10 = doubleX * v.X.D0D10 + doubleY * v.Y.D0D10 + doubleZ * v.Z.D0D10 + 2 * (v.X.D0 * v.X.D10) + 2 * (v.Y.D0 * v.Y.D10) + 2 * (v.Z.D0 * v.Z.D10);
            retval.D0D11 = doubleX * v.X.D0D11 + doubleY * v.Y.D0D11 + doubleZ * v.Z.D0D11 + 2 * (v.X.D0 * v.X.D11) + 2 * (v.Y.D0 * v.Y.D11) + 2 * (v.Z.D0 * v.Z.D11);
            // The row for index 1 starts at the diagonal D1D1. D1D0 is not assigned here, because
            // only the triangle with first index ≤ second index is written. That leaves eleven
            // entries in this row after twelve in row 0.
            retval.D1D1 = doubleX * v.X.D1D1 + doubleY * v.Y.D1D1 + doubleZ * v.Z.D1D1 + 2 * (v.X.D1 * v.X.D1) + 2 * (v.Y.D1 * v.Y.D1) + 2 * (v.Z.D1 * v.Z.D1);
            retval.D1D2 = doubleX * v.X.D1D2 + doubleY * v.Y.D1D2 + doubleZ * v.Z.D1D2 + 2 * (v.X.D1 * v.X.D2) + 2 * (v.Y.D1 * v.Y.D2) + 2 * (v.Z.D1 * v.Z.D2);
            retval.D1D3 = doubleX * v.X.D1D3 + doubleY * v.Y.D1D3 + doubleZ * v.Z.D1D3 + 2 * (v.X.D1 * v.X.D3) + 2 * (v.Y.D1 * v.Y.D3) + 2 * (v.Z.D1 * v.Z.D3);
            retval.D1D4 = doubleX * v.X.D1D4 + doubleY * v.Y.D1D4 + doubleZ * v.Z.D1D4 + 2 * (v.X.D1 * v.X.D4) + 2 * (v.Y.D1 * v.Y.D4) + 2 * (v.Z.D1 * v.Z.D4);
            retval.D1D5 = doubleX * v.X.D1D5 + doubleY * v.Y.D1D5 + doubleZ * v.Z.D1D5 + 2 * (v.X.D1 * v.X.D5) + 2 * (v.Y.D1 * v.Y.D5) + 2 * (v.Z.D1 * v.Z.D5);
            retval.D1D6 = doubleX * v.X.D1D6 + doubleY * v.Y.D1D6 + doubleZ * v.Z.D1D6 + 2 * (v.X.D1 * v.X.D6) + 2 * (v.Y.D1 * v.Y.D6) + 2 * (v.Z.D1 * v.Z.D6);
            retval.D1D7 = doubleX * v.X.D1D7 + doubleY * v.Y.D1D7 + doubleZ * v.Z.D1D7 + 2 * (v.X.D1 * v.X.D7) + 2 * (v.Y.D1 * v.Y.D7) + 2 * (v.Z.D1 * v.Z.D7);
            retval.D1D8 = doubleX * v.X.D1D8 + doubleY * v.Y.D1D8 + doubleZ * v.Z.D1D8 + 2 * (v.X.D1 * v.X.D8) + 2 * (v.Y.D1 * v.Y.D8) + 2 * (v.Z.D1 * v.Z.D8);
            retval.D1D9 = doubleX * v.X.D1D9 + doubleY * v.Y.D1D9 + doubleZ * v.Z.D1D9 + 2 * (v.X.D1 * v.X.D9) + 2 * (v.Y.D1 * v.Y.D9) + 2 * (v.Z.D1 * v.Z.D9);
            retval.D1D10 = doubleX * v.X.D1D10 + doubleY * v.Y.D1D10 + doubleZ * v.Z.D1D10 + 2 * (v.X.D1 * v.X.D10) + 2 * (v.Y.D1 * v.Y.D10) + 2 * (v.Z.D1 * v.Z.D10);
            retval.D1D11 = doubleX * v.X.D1D11 + doubleY * v.Y.D1D11 + doubleZ * v.Z.D1D11 + 2 * (v.X.D1 * v.X.D11) + 2 * (v.Y.D1 * v.Y.D11) + 2 * (v.Z.D1 * v.Z.D11);
            // Row 2 holds ten entries. Each row k holds 12 − k entries, which totals 12·13/2 = 78
            // second-order assignments for the method.
            retval.D2D2 = doubleX * v.X.D2D2 + doubleY * v.Y.D2D2 + doubleZ * v.Z.D2D2 + 2 * (v.X.D2 * v.X.D2) + 2 * (v.Y.D2 * v.Y.D2) + 2 * (v.Z.D2 * v.Z.D2);
            retval.D2D3 = doubleX * v.X.D2D3 + doubleY * v.Y.D2D3 + doubleZ * v.Z.D2D3 + 2 * (v.X.D2 * v.X.D3) + 2 * (v.Y.D2 * v.Y.D3) + 2 * (v.Z.D2 * v.Z.D3);
            retval.D2D4 = doubleX * v.X.D2D4 + doubleY * v.Y.D2D4 + doubleZ * v.Z.D2D4 + 2 * (v.X.D2 * v.X.D4) + 2 * (v.Y.D2 * v.Y.D4) + 2 * (v.Z.D2 * v.Z.D4);
            retval.D2D5 = doubleX * v.X.D2D5 + doubleY * v.Y.D2D5 + doubleZ * v.Z.D2D5 + 2 * (v.X.D2 * v.X.D5) + 2 * (v.Y.D2 * v.Y.D5) + 2 * (v.Z.D2 * v.Z.D5);
            retval.D2D6 = doubleX * v.X.D2D6 + doubleY * v.Y.D2D6 + doubleZ * v.Z.D2D6 + 2 * (v.X.D2 * v.X.D6) + 2 * (v.Y.D2 * v.Y.D6) + 2 * (v.Z.D2 * v.Z.D6);
            retval.D2D7 = doubleX * v.X.D2D7 + doubleY * v.Y.D2D7 + doubleZ * v.Z.D2D7 + 2 * (v.X.D2 * v.X.D7) + 2 * (v.Y.D2 * v.Y.D7) + 2 * (v.Z.D2 * v.Z.D7);
            retval.D2D8 = doubleX * v.X.D2D8 + doubleY * v.Y.D2D8 + doubleZ * v.Z.D2D8 + 2 * (v.X.D2 * v.X.D8) + 2 * (v.Y.D2 * v.Y.D8) + 2 * (v.Z.D2 * v.Z.D8);
            retval.D2D9 = doubleX * v.X.D2D9 + doubleY * v.Y.D2D9 + doubleZ * v.Z.D2D9 + 2 * (v.X.D2 * v.X.D9) + 2 * (v.Y.D2 * v.Y.D9) + 2 * (v.Z.D2 * v.Z.D9);
            retval.D2D10 = doubleX * v.X.D2D10 + doubleY * v.Y.D2D10 + doubleZ * v.Z.D2D10 + 2 * (v.X.D2 * v.X.D10) + 2 * (v.Y.D2 * v.Y.D10) + 2 * (v.Z.D2 * v.Z.D10);
            retval.D2D11 = doubleX * v.X.D2D11 + doubleY * v.Y.D2D11 + doubleZ * v.Z.D2D11 + 2 * (v.X.D2 * v.X.D11) + 2 * (v.Y.D2 * v.Y.D11) + 2 * (v.Z.D2 * v.Z.D11);
            retval.D3D3 = doubleX * v.X.D3D3 + doubleY * v.Y.D3D3 + doubleZ * v.Z.D3D3 + 2 * (v.X.D3 * v.X.D3) + 2 * (v.Y.D3 * v.Y.D3) + 2 * (v.Z.D3 * v.Z.D3);
            retval.D3D4 = doubleX * v.X.D3D4 + doubleY * v.Y.D3D4 + doubleZ * v.Z.D3D4 + 2 * (v.X.D3 * v.X.D4) + 2 * (v.Y.D3 * v.Y.D4) + 2 * (v.Z.D3 * v.Z.D4);
            retval.D3D5 = doubleX * v.X.D3D5 + doubleY * v.Y.D3D5 + doubleZ * v.Z.D3D5 + 2 * (v.X.D3 * v.X.D5) + 2 * (v.Y.D3 * v.Y.D5) + 2 * (v.Z.D3 * v.Z.D5);
            retval.D3D6 = doubleX * v.X.D3D6 + doubleY * v.Y.D3D6 + doubleZ * v.Z.D3D6 + 2 * (v.X.D3 * v.X.D6) + 2 * (v.Y.D3 * v.Y.D6) + 2 * (v.Z.D3 * v.Z.D6);
            retval.D3D7 = doubleX * v.X.D3D7 + doubleY * v.Y.D3D7 + doubleZ * v.Z.D3D7 + 2 * (v.X.D3 * v.X.D7) + 2 * (v.Y.D3 * v.Y.D7) + 2 * (v.Z.D3 * v.Z.D7);
            retval.D3D8 = doubleX * v.X.D3D8 + doubleY * v.Y.D3D8 + doubleZ * v.Z.D3D8 + 2 * (v.X.D3 * v.X.D8) + 2 * (v.Y.D3 * v.Y.D8) + 2 * (v.Z.D3 * v.Z.D8);
            retval.D3D9 = doubleX * v.X.D3D9 + doubleY * v.Y.D3D9 + doubleZ * v.Z.D3D9 + 2 * (v.X.D3 * v.X.D9) + 2 * (v.Y.D3 * v.Y.D9) + 2 * (v.Z.D3 * v.Z.D9);
            retval.D3D10 = doubleX * v.X.D3D10 + doubleY * v.Y.D3D10 + doubleZ * v.Z.D3D10 + 2 * (v.X.D3 * v.X.D10) + 2 * (v.Y.D3 * v.Y.D10) + 2 * (v.Z.D3 * v.Z.D10);
            retval.D3D11 = doubleX * v.X.D3D11 + doubleY * v.Y.D3D11 + doubleZ * v.Z.D3D11 + 2 * (v.X.D3 * v.X.D11) + 2 * (v.Y.D3 * v.Y.D11) + 2 * (v.Z.D3 * v.Z.D11);
            // Diagonal entries such as this one carry 2·(X.D4² + Y.D4² + Z.D4²), which is never
            // negative. So when the components' own second derivatives are all 0, the diagonal
            // entry is at least 0.
            retval.D4D4 = doubleX * v.X.D4D4 + doubleY * v.Y.D4D4 + doubleZ * v.Z.D4D4 + 2 * (v.X.D4 * v.X.D4) + 2 * (v.Y.D4 * v.Y.D4) + 2 * (v.Z.D4 * v.Z.D4);
            retval.D4D5 = doubleX * v.X.D4D5 + doubleY * v.Y.D4D5 + doubleZ * v.Z.D4D5 + 2 * (v.X.D4 * v.X.D5) + 2 * (v.Y.D4 * v.Y.D5) + 2 * (v.Z.D4 * v.Z.D5);
            retval.D4D6 = doubleX * v.X.D4D6 + doubleY * v.Y.D4D6 + doubleZ * v.Z.D4D6 + 2 * (v.X.D4 * v.X.D6) + 2 * (v.Y.D4 * v.Y.D6) + 2 * (v.Z.D4 * v.Z.D6);
            retval.D4D7 = doubleX * v.X.D4D7 + doubleY * v.Y.D4D7 + doubleZ * v.Z.D4D7 + 2 * (v.X.D4 * v.X.D7) + 2 * (v.Y.D4 * v.Y.D7) + 2 * (v.Z.D4 * v.Z.D7);
            retval.D4D8 = doubleX * v.X.D4D8 + doubleY * v.Y.D4D8 + doubleZ * v.Z.D4D8 + 2 * (v.X.D4 * v.X.D8) + 2 * (v.Y.D4 * v.Y.D8) + 2 * (v.Z.D4 * v.Z.D8);
            retval.D4D9 = doubleX * v.X.D4D9 + doubleY * v.Y.D4D9 + doubleZ * v.Z.D4D9 + 2 * (v.X.D4 * v.X.D9) + 2 * (v.Y.D4 * v.Y.D9) + 2 * (v.Z.D4 * v.Z.D9);
            retval.D4D10 = doubleX * v.X.D4D10 + doubleY * v.Y.D4D10 + doubleZ * v.Z.D4D10 + 2 * (v.X.D4 * v.X.D10) + 2 * (v.Y.D4 * v.Y.D10) + 2 * (v.Z.D4 * v.Z.D10);
            retval.D4D11 = doubleX * v.X.D4D11 + doubleY * v.Y.D4D11 + doubleZ * v.Z.D4D11 + 2 * (v.X.D4 * v.X.D11) + 2 * (v.Y.D4 * v.Y.D11) + 2 * (v.Z.D4 * v.Z.D11);
            retval.D5D5 = doubleX * v.X.D5D5 + doubleY * v.Y.D5D5 + doubleZ * v.Z.D5D5 + 2 * (v.X.D5 * v.X.D5) + 2 * (v.Y.D5 * v.Y.D5) + 2 * (v.Z.D5 * v.Z.D5);
            retval.D5D6 = doubleX * v.X.D5D6 + doubleY * v.Y.D5D6 + doubleZ * v.Z.D5D6 + 2 * (v.X.D5 * v.X.D6) + 2 * (v.Y.D5 * v.Y.D6) + 2 * (v.Z.D5 * v.Z.D6);
            retval.D5D7 = doubleX * v.X.D5D7 + doubleY * v.Y.D5D7 + doubleZ * v.Z.D5D7 + 2 * (v.X.D5 * v.X.D7) + 2 * (v.Y.D5 * v.Y.D7) + 2 * (v.Z.D5 * v.Z.D7);
            retval.D5D8 = doubleX * v.X.D5D8 + doubleY * v.Y.D5D8 + doubleZ * v.Z.D5D8 + 2 * (v.X.D5 * v.X.D8) + 2 * (v.Y.D5 * v.Y.D8) + 2 * (v.Z.D5 * v.Z.D8);
            retval.D5D9 = doubleX * v.X.D5D9 + doubleY * v.Y.D5D9 + doubleZ * v.Z.D5D9 + 2 * (v.X.D5 * v.X.D9) + 2 * (v.Y.D5 * v.Y.D9) + 2 * (v.Z.D5 * v.Z.D9);
            retval.D5D10 = doubleX * v.X.D5D10 + doubleY * v.Y.D5D10 + doubleZ * v.Z.D5D10 + 2 * (v.X.D5 * v.X.D10) + 2 * (v.Y.D5 * v.Y.D10) + 2 * (v.Z.D5 * v.Z.D10);
            retval.D5D11 = doubleX * v.X.D5D11 + doubleY * v.Y.D5D11 + doubleZ * v.Z.D5D11 + 2 * (v.X.D5 * v.X.D11) + 2 * (v.Y.D5 * v.Y.D11) + 2 * (v.Z.D5 * v.Z.D11);
            // Component constants enter each line only through doubleX, doubleY and doubleZ, and
            // the product terms use derivatives alone. So a vector whose derivative fields are all
            // 0 leaves every second-order entry at 0, whatever its constants.
            retval.D6D6 = doubleX * v.X.D6D6 + doubleY * v.Y.D6D6 + doubleZ * v.Z.D6D6 + 2 * (v.X.D6 * v.X.D6) + 2 * (v.Y.D6 * v.Y.D6) + 2 * (v.Z.D6 * v.Z.D6);
            retval.D6D7 = doubleX * v.X.D6D7 + doubleY * v.Y.D6D7 + doubleZ * v.Z.D6D7 + 2 * (v.X.D6 * v.X.D7) + 2 * (v.Y.D6 * v.Y.D7) + 2 * (v.Z.D6 * v.Z.D7);
            retval.D6D8 = doubleX * v.X.D6D8 + doubleY * v.Y.D6D8 + doubleZ * v.Z.D6D8 + 2 * (v.X.D6 * v.X.D8) + 2 * (v.Y.D6 * v.Y.D8) + 2 * (v.Z.D6 * v.Z.D8);
            retval.D6D9 = doubleX * v.X.D6D9 + doubleY * v.Y.D6D9 + doubleZ * v.Z.D6D9 + 2 * (v.X.D6 * v.X.D9) + 2 * (v.Y.D6 * v.Y.D9) + 2 * (v.Z.D6 * v.Z.D9);
            retval.D6D10 = doubleX * v.X.D6D10 + doubleY * v.Y.D6D10 + doubleZ * v.Z.D6D10 + 2 * (v.X.D6 * v.X.D10) + 2 * (v.Y.D6 * v.Y.D10) + 2 * (v.Z.D6 * v.Z.D10);
            retval.D6D11 = doubleX * v.X.D6D11 + doubleY * v.Y.D6D11 + doubleZ * v.Z.D6D11 + 2 * (v.X.D6 * v.X.D11) + 2 * (v.Y.D6 * v.Y.D11) + 2 * (v.Z.D6 * v.Z.D11);
            retval.D7D7 = doubleX * v.X.D7D7 + doubleY * v.Y.D7D7 + doubleZ * v.Z.D7D7 + 2 * (v.X.D7 * v.X.D7) + 2 * (v.Y.D7 * v.Y.D7) + 2 * (v.Z.D7 * v.Z.D7);
            retval.D7D8 = doubleX * v.X.D7D8 + doubleY * v.Y.D7D8 + doubleZ * v.Z.D7D8 + 2 * (v.X.D7 * v.X.D8) + 2 * (v.Y.D7 * v.Y.D8) + 2 * (v.Z.D7 * v.Z.D8);
            retval.D7D9 = doubleX * v.X.D7D9 + doubleY * v.Y.D7D9 + doubleZ * v.Z.D7D9 + 2 * (v.X.D7 * v.X.D9) + 2 * (v.Y.D7 * v.Y.D9) + 2 * (v.Z.D7 * v.Z.D9);
            retval.D7D10 = doubleX * v.X.D7D10 + doubleY * v.Y.D7D10 + doubleZ * v.Z.D7D10 + 2 * (v.X.D7 * v.X.D10) + 2 * (v.Y.D7 * v.Y.D10) + 2 * (v.Z.D7 * v.Z.D10);
            retval.D7D11 = doubleX * v.X.D7D11 + doubleY * v.Y.D7D11 + doubleZ * v.Z.D7D11 + 2 * (v.X.D7 * v.X.D11) + 2 * (v.Y.D7 * v.Y.D11) + 2 * (v.Z.D7 * v.Z.D11);
            retval.D8D8 = doubleX * v.X.D8D8 + doubleY * v.Y.D8D8 + doubleZ * v.Z.D8D8 + 2 * (v.X.D8 * v.X.D8) + 2 * (v.Y.D8 * v.Y.D8) + 2 * (v.Z.D8 * v.Z.D8);
            retval.D8D9 = doubleX * v.X.D8D9 + doubleY * v.Y.D8D9 + doubleZ * v.Z.D8D9 + 2 * (v.X.D8 * v.X.D9) + 2 * (v.Y.D8 * v.Y.D9) + 2 * (v.Z.D8 * v.Z.D9);
            retval.D8D10 = doubleX * v.X.D8D10 + doubleY * v.Y.D8D10 + doubleZ * v.Z.D8D10 + 2 * (v.X.D8 * v.X.D10) + 2 * (v.Y.D8 * v.Y.D10) + 2 * (v.Z.D8 * v.Z.D10);
            retval.D8D11 = doubleX * v.X.D8D11 + doubleY * v.Y.D8D11 + doubleZ * v.Z.D8D11 + 2 * (v.X.D8 * v.X.D11) + 2 * (v.Y.D8 * v.Y.D11) + 2 * (v.Z.D8 * v.Z.D11);
            retval.D9D9 = doubleX * v.X.D9D9 + doubleY * v.Y.D9D9 + doubleZ * v.Z.D9D9 + 2 * (v.X.D9 * v.X.D9) + 2 * (v.Y.D9 * v.Y.D9) + 2 * (v.Z.D9 * v.Z.D9);
            retval.D9D10 = doubleX * v.X.D9D10 + doubleY * v.Y.D9D10 + doubleZ * v.Z.D9D10 + 2 * (v.X.D9 * v.X.D10) + 2 * (v.Y.D9 * v.Y.D10) + 2 * (v.Z.D9 * v.Z.D10);
            retval.D9D11 = doubleX * v.X.D9D11 + doubleY * v.Y.D9D11 + doubleZ * v.Z.D9D11 + 2 * (v.X.D9 * v.X.D11) + 2 * (v.Y.D9 * v.Y.D11) + 2 * (v.Z.D9 * v.Z.D11);
            retval.D10D10 = doubleX * v.X.D10D10 + doubleY * v.Y.D10D10 + doubleZ * v.Z.D10D10 + 2 * (v.X.D10 * v.X.D10) + 2 * (v.Y.D10 * v.Y.D10) + 2 * (v.Z.D10 * v.Z.D10);
            retval.D10D11 = doubleX * v.X.D10D11 + doubleY * v.Y.D10D11 + doubleZ * v.Z.D10D11 + 2 * (v.X.D10 * v.X.D11) + 2 * (v.Y.D10 * v.Y.D11) + 2 * (v.Z.D10 * v.Z.D11);
            // This last diagonal entry closes the triangle; row 11 holds this single field.
            retval.D11D11 = doubleX * v.X.D11D11 + doubleY * v.Y.D11D11 + doubleZ * v.Z.D11D11 + 2 * (v.X.D11 * v.X.D11) + 2 * (v.Y.D11 * v.Y.D11) + 2 * (v.Z.D11 * v.Z.D11);
            // The method returns the scalar it constructed and never writes to the input vector v.
            return retval;
        }
    }
}

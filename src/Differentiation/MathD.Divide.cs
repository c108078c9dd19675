/*
 * Computes quotients of second-order derivative scalars, which carry a value (Constant), first
 * derivatives D0, D1, … and second-derivative entries DiDj stored only for i ≤ j. Each overload
 * applies the quotient chain rule to its operands and returns a new scalar; the operands are only
 * read. The DD8Scalar and DD9Scalar types have three shapes: plain double over scalar, scalar over
 * plain double, and scalar over scalar. The DD10Scalar overloads each take one plain double
 * operand. The methods share no state and can be called in any order; a zero denominator follows
 * IEEE double rules and gives infinities or NaN instead of throwing.
 */
namespace EQlib.Differentiation
{
    public static partial class MathD
    {
        /// <summary>
        /// Treats the result as f(b) = a / b with a fixed, so the first derivatives are f'(b)·b_i
        /// and the second derivatives are f'(b)·b_ij + f''(b)·b_i·b_j. Only the derivatives of b
        /// feed the result, because a carries none.
        /// </summary>
        public static DD8Scalar Divide(double a, DD8Scalar b)
        {
            // The value part is the ordinary quotient; every derivative field below is then
            // assigned explicitly.
            var r = new DD8Scalar(a/b.Constant);
            // fp is f'(b) = -a/b². For a = 6 and b.Constant = 2 this gives fp = -6/4 = -1.5.
            double fp = -a / (b.Constant * b.Constant);
            // fpp is f''(b) = 2a/b³. For a = 6 and b.Constant = 2 this gives 12/8 = 1.5. When
            // b.Constant is 0 and a is nonzero, fp and fpp are infinite; when a is also 0 they are
            // NaN.
            double fpp = 2 * a / (b.Constant * b.Constant * b.Constant);

            // The first-order chain rule scales each input gradient entry by fp. With fp = -1.5
            // and b.D0 = 1, r.D0 becomes -1.5, matching d/dx(6/x) at x = 2.
            r.D0 = fp * b.D0;
            r.D1 = fp * b.D1;
            r.D2 = fp * b.D2;
            r.D3 = fp * b.D3;
            r.D4 = fp * b.D4;
            r.D5 = fp * b.D5;
            r.D6 = fp * b.D6;
            r.D7 = fp * b.D7;

            // These hold f''·b_i for each i, so every Hessian entry in row i needs only one more
            // multiply by b_j. Each product is reused across the whole row.
            double b_d0_fpp = fpp * b.D0;
            double b_d1_fpp = fpp * b.D1;
            double b_d2_fpp = fpp * b.D2;
            double b_d3_fpp = fpp * b.D3;
            double b_d4_fpp = fpp * b.D4;
            double b_d5_fpp = fpp * b.D5;
            double b_d6_fpp = fpp * b.D6;
            double b_d7_fpp = fpp * b.D7;

            // Each entry is fp·b_ij + fpp·b_i·b_j. With b.D0 = 1 and b.D0D0 = 0 in the example,
            // r.D0D0 = 1.5·1 = 1.5, which is the second derivative of 6/x at x = 2.
            r.D0D0 = fp * b.D0D0 + b_d0_fpp * b.D0;
            r.D0D1 = fp * b.D0D1 + b_d0_fpp * b.D1;
            r.D0D2 = fp * b.D0D2 + b_d0_fpp * b.D2;
            r.D0D3 = fp * b.D0D3 + b_d0_fpp * b.D3;
            r.D0D4 = fp * b.D0D4 + b_d0_fpp * b.D4;
            r.D0D5 = fp * b.D0D5 + b_d0_fpp * b.D5;
            r.D0D6 = fp * b.D0D6 + b_d0_fpp * b.D6;
            r.D0D7 = fp * b.D0D7 + b_d0_fpp * b.D7;

            r.D1D1 = fp * b.D1D1 + b_d1_fpp * b.D1;
            r.D1D2 = fp * b.D1D2 + b_d1_fpp * b.D2;
            r.D1D3 = fp * b.D1D3 + b_d1_fpp * b.D3;
            r.D1D4 = fp * b.D1D4 + b_d1_fpp * b.D4;
            r.D1D5 = fp * b.D1D5 + b_d1_fpp * b.D5;
            r.D1D6 = fp * b.D1D6 + b_d1_fpp * b.D6;
            r.D1D7 = fp * b.D1D7 + b_d1_fpp * b.D7;

            r.D2D2 = fp * b.D2D2 + b_d2_fpp * b.D2;
            r.D2D3 = fp * b.D2D3 + b_d2_fpp * b.D3;
            r.D2D4 = fp * b.D2D4 + b_d2_fpp * b.D4;
            r.D2D5 = fp * b.D2D5 + b_d2_fpp * b.D5;
            r.D2D6 = fp * b.D2D6 + b_d2_fpp * b.D6;
            r.D2D7 = fp * b.D2D7 + b_d2_fpp * b.D7;

            r.D3D3 = fp * b.D3D3 + b_d3_fpp * b.D3;
            r.D3D4 = fp * b.D3D4 + b_d3_fpp * b.D4;
            r.D3D5 = fp * b.D3D5 + b_d3_fpp * b.D5;
            r.D3D6 = fp * b.D3D6 + b_d3_fpp * b.D6;
            r.D3D7 = fp * b.D3D7 + b_d3_fpp * b.D7;

            r.D4D4 = fp * b.D4D4 + b_d4_fpp * b.D4;
            r.D4D5 = fp * b.D4D5 + b_d4_fpp * b.D5;
            r.D4D6 = fp * b.D4D6 + b_d4_fpp * b.D6;
            r.D4D7 = fp * b.D4D7 + b_d4_fpp * b.D7;

            r.D5D5 = fp * b.D5D5 + b_d5_fpp * b.D5;
            r.D5D6 = fp * b.D5D6 + b_d5_fpp * b.D6;
            r.D5D7 = fp * b.D5D7 + b_d5_fpp * b.D7;

            r.D6D6 = fp * b.D6D6 + b_d6_fpp * b.D6;
            r.D6D7 = fp * b.D6D7 + b_d6_fpp * b.D7;

            // The last diagonal entry closes the upper triangle: all 8 + 28 = 36 pairs with i ≤ j
            // have been assigned. No lower-triangle field is written.
            r.D7D7 = fp * b.D7D7 + b_d7_fpp * b.D7;
            return r;
        }
        /// <summary>
        /// Dividing by a plain double is a linear scaling, so every derivative is just multiplied
        /// by 1/b and no second-order cross terms arise.
        /// </summary>
        public static DD8Scalar Divide(DD8Scalar a, double b)
        {
            // One reciprocal is reused for all 44 derivative fields, replacing a division per
            // field. When b is 0, inv is infinite, and the derivatives become infinite, or NaN
            // where an input derivative is 0.
            double inv = 1.0 / b;

            // The value uses a direct division, while the derivatives use the reciprocal. For b =
            // 4 and a.D0 = 2 the code gives inv = 0.25 and D0 = 0.5. The object initializer lists
            // every first- and second-order field, so none is left at its default.
            return new DD8Scalar(a.Constant / b)
            {
                D0 = inv * a.D0,
                D1 = inv * a.D1,
                D2 = inv * a.D2,
                D3 = inv * a.D3,
                D4 = inv * a.D4,
                D5 = inv * a.D5,
                D6 = inv * a.D6,
                D7 = inv * a.D7,

                D0D0 = inv * a.D0D0,
                D0D1 = inv * a.D0D1,
                D0D2 = inv * a.D0D2,
                D0D3 = inv * a.D0D3,
                D0D4 = inv * a.D0D4,
                D0D5 = inv * a.D0D5,
                D0D6 = inv * a.D0D6,
                D0D7 = inv * a.D0D7,

                D1D1 = inv * a.D1D1,
                D1D2 = inv * a.D1D2,
                D1D3 = inv * a.D1D3,
                D1D4 = inv * a.D1D4,
                D1D5 = inv * a.D1D5,
                D1D6 = inv * a.D1D6,
                D1D7 = inv * a.D1D7,

                D2D2 = inv * a.D2D2,
                D2D3 = inv * a.D2D3,
                D2D4 = inv * a.D2D4,
                D2D5 = inv * a.D2D5,
                D2D6 = inv * a.D2D6,
                D2D7 = inv * a.D2D7,

                D3D3 = inv * a.D3D3,
                D3D4 = inv * a.D3D4,
                D3D5 = inv * a.D3D5,
                D3D6 = inv * a.D3D6,
                D3D7 = inv * a.D3D7,

                D4D4 = inv * a.D4D4,
                D4D5 = inv * a.D4D5,
                D4D6 = inv * a.D4D6,
                D4D7 = inv * a.D4D7,

                D5D5 = inv * a.D5D5,
                D5D6 = inv * a.D5D6,
                D5D7 = inv * a.D5D7,

                D6D6 = inv * a.D6D6,
                D6D7 = inv * a.D6D7,

                D7D7 = inv * a.D7D7
            };
        }
        /// <summary>
        /// Treats the result as f(a, b) = a / b. The partials are f_a = 1/b, f_b = -a/b², f_aa = 0,
        /// f_ab = -1/b² and f_bb = 2a/b³. Each second-order entry is f_a·a_ij + f_b·b_ij +
        /// f_ab·(a_i·b_j + b_i·a_j) + f_bb·b_i·b_j. There is no a_i·a_j term, because the quotient
        /// is linear in a.
        /// </summary>
        public static DD8Scalar Divide(DD8Scalar a, DD8Scalar b)
        {
            // A single division yields 1/b, and every partial below is built from it by
            // multiplication.
            double bInv = 1.0 / b.Constant;
            double bInv2 = bInv * bInv;
            // fp is f_b = -a/b². For a.Constant = 6 and b.Constant = 2: bInv = 0.5, bInv2 = 0.25,
            // fp = -1.5.
            double fp = -a.Constant * bInv2;
            // fab is the mixed partial f_ab = -1/b². It is -0.25 in the running example.
            double fab = -1.0 * bInv2;
            // fbb is f_bb = 2a/b³, obtained as -2·fp·bInv = -2·(-1.5)·0.5 = 1.5. This depends on
            // fp having been computed first.
            double fbb = -2.0 * fp * bInv;

            // Each gradient entry is f_a·a_i + f_b·b_i. Take a = x + 5 and b = x + 1 at x = 1, so
            // a.D0 = b.D0 = 1. Then D0 = 0.5·1 − 6·0.25·1 = -1, matching the derivative of
            // (x+5)/(x+1).
            var r = new DD8Scalar(a.Constant * bInv)
            {
                D0 = bInv * a.D0 - a.Constant * bInv2 * b.D0,
                D1 = bInv * a.D1 - a.Constant * bInv2 * b.D1,
                D2 = bInv * a.D2 - a.Constant * bInv2 * b.D2,
                D3 = bInv * a.D3 - a.Constant * bInv2 * b.D3,
                D4 = bInv * a.D4 - a.Constant * bInv2 * b.D4,
                D5 = bInv * a.D5 - a.Constant * bInv2 * b.D5,
                D6 = bInv * a.D6 - a.Constant * bInv2 * b.D6,
                D7 = bInv * a.D7 - a.Constant * bInv2 * b.D7
            };

            // precompute the second order factors
            double a_d0_fac = fab * b.D0;
            // For each i, a_di_fac = f_ab·b_i multiplies a_j, and b_di_fac = f_ab·a_i + f_bb·b_i
            // multiplies b_j. Together they produce both mixed terms and the pure-b term of entry
            // (i, j) with two multiplies. In the example, a_d0_fac = -0.25 and b_d0_fac = -0.25 +
            // 1.5 = 1.25.
            double b_d0_fac = fab * a.D0 + fbb * b.D0;
            double a_d1_fac = fab * b.D1;
            double b_d1_fac = fab * a.D1 + fbb * b.D1;
            double a_d2_fac = fab * b.D2;
            double b_d2_fac = fab * a.D2 + fbb * b.D2;
            double a_d3_fac = fab * b.D3;
            double b_d3_fac = fab * a.D3 + fbb * b.D3;
            double a_d4_fac = fab * b.D4;
            double b_d4_fac = fab * a.D4 + fbb * b.D4;
            double a_d5_fac = fab * b.D5;
            double b_d5_fac = fab * a.D5 + fbb * b.D5;
            double a_d6_fac = fab * b.D6;
            double b_d6_fac = fab * a.D6 + fbb * b.D6;
            double a_d7_fac = fab * b.D7;
            // The last pair of factors covers index 7. After this, each assignment below uses only
            // the factors of its row index i. With zero input second derivatives, r.D0D0 = -0.25·1
            // + 1.25·1 = 1, which equals 8/(x+1)³ at x = 1.
            double b_d7_fac = fab * a.D7 + fbb * b.D7;

            // r.D0D0
            r.D0D0 = bInv * a.D0D0 + fp * b.D0D0 + a_d0_fac * a.D0 + b_d0_fac * b.D0;

            // r.D0D1
            r.D0D1 = bInv * a.D0D1 + fp * b.D0D1 + a_d0_fac * a.D1 + b_d0_fac * b.D1;

            // r.D0D2
            r.D0D2 = bInv * a.D0D2 + fp * b.D0D2 + a_d0_fac * a.D2 + b_d0_fac * b.D2;

            // r.D0D3
            r.D0D3 = bInv * a.D0D3 + fp * b.D0D3 + a_d0_fac * a.D3 + b_d0_fac * b.D3;

            // r.D0D4
            r.D0D4 = bInv * a.D0D4 + fp * b.D0D4 + a_d0_fac * a.D4 + b_d0_fac * b.D4;

            // r.D0D5
            r.D0D5 = bInv * a.D0D5 + fp * b.D0D5 + a_d0_fac * a.D5 + b_d0_fac * b.D5;

            // r.D0D6
            r.D0D6 = bInv * a.D0D6 + fp * b.D0D6 + a_d0_fac * a.D6 + b_d0_fac * b.D6;

            // r.D0D7
            r.D0D7 = bInv * a.D0D7 + fp * b.D0D7 + a_d0_fac * a.D7 + b_d0_fac * b.D7;

            // r.D1D1
            r.D1D1 = bInv * a.D1D1 + fp * b.D1D1 + a_d1_fac * a.D1 + b_d1_fac * b.D1;

            // r.D1D2
            r.D1D2 = bInv * a.D1D2 + fp * b.D1D2 + a_d1_fac * a.D2 + b_d1_fac * b.D2;

            // r.D1D3
            r.D1D3 = bInv * a.D1D3 + fp * b.D1D3 + a_d1_fac * a.D3 + b_d1_fac * b.D3;

            // r.D1D4
            r.D1D4 = bInv * a.D1D4 + fp * b.D1D4 + a_d1_fac * a.D4 + b_d1_fac * b.D4;

            // r.D1D5
            r.D1D5 = bInv * a.D1D5 + fp * b.D1D5 + a_d1_fac * a.D5 + b_d1_fac * b.D5;

            // r.D1D6
            r.D1D6 = bInv * a.D1D6 + fp * b.D1D6 + a_d1_fac * a.D6 + b_d1_fac * b.D6;

            // r.D1D7
            r.D1D7 = bInv * a.D1D7 + fp * b.D1D7 + a_d1_fac * a.D7 + b_d1_fac * b.D7;

            // r.D2D2
            r.D2D2 = bInv * a.D2D2 + fp * b.D2D2 + a_d2_fac * a.D2 + b_d2_fac * b.D2;

            // r.D2D3
            r.D2D3 = bInv * a.D2D3 + fp * b.D2D3 + a_d2_fac * a.D3 + b_d2_fac * b.D3;

            // r.D2D4
            r.D2D4 = bInv * a.D2D4 + fp * b.D2D4 + a_d2_fac * a.D4 + b_d2_fac * b.D4;

            // r.D2D5
            r.D2D5 = bInv * a.D2D5 + fp * b.D2D5 + a_d2_fac * a.D5 + b_d2_fac * b.D5;

            // r.D2D6
            r.D2D6 = bInv * a.D2D6 + fp * b.D2D6 + a_d2_fac * a.D6 + b_d2_fac * b.D6;

            // r.D2D7
            r.D2D7 = bInv * a.D2D7 + fp * b.D2D7 + a_d2_fac * a.D7 + b_d2_fac * b.D7;

            // r.D3D3
            r.D3D3 = bInv * a.D3D3 + fp * b.D3D3 + a_d3_fac * a.D3 + b_d3_fac * b.D3;

            // r.D3D4
            r.D3D4 = bInv * a.D3D4 + fp * b.D3D4 + a_d3_fac * a.D4 + b_d3_fac * b.D4;

            // r.D3D5
            r.D3D5 = bInv * a.D3D5 + fp * b.D3D5 + a_d3_fac * a.D5 + b_d3_fac * b.D5;

            // r.D3D6
            r.D3D6 = bInv * a.D3D6 + fp * b.D3D6 + a_d3_fac * a.D6 + b_d3_fac * b.D6;

            // r.D3D7
            r.D3D7 = bInv * a.D3D7 + fp * b.D3D7 + a_d3_fac * a.D7 + b_d3_fac * b.D7;

            // r.D4D4
            r.D4D4 = bInv * a.D4D4 + fp * b.D4D4 + a_d4_fac * a.D4 + b_d4_fac * b.D4;

            // r.D4D5
            r.D4D5 = bInv * a.D4D5 + fp * b.D4D5 + a_d4_fac * a.D5 + b_d4_fac * b.D5;

            // r.D4D6
            r.D4D6 = bInv * a.D4D6 + fp * b.D4D6 + a_d4_fac * a.D6 + b_d4_fac * b.D6;

            // r.D4D7
            r.D4D7 = bInv * a.D4D7 + fp * b.D4D7 + a_d4_fac * a.D7 + b_d4_fac * b.D7;

            // r.D5D5
            r.D5D5 = bInv * a.D5D5 + fp * b.D5D5 + a_d5_fac * a.D5 + b_d5_fac * b.D5;

            // r.D5D6
            r.D5D6 = bInv * a.D5D6 + fp * b.D5D6 + a_d5_fac * a.D6 + b_d5_fac * b.D6;

            // r.D5D7
            r.D5D7 = bInv * a.D5D7 + fp * b.D5D7 + a_d5_fac * a.D7 + b_d5_fac * b.D7;

            // r.D6D6
            r.D6D6 = bInv * a.D6D6 + fp * b.D6D6 + a_d6_fac * a.D6 + b_d6_fac * b.D6;

            // r.D6D7
            r.D6D7 = bInv * a.D6D7 + fp * b.D6D7 + a_d6_fac * a.D7 + b_d6_fac * b.D7;

            // r.D7D7
            r.D7D7 = bInv * a.D7D7 + fp * b.D7D7 + a_d7_fac * a.D7 + b_d7_fac * b.D7;

            // All 36 upper-triangle entries are now set; the lower-triangle pairs with i > j are
            // never written.
            return r;
        }
        /// <summary>
        /// Same chain rule as the 8-variable double-over-scalar overload, extended to index 8. The
        /// gradient has 9 entries and the stored Hessian triangle has 45.
        /// </summary>
        public static DD9Scalar Divide(double a, DD9Scalar b)
        {
            // A zero b.Constant makes this value infinite, or NaN when a is also zero. The same
            // happens to fp and fpp, since nothing stops the division.
            var r = new DD9Scalar(a / b.Constant);
            double fp = -a / (b.Constant * b.Constant);
            // fpp is 2a/b³. For a = 1 and b.Constant = -1 it is -2, and fp = -1, so the sign of
            // fpp follows the sign of a/b³.
            double fpp = 2 * a / (b.Constant * b.Constant * b.Constant);

            // The gradient is the input gradient scaled by f'(b). Entries of b that are zero stay
            // zero in the result.
            r.D0 = fp * b.D0;
            r.D1 = fp * b.D1;
            r.D2 = fp * b.D2;
            r.D3 = fp * b.D3;
            r.D4 = fp * b.D4;
            r.D5 = fp * b.D5;
            r.D6 = fp * b.D6;
            r.D7 = fp * b.D7;
            r.D8 = fp * b.D8;

            // These precomputed row factors f''·b_i let each Hessian entry below be formed with
            // one fused pair of multiplies.
            double b_d0_fpp = fpp * b.D0;
            double b_d1_fpp = fpp * b.D1;
            double b_d2_fpp = fpp * b.D2;
            double b_d3_fpp = fpp * b.D3;
            double b_d4_fpp = fpp * b.D4;
            double b_d5_fpp = fpp * b.D5;
            double b_d6_fpp = fpp * b.D6;
            double b_d7_fpp = fpp * b.D7;
            double b_d8_fpp = fpp * b.D8;

            // Row 0 of the triangle runs j from 0 to 8. Each later row starts at its own diagonal,
            // so no pair is written twice.
            r.D0D0 = fp * b.D0D0 + b_d0_fpp * b.D0;
            r.D0D1 = fp * b.D0D1 + b_d0_fpp * b.D1;
            r.D0D2 = fp * b.D0D2 + b_d0_fpp * b.D2;
            r.D0D3 = fp * b.D0D3 + b_d0_fpp * b.D3;
            r.D0D4 = fp * b.D0D4 + b_d0_fpp * b.D4;
            r.D0D5 = fp * b.D0D5 + b_d0_fpp * b.D5;
            r.D0D6 = fp * b.D0D6 + b_d0_fpp * b.D6;
            r.D0D7 = fp * b.D0D7 + b_d0_fpp * b.D7;
            r.D0D8 = fp * b.D0D8 + b_d0_fpp * b.D8;

            r.D1D1 = fp * b.D1D1 + b_d1_fpp * b.D1;
            r.D1D2 = fp * b.D1D2 + b_d1_fpp * b.D2;
            r.D1D3 = fp * b.D1D3 + b_d1_fpp * b.D3;
            r.D1D4 = fp * b.D1D4 + b_d1_fpp * b.D4;
            r.D1D5 = fp * b.D1D5 + b_d1_fpp * b.D5;
            r.D1D6 = fp * b.D1D6 + b_d1_fpp * b.D6;
            r.D1D7 = fp * b.D1D7 + b_d1_fpp * b.D7;
            r.D1D8 = fp * b.D1D8 + b_d1_fpp * b.D8;

            r.D2D2 = fp * b.D2D2 + b_d2_fpp * b.D2;
            r.D2D3 = fp * b.D2D3 + b_d2_fpp * b.D3;
            r.D2D4 = fp * b.D2D4 + b_d2_fpp * b.D4;
            r.D2D5 = fp * b.D2D5 + b_d2_fpp * b.D5;
            r.D2D6 = fp * b.D2D6 + b_d2_fpp * b.D6;
            r.D2D7 = fp * b.D2D7 + b_d2_fpp * b.D7;
            r.D2D8 = fp * b.D2D8 + b_d2_fpp * b.D8;

            r.D3D3 = fp * b.D3D3 + b_d3_fpp * b.D3;
            r.D3D4 = fp * b.D3D4 + b_d3_fpp * b.D4;
            r.D3D5 = fp * b.D3D5 + b_d3_fpp * b.D5;
            r.D3D6 = fp * b.D3D6 + b_d3_fpp * b.D6;
            r.D3D7 = fp * b.D3D7 + b_d3_fpp * b.D7;
            r.D3D8 = fp * b.D3D8 + b_d3_fpp * b.D8;

            r.D4D4 = fp * b.D4D4 + b_d4_fpp * b.D4;
            r.D4D5 = fp * b.D4D5 + b_d4_fpp * b.D5;
            r.D4D6 = fp * b.D4D6 + b_d4_fpp * b.D6;
            r.D4D7 = fp * b.D4D7 + b_d4_fpp * b.D7;
            r.D4D8 = fp * b.D4D8 + b_d4_fpp * b.D8;

            r.D5D5 = fp * b.D5D5 + b_d5_fpp * b.D5;
            r.D5D6 = fp * b.D5D6 + b_d5_fpp * b.D6;
            r.D5D7 = fp * b.D5D7 + b_d5_fpp * b.D7;
            r.D5D8 = fp * b.D5D8 + b_d5_fpp * b.D8;

            r.D6D6 = fp * b.D6D6 + b_d6_fpp * b.D6;
            r.D6D7 = fp * b.D6D7 + b_d6_fpp * b.D7;
            r.D6D8 = fp * b.D6D8 + b_d6_fpp * b.D8;

            r.D7D7 = fp * b.D7D7 + b_d7_fpp * b.D7;
            r.D7D8 = fp * b.D7D8 + b_d7_fpp * b.D8;

            // With a = 1, b.Constant = -1, b.D8 = 2 and b.D8D8 = 0: D8 = -1·2 = -2 and D8D8 =
            // -2·2·2 = -8. This matches d²/dx²(1/u) = 2u'²/u³ with u = -1.
            r.D8D8 = fp * b.D8D8 + b_d8_fpp * b.D8;
            return r;
        }
        /// <summary>
        /// Scalar over a plain double for 9 variables. Every field is scaled by 1/b, and no product
        /// terms are needed, because b has no derivatives.
        /// </summary>
        public static DD9Scalar Divide(DD9Scalar a, double b)
        {
            // The reciprocal is shared by all 54 derivative fields. With b = -2 every derivative
            // is halved and its sign flips.
            double inv = 1.0 / b;

            // The value is divided directly; the initializer assigns every gradient and
            // upper-triangle Hessian field.
            return new DD9Scalar(a.Constant / b)
            {
                D0 = inv * a.D0,
                D1 = inv * a.D1,
                D2 = inv * a.D2,
                D3 = inv * a.D3,
                D4 = inv * a.D4,
                D5 = inv * a.D5,
                D6 = inv * a.D6,
                D7 = inv * a.D7,
                D8 = inv * a.D8,

                D0D0 = inv * a.D0D0,
                D0D1 = inv * a.D0D1,
                D0D2 = inv * a.D0D2,
                D0D3 = inv * a.D0D3,
                D0D4 = inv * a.D0D4,
                D0D5 = inv * a.D0D5,
                D0D6 = inv * a.D0D6,
                D0D7 = inv * a.D0D7,
                D0D8 = inv * a.D0D8,

                D1D1 = inv * a.D1D1,
                D1D2 = inv * a.D1D2,
                D1D3 = inv * a.D1D3,
                D1D4 = inv * a.D1D4,
                D1D5 = inv * a.D1D5,
                D1D6 = inv * a.D1D6,
                D1D7 = inv * a.D1D7,
                D1D8 = inv * a.D1D8,

                D2D2 = inv * a.D2D2,
                D2D3 = inv * a.D2D3,
                D2D4 = inv * a.D2D4,
                D2D5 = inv * a.D2D5,
                D2D6 = inv * a.D2D6,
                D2D7 = inv * a.D2D7,
                D2D8 = inv * a.D2D8,

                D3D3 = inv * a.D3D3,
                D3D4 = inv * a.D3D4,
                D3D5 = inv * a.D3D5,
                D3D6 = inv * a.D3D6,
                D3D7 = inv * a.D3D7,
                D3D8 = inv * a.D3D8,

                D4D4 = inv * a.D4D4,
                D4D5 = inv * a.D4D5,
                D4D6 = inv * a.D4D6,
                D4D7 = inv * a.D4D7,
                D4D8 = inv * a.D4D8,

                D5D5 = inv * a.D5D5,
                D5D6 = inv * a.D5D6,
                D5D7 = inv * a.D5D7,
                D5D8 = inv * a.D5D8,

                D6D6 = inv * a.D6D6,
                D6D7 = inv * a.D6D7,
                D6D8 = inv * a.D6D8,

                D7D7 = inv * a.D7D7,
                D7D8 = inv * a.D7D8,

                D8D8 = inv * a.D8D8
            };
        }
        /// <summary>
        /// Quotient of two 9-variable scalars, using the same partials as the 8-variable version:
        /// f_a = 1/b, f_b = -a/b², f_ab = -1/b², f_bb = 2a/b³ and f_aa = 0. The second-order sums
        /// run over indices 0–8.
        /// </summary>
        public static DD9Scalar Divide(DD9Scalar a, DD9Scalar b)
        {
            // When b.Constant is 0, bInv is infinite and every field computed from it is infinite
            // or NaN.
            double bInv = 1.0 / b.Constant;
            double bInv2 = bInv * bInv;
            // fp = -a/b² serves both as the b-coefficient of the gradient and as the coefficient
            // of b_ij in each Hessian entry.
            double fp = -a.Constant * bInv2;
            double fab = -1.0 * bInv2;
            // Computing fbb from fp and bInv gives 2a/b³ without a further division. For a = 3 and
            // b = 1 this is -2·(-3)·1 = 6.
            double fbb = -2.0 * fp * bInv;

            // The gradient mixes both operands: D_i = a_i/b − a·b_i/b². With a = 3, b = 1, a.D8 =
            // 0 and b.D8 = 1, D8 = -3, matching d/dx(3/u) with u' = 1.
            var r = new DD9Scalar(a.Constant * bInv)
            {
                D0 = bInv * a.D0 - a.Constant * bInv2 * b.D0,
                D1 = bInv * a.D1 - a.Constant * bInv2 * b.D1,
                D2 = bInv * a.D2 - a.Constant * bInv2 * b.D2,
                D3 = bInv * a.D3 - a.Constant * bInv2 * b.D3,
                D4 = bInv * a.D4 - a.Constant * bInv2 * b.D4,
                D5 = bInv * a.D5 - a.Constant * bInv2 * b.D5,
                D6 = bInv * a.D6 - a.Constant * bInv2 * b.D6,
                D7 = bInv * a.D7 - a.Constant * bInv2 * b.D7,
                D8 = bInv * a.D8 - a.Constant * bInv2 * b.D8
            };

            // precompute the second order factors
            double a_d0_fac = fab * b.D0;
            // Each row i gets a factor for a_j, namely f_ab·b_i, and one for b_j, namely f_ab·a_i
            // + f_bb·b_i. Folding the cross term into these two factors avoids forming a_i·b_j and
            // b_i·a_j separately.
            double b_d0_fac = fab * a.D0 + fbb * b.D0;
            double a_d1_fac = fab * b.D1;
            double b_d1_fac = fab * a.D1 + fbb * b.D1;
            double a_d2_fac = fab * b.D2;
            double b_d2_fac = fab * a.D2 + fbb * b.D2;
            double a_d3_fac = fab * b.D3;
            double b_d3_fac = fab * a.D3 + fbb * b.D3;
            double a_d4_fac = fab * b.D4;
            double b_d4_fac = fab * a.D4 + fbb * b.D4;
            double a_d5_fac = fab * b.D5;
            double b_d5_fac = fab * a.D5 + fbb * b.D5;
            double a_d6_fac = fab * b.D6;
            double b_d6_fac = fab * a.D6 + fbb * b.D6;
            double a_d7_fac = fab * b.D7;
            double b_d7_fac = fab * a.D7 + fbb * b.D7;
            double a_d8_fac = fab * b.D8;
            // With the example a = 3, b = 1, a.D8 = 0, b.D8 = 1, the factors are a_d8_fac = -1 and
            // b_d8_fac = 0 + 6 = 6. So D8D8 = 3·a.D8D8 − 3·b.D8D8 + 6, which is 6 when the input
            // second derivatives are zero.
            double b_d8_fac = fab * a.D8 + fbb * b.D8;

            // r.D0D0
            r.D0D0 = bInv * a.D0D0 + fp * b.D0D0 + a_d0_fac * a.D0 + b_d0_fac * b.D0;

            // r.D0D1
            r.D0D1 = bInv * a.D0D1 + fp * b.D0D1 + a_d0_fac * a.D1 + b_d0_fac * b.D1;

            // r.D0D2
            r.D0D2 = bInv * a.D0D2 + fp * b.D0D2 + a_d0_fac * a.D2 + b_d0_fac * b.D2;

            // r.D0D3
            r.D0D3 = bInv * a.D0D3 + fp * b.D0D3 + a_d0_fac * a.D3 + b_d0_fac * b.D3;

            // r.D0D4
            r.D0D4 = bInv * a.D0D4 + fp * b.D0D4 + a_d0_fac * a.D4 + b_d0_fac * b.D4;

            // r.D0D5
            r.D0D5 = bInv * a.D0D5 + fp * b.D0D5 + a_d0_fac * a.D5 + b_d0_fac * b.D5;

            // r.D0D6
            r.D0D6 = bInv * a.D0D6 + fp * b.D0D6 + a_d0_fac * a.D6 + b_d0_fac * b.D6;

            // r.D0D7
            r.D0D7 = bInv * a.D0D7 + fp * b.D0D7 + a_d0_fac * a.D7 + b_d0_fac * b.D7;

            // r.D0D8
            r.D0D8 = bInv * a.D0D8 + fp * b.D0D8 + a_d0_fac * a.D8 + b_d0_fac * b.D8;

            // r.D1D1
            r.D1D1 = bInv * a.D1D1 + fp * b.D1D1 + a_d1_fac * a.D1 + b_d1_fac * b.D1;

            // r.D1D2
            r.D1D2 = bInv * a.D1D2 + fp * b.D1D2 + a_d1_fac * a.D2 + b_d1_fac * b.D2;

            // r.D1D3
            r.D1D3 = bInv * a.D1D3 + fp * b.D1D3 + a_d1_fac * a.D3 + b_d1_fac * b.D3;

            // r.D1D4
            r.D1D4 = bInv * a.D1D4 + fp * b.D1D4 + a_d1_fac * a.D4 + b_d1_fac * b.D4;

            // r.D1D5
            r.D1D5 = bInv * a.D1D5 + fp * b.D1D5 + a_d1_fac * a.D5 + b_d1_fac * b.D5;

            // r.D1D6
            r.D1D6 = bInv * a.D1D6 + fp * b.D1D6 + a_d1_fac * a.D6 + b_d1_fac * b.D6;

            // r.D1D7
            r.D1D7 = bInv * a.D1D7 + fp * b.D1D7 + a_d1_fac * a.D7 + b_d1_fac * b.D7;

            // r.D1D8
            r.D1D8 = bInv * a.D1D8 + fp * b.D1D8 + a_d1_fac * a.D8 + b_d1_fac * b.D8;

            // r.D2D2
            r.D2D2 = bInv * a.D2D2 + fp * b.D2D2 + a_d2_fac * a.D2 + b_d2_fac * b.D2;

            // r.D2D3
            r.D2D3 = bInv * a.D2D3 + fp * b.D2D3 + a_d2_fac * a.D3 + b_d2_fac * b.D3;

            // r.D2D4
            r.D2D4 = bInv * a.D2D4 + fp * b.D2D4 + a_d2_fac * a.D4 + b_d2_fac * b.D4;

            // r.D2D5
            r.D2D5 = bInv * a.D2D5 + fp * b.D2D5 + a_d2_fac * a.D5 + b_d2_fac * b.D5;

            // r.D2D6
            r.D2D6 = bInv * a.D2D6 + fp * b.D2D6 + a_d2_fac * a.D6 + b_d2_fac * b.D6;

            // r.D2D7
            r.D2D7 = bInv * a.D2D7 + fp * b.D2D7 + a_d2_fac * a.D7 + b_d2_fac * b.D7;

            // r.D2D8
            r.D2D8 = bInv * a.D2D8 + fp * b.D2D8 + a_d2_fac * a.D8 + b_d2_fac * b.D8;

            // r.D3D3
            r.D3D3 = bInv * a.D3D3 + fp * b.D3D3 + a_d3_fac * a.D3 + b_d3_fac * b.D3;

            // r.D3D4
            r.D3D4 = bInv * a.D3D4 + fp * b.D3D4 + a_d3_fac * a.D4 + b_d3_fac * b.D4;

            // r.D3D5
            r.D3D5 = bInv * a.D3D5 + fp * b.D3D5 + a_d3_fac * a.D5 + b_d3_fac * b.D5;

            // r.D3D6
            r.D3D6 = bInv * a.D3D6 + fp * b.D3D6 + a_d3_fac * a.D6 + b_d3_fac * b.D6;

            // r.D3D7
            r.D3D7 = bInv * a.D3D7 + fp * b.D3D7 + a_d3_fac * a.D7 + b_d3_fac * b.D7;

            // r.D3D8
            r.D3D8 = bInv * a.D3D8 + fp * b.D3D8 + a_d3_fac * a.D8 + b_d3_fac * b.D8;

            // r.D4D4
            r.D4D4 = bInv * a.D4D4 + fp * b.D4D4 + a_d4_fac * a.D4 + b_d4_fac * b.D4;

            // r.D4D5
            r.D4D5 = bInv * a.D4D5 + fp * b.D4D5 + a_d4_fac * a.D5 + b_d4_fac * b.D5;

            // r.D4D6
            r.D4D6 = bInv * a.D4D6 + fp * b.D4D6 + a_d4_fac * a.D6 + b_d4_fac * b.D6;

            // r.D4D7
            r.D4D7 = bInv * a.D4D7 + fp * b.D4D7 + a_d4_fac * a.D7 + b_d4_fac * b.D7;

            // r.D4D8
            r.D4D8 = bInv * a.D4D8 + fp * b.D4D8 + a_d4_fac * a.D8 + b_d4_fac * b.D8;

            // r.D5D5
            r.D5D5 = bInv * a.D5D5 + fp * b.D5D5 + a_d5_fac * a.D5 + b_d5_fac * b.D5;

            // r.D5D6
            r.D5D6 = bInv * a.D5D6 + fp * b.D5D6 + a_d5_fac * a.D6 + b_d5_fac * b.D6;

            // r.D5D7
            r.D5D7 = bInv * a.D5D7 + fp * b.D5D7 + a_d5_fac * a.D7 + b_d5_fac * b.D7;

            // r.D5D8
            r.D5D8 = bInv * a.D5D8 + fp * b.D5D8 + a_d5_fac * a.D8 + b_d5_fac * b.D8;

            // r.D6D6
            r.D6D6 = bInv * a.D6D6 + fp * b.D6D6 + a_d6_fac * a.D6 + b_d6_fac * b.D6;

            // r.D6D7
            r.D6D7 = bInv * a.D6D7 + fp * b.D6D7 + a_d6_fac * a.D7 + b_d6_fac * b.D7;

            // r.D6D8
            r.D6D8 = bInv * a.D6D8 + fp * b.D6D8 + a_d6_fac * a.D8 + b_d6_fac * b.D8;

            // r.D7D7
            r.D7D7 = bInv * a.D7D7 + fp * b.D7D7 + a_d7_fac * a.D7 + b_d7_fac * b.D7;

            // r.D7D8
            r.D7D8 = bInv * a.D7D8 + fp * b.D7D8 + a_d7_fac * a.D8 + b_d7_fac * b.D8;

            // r.D8D8
            r.D8D8 = bInv * a.D8D8 + fp * b.D8D8 + a_d8_fac * a.D8 + b_d8_fac * b.D8;

            // The 45 upper-triangle entries are filled; the pairs with i > j stay untouched.
            return r;
        }
        /// <summary>
        /// Plain double over a 10-variable scalar. The result gets 10 gradient entries fp·b_i and
        /// 55 upper-triangle entries fp·b_ij + fpp·b_i·b_j, where fp = -a/b² and fpp = 2a/b³.
        /// </summary>
        public static DD10Scalar Divide(double a, DD10Scalar b)
        {
            // If a is 0, the value, fp and fpp are all 0 for any nonzero b.Constant, so every
            // derivative of the result is 0.
            var r = new DD10Scalar(a / b.Constant);
            double fp = -a / (b.Constant * b.Constant);
            // b.Constant is multiplied out rather than raised with a power call. For b.Constant =
            // 0.5 and a = 1, fp = -4 and fpp = 16.
            double fpp = 2 * a / (b.Constant * b.Constant * b.Constant);

            // Gradient entries follow f'(b)·b_i. In the example with fp = -4, b.D9 = 0.5 gives D9
            // = -2.
            r.D0 = fp * b.D0;
            r.D1 = fp * b.D1;
            r.D2 = fp * b.D2;
            r.D3 = fp * b.D3;
            r.D4 = fp * b.D4;
            r.D5 = fp * b.D5;
            r.D6 = fp * b.D6;
            r.D7 = fp * b.D7;
            r.D8 = fp * b.D8;
            r.D9 = fp * b.D9;

            // One row factor per index, so the 55 second-order entries below need no repeated
            // f''·b_i products.
            double b_d0_fpp = fpp * b.D0;
            double b_d1_fpp = fpp * b.D1;
            double b_d2_fpp = fpp * b.D2;
            double b_d3_fpp = fpp * b.D3;
            double b_d4_fpp = fpp * b.D4;
            double b_d5_fpp = fpp * b.D5;
            double b_d6_fpp = fpp * b.D6;
            double b_d7_fpp = fpp * b.D7;
            double b_d8_fpp = fpp * b.D8;
            double b_d9_fpp = fpp * b.D9;

            // Each entry adds the curvature of 1/b, fpp·b_i·b_j, to the scaled input second
            // derivative fp·b_ij.
            r.D0D0 = fp * b.D0D0 + b_d0_fpp * b.D0;
            r.D0D1 = fp * b.D0D1 + b_d0_fpp * b.D1;
            r.D0D2 = fp * b.D0D2 + b_d0_fpp * b.D2;
            r.D0D3 = fp * b.D0D3 + b_d0_fpp * b.D3;
            r.D0D4 = fp * b.D0D4 + b_d0_fpp * b.D4;
            r.D0D5 = fp * b.D0D5 + b_d0_fpp * b.D5;
            r.D0D6 = fp * b.D0D6 + b_d0_fpp * b.D6;
            r.D0D7 = fp * b.D0D7 + b_d0_fpp * b.D7;
            r.D0D8 = fp * b.D0D8 + b_d0_fpp * b.D8;
            r.D0D9 = fp * b.D0D9 + b_d0_fpp * b.D9;

            r.D1D1 = fp * b.D1D1 + b_d1_fpp * b.D1;
            r.D1D2 = fp * b.D1D2 + b_d1_fpp * b.D2;
            r.D1D3 = fp * b.D1D3 + b_d1_fpp * b.D3;
            r.D1D4 = fp * b.D1D4 + b_d1_fpp * b.D4;
            r.D1D5 = fp * b.D1D5 + b_d1_fpp * b.D5;
            r.D1D6 = fp * b.D1D6 + b_d1_fpp * b.D6;
            r.D1D7 = fp * b.D1D7 + b_d1_fpp * b.D7;
            r.D1D8 = fp * b.D1D8 + b_d1_fpp * b.D8;
            r.D1D9 = fp * b.D1D9 + b_d1_fpp * b.D9;

            r.D2D2 = fp * b.D2D2 + b_d2_fpp * b.D2;
            r.D2D3 = fp * b.D2D3 + b_d2_fpp * b.D3;
            r.D2D4 = fp * b.D2D4 + b_d2_fpp * b.D4;
            r.D2D5 = fp * b.D2D5 + b_d2_fpp * b.D5;
            r.D2D6 = fp * b.D2D6 + b_d2_fpp * b.D6;
            r.D2D7 = fp * b.D2D7 + b_d2_fpp * b.D7;
            r.D2D8 = fp * b.D2D8 + b_d2_fpp * b.D8;
            r.D2D9 = fp * b.D2D9 + b_d2_fpp * b.D9;

            r.D3D3 = fp * b.D3D3 + b_d3_fpp * b.D3;
            r.D3D4 = fp * b.D3D4 + b_d3_fpp * b.D4;
            r.D3D5 = fp * b.D3D5 + b_d3_fpp * b.D5;
            r.D3D6 = fp * b.D3D6 + b_d3_fpp * b.D6;
            r.D3D7 = fp * b.D3D7 + b_d3_fpp * b.D7;
            r.D3D8 = fp * b.D3D8 + b_d3_fpp * b.D8;
            r.D3D9 = fp * b.D3D9 + b_d3_fpp * b.D9;

            r.D4D4 = fp * b.D4D4 + b_d4_fpp * b.D4;
            r.D4D5 = fp * b.D4D5 + b_d4_fpp * b.D5;
            r.D4D6 = fp * b.D4D6 + b_d4_fpp * b.D6;
            r.D4D7 = fp * b.D4D7 + b_d4_fpp * b.D7;
            r.D4D8 = fp * b.D4D8 + b_d4_fpp * b.D8;
            r.D4D9 = fp * b.D4D9 + b_d4_fpp * b.D9;

            r.D5D5 = fp * b.D5D5 + b_d5_fpp * b.D5;
            r.D5D6 = fp * b.D5D6 + b_d5_fpp * b.D6;
            r.D5D7 = fp * b.D5D7 + b_d5_fpp * b.D7;
            r.D5D8 = fp * b.D5D8 + b_d5_fpp * b.D8;
            r.D5D9 = fp * b.D5D9 + b_d5_fpp * b.D9;

            r.D6D6 = fp * b.D6D6 + b_d6_fpp * b.D6;
            r.D6D7 = fp * b.D6D7 + b_d6_fpp * b.D7;
            r.D6D8 = fp * b.D6D8 + b_d6_fpp * b.D8;
            r.D6D9 = fp * b.D6D9 + b_d6_fpp * b.D9;

            r.D7D7 = fp * b.D7D7 + b_d7_fpp * b.D7;
            r.D7D8 = fp * b.D7D8 + b_d7_fpp * b.D8;
            r.D7D9 = fp * b.D7D9 + b_d7_fpp * b.D9;

            r.D8D8 = fp * b.D8D8 + b_d8_fpp * b.D8;
            r.D8D9 = fp * b.D8D9 + b_d8_fpp * b.D9;

            // With fpp = 16, fp = -4, b.D9 = 0.5 and b.D9D9 = 1: D9D9 = -4·1 + 8·0.5 = 0. The two
            // terms can cancel exactly.
            r.D9D9 = fp * b.D9D9 + b_d9_fpp * b.D9;
            // All 10 gradient entries and 55 triangle entries are set before the result is
            // returned.
            return r;
        }
        /// <summary>
        /// Scalar over a plain double for 10 variables. Division by a constant commutes with
        /// differentiation, so each field is just scaled.
        /// </summary>
        public static DD10Scalar Divide(DD10Scalar a, double b)
        {
            // inv is computed once and reused for the 65 derivative fields. A zero b gives an
            // infinite inv, and the same IEEE results as the other overloads.
            double inv = 1.0 / b;

            // Only the value uses a.Constant / b directly. For b = 10, a.Constant = 5 and a.D9D9 =
            // 3, the result is 0.5 with D9D9 = 0.3 (up to rounding in 1/10).
            return new DD10Scalar(a.Constant / b)
            {
                D0 = inv * a.D0,
                D1 = inv * a.D1,
                D2 = inv * a.D2,
                D3 = inv * a.D3,
                D4 = inv * a.D4,
                D5 = inv * a.D5,
                D6 = inv * a.D6,
                D7 = inv * a.D7,
                D8 = inv * a.D8,
                D9 = inv * a.D9,

                D0D0 = inv * a.D0D0,
                D0D1 = inv * a.D0D1,
                D0D2 = inv * a.D0D2,
                D0D3 = inv * a.D0D3,
                D0D4 = inv * a.D0D4,
                D0D5 = inv * a.D0D5,
                D0D6 = inv * a.D0D6,
                D0D7 = inv * a.D0D7,
                D0D8 = inv * a.D0D8,
                D0D9 = inv * a.D0D9,

                D1D1 = inv * a.D1D1,
                D1D2 = inv * a.D1D2,
                D1D3 = inv * a.D1D3,
                D1D4 = inv * a.D1D4,
                D1D5 = inv * a.D1D5,
                D1D6 = inv * a.D1D6,
                D1D7 = inv * a.D1D7,
                D1D8 = inv * a.D1D8,
                D1D9 = inv * a.D1D9,

                D2D2 = inv * a.D2D2,
                D2D3 = inv * a.D2D3,
                D2D4 = inv * a.D2D4,
                D2D5 = inv * a.D2D5,
                D2D6 = inv * a.D2D6,
                D2D7 = inv * a.D2D7,
                D2D8 = inv * a.D2D8,
                D2D9 = inv * a.D2D9,

                D3D3 = inv * a.D3D3,
                D3D4 = inv * a.D3D4,
                D3D5 = inv * a.D3D5,
                D3D6 = inv * a.D3D6,
                D3D7 = inv * a.D3D7,
                D3D8 = inv * a.D3D8,
                D3D9 = inv * a.D3D9,

                D4D4 = inv * a.D4D4,
                D4D5 = inv * a.D4D5,
                D4D6 = inv * a.D4D6,
                D4D7 = inv * a.D4D7,
                D4D8 = inv * a.D4D8,
                D4D9 = inv * a.D4D9,

                D5D5 = inv * a.D5D5,
                D5D6 = inv * a.D5D6,
                D5D7 = inv * a.D5D7,
                D5D8 = inv * a.D5D8,
                D5D9 = inv * a.D5D9,

                D6D6 = inv * a.D6D6,
                D6D7 = inv * a.D6D7,
                D6D8 = inv * a.D6D8,
                D6D9 = inv * a.D6D9,

                D7D7 = inv * a.D7D7,
                D7D8 = inv * a.D7D8,
                D7D9 = inv * a.D7D9,

                D8D8 = inv * a.D8D8,
                D8D9 = inv * a.D8D9,

                D9D9 = inv * a.D9D9
            };
        }
    }
}

/*
 * Multiplies second-order derivative numbers of 10, 11 and 12 variables. Each number carries a
 * value (Constant), a gradient D0 to Dn-1, and the upper triangle DiDj (i ≤ j) of its Hessian.
 * Multiplying by a plain double scales every entry by that factor, since a constant has zero
 * gradient and zero Hessian. Multiplying two such numbers applies the product rule once for the
 * gradient and twice for the Hessian. It reads only from the two inputs and writes into a newly
 * built result. Each overload handles a single dimension, no overload mixes DD10Scalar, DD11Scalar
 * and DD12Scalar, and none calls another.
 */
namespace EQlib.Differentiation
{
    public static partial class MathD
    {
        #region multiply methods

        /// <summary>
        /// Multiplies a 10-dimensional scalar by a regular double.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD10Scalar Multiply(DD10Scalar a, double b)
        {
            // The factor is copied to b2, which multiplies every gradient and Hessian entry;
            // Constant uses b directly, and both hold the same value. Example: a with Constant 4,
            // D3 = 2 and D3D3 = 1, times b = -0.5, gives Constant -2, D3 = -1 and D3D3 = -0.5.
            // With b = 0 and finite entries, every field becomes 0. An infinite or NaN entry
            // follows IEEE 754 rules, so 0 times infinity yields NaN.
            var b2= b;

            // All 10 gradient entries and all 55 upper-triangle Hessian entries are set here. If
            // new fields are added to the type, they must be scaled here too, or they will not
            // match the value.
            // Returns a new scalar, and the input a is not modified here.
            return new DD10Scalar(a.Constant * b)
            {
                D0 = b2 * a.D0,
                D1 = b2 * a.D1,
                D2 = b2 * a.D2,
                D3 = b2 * a.D3,
                D4 = b2 * a.D4,
                D5 = b2 * a.D5,
                D6 = b2 * a.D6,
                D7 = b2 * a.D7,
                D8 = b2 * a.D8,
                D9 = b2 * a.D9,

                D0D0 = b2 * a.D0D0,
                D0D1 = b2 * a.D0D1,
                D0D2 = b2 * a.D0D2,
                D0D3 = b2 * a.D0D3,
                D0D4 = b2 * a.D0D4,
                D0D5 = b2 * a.D0D5,
                D0D6 = b2 * a.D0D6,
                D0D7 = b2 * a.D0D7,
                D0D8 = b2 * a.D0D8,
                D0D9 = b2 * a.D0D9,

                D1D1 = b2 * a.D1D1,
                D1D2 = b2 * a.D1D2,
                D1D3 = b2 * a.D1D3,
                D1D4 = b2 * a.D1D4,
                D1D5 = b2 * a.D1D5,
                D1D6 = b2 * a.D1D6,
                D1D7 = b2 * a.D1D7,
                D1D8 = b2 * a.D1D8,
                D1D9 = b2 * a.D1D9,

                D2D2 = b2 * a.D2D2,
                D2D3 = b2 * a.D2D3,
                D2D4 = b2 * a.D2D4,
                D2D5 = b2 * a.D2D5,
                D2D6 = b2 * a.D2D6,
                D2D7 = b2 * a.D2D7,
                D2D8 = b2 * a.D2D8,
                D2D9 = b2 * a.D2D9,

                D3D3 = b2 * a.D3D3,
                D3D4 = b2 * a.D3D4,
                D3D5 = b2 * a.D3D5,
                D3D6 = b2 * a.D3D6,
                D3D7 = b2 * a.D3D7,
                D3D8 = b2 * a.D3D8,
                D3D9 = b2 * a.D3D9,

                D4D4 = b2 * a.D4D4,
                D4D5 = b2 * a.D4D5,
                D4D6 = b2 * a.D4D6,
                D4D7 = b2 * a.D4D7,
                D4D8 = b2 * a.D4D8,
                D4D9 = b2 * a.D4D9,

                D5D5 = b2 * a.D5D5,
                D5D6 = b2 * a.D5D6,
                D5D7 = b2 * a.D5D7,
                D5D8 = b2 * a.D5D8,
                D5D9 = b2 * a.D5D9,

                D6D6 = b2 * a.D6D6,
                D6D7 = b2 * a.D6D7,
                D6D8 = b2 * a.D6D8,
                D6D9 = b2 * a.D6D9,

                D7D7 = b2 * a.D7D7,
                D7D8 = b2 * a.D7D8,
                D7D9 = b2 * a.D7D9,

                D8D8 = b2 * a.D8D8,
                D8D9 = b2 * a.D8D9,

                D9D9 = b2 * a.D9D9,
            };
        }

        /// <summary>
        /// Multiplies a 10-dimensional scalar by a 10-dimensional scalar.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD10Scalar Multiply(DD10Scalar a, DD10Scalar b)
        {
            // Value and gradient follow the product rule: the value is a·b and (ab)_i = b·a_i +
            // a·b_i. Example: a = x at 2 (Constant 2, D0 = 1) and b = y at 5 (Constant 5, D1 = 1)
            // give Constant 10, D0 = 5·1 + 2·0 = 5, D1 = 5·0 + 2·1 = 2, and 0 for every other
            // gradient entry. A gradient entry left out of this initializer would not carry its
            // product-rule value.
            var product = new DD10Scalar(a.Constant * b.Constant)
            {
                D0 = b.Constant * a.D0 + a.Constant * b.D0,
                D1 = b.Constant * a.D1 + a.Constant * b.D1,
                D2 = b.Constant * a.D2 + a.Constant * b.D2,
                D3 = b.Constant * a.D3 + a.Constant * b.D3,
                D4 = b.Constant * a.D4 + a.Constant * b.D4,
                D5 = b.Constant * a.D5 + a.Constant * b.D5,
                D6 = b.Constant * a.D6 + a.Constant * b.D6,
                D7 = b.Constant * a.D7 + a.Constant * b.D7,
                D8 = b.Constant * a.D8 + a.Constant * b.D8,
                D9 = b.Constant * a.D9 + a.Constant * b.D9,
            };

            // Gradient entries of both inputs are copied into locals named by index, bi = b.Di and
            // ai = a.Di. They supply the row index i of each Hessian entry below.
            double b0 = b.D0, a0 = a.D0;
            double b1 = b.D1, a1 = a.D1;
            // Here b2 is b.D2, a gradient entry of the second operand. In the scaling overloads,
            // b2 is instead the double factor.
            double b2 = b.D2, a2 = a.D2;
            double b3 = b.D3, a3 = a.D3;
            double b4 = b.D4, a4 = a.D4;
            double b5 = b.D5, a5 = a.D5;
            double b6 = b.D6, a6 = a.D6;
            double b7 = b.D7, a7 = a.D7;
            double b8 = b.D8, a8 = a.D8;
            double b9 = b.D9, a9 = a.D9;

            // Each Hessian entry follows the second-order product rule (ab)_ij = b·a_ij + a·b_ij +
            // b_i·a_j + a_i·b_j. The row index i comes from the locals and the column index j is
            // read from the fields. On the diagonal the last two terms are equal, so D0D0 gets
            // 2·a0·b0. Example: x·x at 3 (Constant 3, D0 = 1 in both) gives D0D0 = 0 + 0 + 1 + 1 =
            // 2, with D0 = 6 and Constant 9.
            product.D0D0 = b.Constant * a.D0D0 + a.Constant * b.D0D0 + b0 * a.D0 + a0 * b.D0;
            // Off-diagonal example, continuing a = x at 2 and b = y at 5. D0D1 = 5·0 + 2·0 +
            // b0·a.D1 + a0·b.D1 = 0·0 + 1·1 = 1, which is the mixed derivative of xy.
            product.D0D1 = b.Constant * a.D0D1 + a.Constant * b.D0D1 + b0 * a.D1 + a0 * b.D1;
            product.D0D2 = b.Constant * a.D0D2 + a.Constant * b.D0D2 + b0 * a.D2 + a0 * b.D2;
            product.D0D3 = b.Constant * a.D0D3 + a.Constant * b.D0D3 + b0 * a.D3 + a0 * b.D3;
            product.D0D4 = b.Constant * a.D0D4 + a.Constant * b.D0D4 + b0 * a.D4 + a0 * b.D4;
            product.D0D5 = b.Constant * a.D0D5 + a.Constant * b.D0D5 + b0 * a.D5 + a0 * b.D5;
            product.D0D6 = b.Constant * a.D0D6 + a.Constant * b.D0D6 + b0 * a.D6 + a0 * b.D6;
            product.D0D7 = b.Constant * a.D0D7 + a.Constant * b.D0D7 + b0 * a.D7 + a0 * b.D7;
            product.D0D8 = b.Constant * a.D0D8 + a.Constant * b.D0D8 + b0 * a.D8 + a0 * b.D8;
            // D0D9 ends row 0 with ten entries. Each later row starts one column further right, at
            // its own diagonal.
            product.D0D9 = b.Constant * a.D0D9 + a.Constant * b.D0D9 + b0 * a.D9 + a0 * b.D9;

            // Row 1 repeats the pattern with b1 and a1 and starts at D1D1. Only pairs with i ≤ j
            // are assigned, because the formula gives the same value when i and j swap, so a
            // lower-triangle entry would equal its mirror.
            product.D1D1 = b.Constant * a.D1D1 + a.Constant * b.D1D1 + b1 * a.D1 + a1 * b.D1;
            product.D1D2 = b.Constant * a.D1D2 + a.Constant * b.D1D2 + b1 * a.D2 + a1 * b.D2;
            product.D1D3 = b.Constant * a.D1D3 + a.Constant * b.D1D3 + b1 * a.D3 + a1 * b.D3;
            product.D1D4 = b.Constant * a.D1D4 + a.Constant * b.D1D4 + b1 * a.D4 + a1 * b.D4;
            product.D1D5 = b.Constant * a.D1D5 + a.Constant * b.D1D5 + b1 * a.D5 + a1 * b.D5;
            product.D1D6 = b.Constant * a.D1D6 + a.Constant * b.D1D6 + b1 * a.D6 + a1 * b.D6;
            product.D1D7 = b.Constant * a.D1D7 + a.Constant * b.D1D7 + b1 * a.D7 + a1 * b.D7;
            product.D1D8 = b.Constant * a.D1D8 + a.Constant * b.D1D8 + b1 * a.D8 + a1 * b.D8;
            product.D1D9 = b.Constant * a.D1D9 + a.Constant * b.D1D9 + b1 * a.D9 + a1 * b.D9;

            // In row 2 the locals b2 and a2 hold b.D2 and a.D2. The Hessian terms at the front
            // still come from the fields a.D2Dj and b.D2Dj.
            product.D2D2 = b.Constant * a.D2D2 + a.Constant * b.D2D2 + b2 * a.D2 + a2 * b.D2;
            product.D2D3 = b.Constant * a.D2D3 + a.Constant * b.D2D3 + b2 * a.D3 + a2 * b.D3;
            product.D2D4 = b.Constant * a.D2D4 + a.Constant * b.D2D4 + b2 * a.D4 + a2 * b.D4;
            product.D2D5 = b.Constant * a.D2D5 + a.Constant * b.D2D5 + b2 * a.D5 + a2 * b.D5;
            product.D2D6 = b.Constant * a.D2D6 + a.Constant * b.D2D6 + b2 * a.D6 + a2 * b.D6;
            product.D2D7 = b.Constant * a.D2D7 + a.Constant * b.D2D7 + b2 * a.D7 + a2 * b.D7;
            product.D2D8 = b.Constant * a.D2D8 + a.Constant * b.D2D8 + b2 * a.D8 + a2 * b.D8;
            product.D2D9 = b.Constant * a.D2D9 + a.Constant * b.D2D9 + b2 * a.D9 + a2 * b.D9;

            // A wrong index in any of these lines changes only that one entry, while value and
            // gradient stay correct. Only a check of second derivatives would reveal it.
            product.D3D3 = b.Constant * a.D3D3 + a.Constant * b.D3D3 + b3 * a.D3 + a3 * b.D3;
            product.D3D4 = b.Constant * a.D3D4 + a.Constant * b.D3D4 + b3 * a.D4 + a3 * b.D4;
            product.D3D5 = b.Constant * a.D3D5 + a.Constant * b.D3D5 + b3 * a.D5 + a3 * b.D5;
            product.D3D6 = b.Constant * a.D3D6 + a.Constant * b.D3D6 + b3 * a.D6 + a3 * b.D6;
            product.D3D7 = b.Constant * a.D3D7 + a.Constant * b.D3D7 + b3 * a.D7 + a3 * b.D7;
            product.D3D8 = b.Constant * a.D3D8 + a.Constant * b.D3D8 + b3 * a.D8 + a3 * b.D8;
            product.D3D9 = b.Constant * a.D3D9 + a.Constant * b.D3D9 + b3 * a.D9 + a3 * b.D9;

            // Every assignment reads only from a and b, never from product, so the rows can be
            // written in any order without changing the result.
            product.D4D4 = b.Constant * a.D4D4 + a.Constant * b.D4D4 + b4 * a.D4 + a4 * b.D4;
            product.D4D5 = b.Constant * a.D4D5 + a.Constant * b.D4D5 + b4 * a.D5 + a4 * b.D5;
            product.D4D6 = b.Constant * a.D4D6 + a.Constant * b.D4D6 + b4 * a.D6 + a4 * b.D6;
            product.D4D7 = b.Constant * a.D4D7 + a.Constant * b.D4D7 + b4 * a.D7 + a4 * b.D7;
            product.D4D8 = b.Constant * a.D4D8 + a.Constant * b.D4D8 + b4 * a.D8 + a4 * b.D8;
            product.D4D9 = b.Constant * a.D4D9 + a.Constant * b.D4D9 + b4 * a.D9 + a4 * b.D9;

            product.D5D5 = b.Constant * a.D5D5 + a.Constant * b.D5D5 + b5 * a.D5 + a5 * b.D5;
            product.D5D6 = b.Constant * a.D5D6 + a.Constant * b.D5D6 + b5 * a.D6 + a5 * b.D6;
            product.D5D7 = b.Constant * a.D5D7 + a.Constant * b.D5D7 + b5 * a.D7 + a5 * b.D7;
            product.D5D8 = b.Constant * a.D5D8 + a.Constant * b.D5D8 + b5 * a.D8 + a5 * b.D8;
            // When both Constants are 0, only the cross terms survive. Example: a.D5 = 1 and b.D9
            // = 1 with all else zero give D5D9 = b5·a.D9 + a5·b.D9 = 0·0 + 1·1 = 1.
            product.D5D9 = b.Constant * a.D5D9 + a.Constant * b.D5D9 + b5 * a.D9 + a5 * b.D9;

            product.D6D6 = b.Constant * a.D6D6 + a.Constant * b.D6D6 + b6 * a.D6 + a6 * b.D6;
            product.D6D7 = b.Constant * a.D6D7 + a.Constant * b.D6D7 + b6 * a.D7 + a6 * b.D7;
            product.D6D8 = b.Constant * a.D6D8 + a.Constant * b.D6D8 + b6 * a.D8 + a6 * b.D8;
            product.D6D9 = b.Constant * a.D6D9 + a.Constant * b.D6D9 + b6 * a.D9 + a6 * b.D9;

            product.D7D7 = b.Constant * a.D7D7 + a.Constant * b.D7D7 + b7 * a.D7 + a7 * b.D7;
            product.D7D8 = b.Constant * a.D7D8 + a.Constant * b.D7D8 + b7 * a.D8 + a7 * b.D8;
            product.D7D9 = b.Constant * a.D7D9 + a.Constant * b.D7D9 + b7 * a.D9 + a7 * b.D9;

            product.D8D8 = b.Constant * a.D8D8 + a.Constant * b.D8D8 + b8 * a.D8 + a8 * b.D8;
            product.D8D9 = b.Constant * a.D8D9 + a.Constant * b.D8D9 + b8 * a.D9 + a8 * b.D9;

            // D9D9 closes the triangle. Rows of 10, 9, … down to 1 entries make 55 Hessian
            // entries, the same set the scaling overload above fills.
            product.D9D9 = b.Constant * a.D9D9 + a.Constant * b.D9D9 + b9 * a.D9 + a9 * b.D9;


            // The result is a new value and a and b are only read. Passing the same scalar as both
            // arguments is therefore allowed and yields its square.
            return product;
        }

        /// <summary>
        /// Multiplies a regular double by an 11-dimensional scalar.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD11Scalar Multiply(double a, DD11Scalar b)
        {
            // The double is the first parameter a, yet the copy is still named b2. Every b2 below
            // is that factor, and b is the DD11Scalar being scaled. The entries match those of
            // Multiply(DD11Scalar, double), since double multiplication is commutative.
            var b2 = a;

            // Scales the 11 gradient entries and the 66 upper-triangle Hessian entries, whose rows
            // hold 11, 10, … down to 1 pairs. A constant factor has no derivatives, so the product
            // rule reduces to plain scaling. Example: a = 2 and b with Constant 1.5, D10 = 4 and
            // D0D10 = -3 give Constant 3, D10 = 8 and D0D10 = -6.
            return new DD11Scalar(a * b.Constant)
            {
                D0 = b2 * b.D0,
                D1 = b2 * b.D1,
                D2 = b2 * b.D2,
                D3 = b2 * b.D3,
                D4 = b2 * b.D4,
                D5 = b2 * b.D5,
                D6 = b2 * b.D6,
                D7 = b2 * b.D7,
                D8 = b2 * b.D8,
                D9 = b2 * b.D9,
                D10 = b2 * b.D10,

                D0D0 = b2 * b.D0D0,
                D0D1 = b2 * b.D0D1,
                D0D2 = b2 * b.D0D2,
                D0D3 = b2 * b.D0D3,
                D0D4 = b2 * b.D0D4,
                D0D5 = b2 * b.D0D5,
                D0D6 = b2 * b.D0D6,
                D0D7 = b2 * b.D0D7,
                D0D8 = b2 * b.D0D8,
                D0D9 = b2 * b.D0D9,
                D0D10 = b2 * b.D0D10,

                D1D1 = b2 * b.D1D1,
                D1D2 = b2 * b.D1D2,
                D1D3 = b2 * b.D1D3,
                D1D4 = b2 * b.D1D4,
                D1D5 = b2 * b.D1D5,
                D1D6 = b2 * b.D1D6,
                D1D7 = b2 * b.D1D7,
                D1D8 = b2 * b.D1D8,
                D1D9 = b2 * b.D1D9,
                D1D10 = b2 * b.D1D10,

                D2D2 = b2 * b.D2D2,
                D2D3 = b2 * b.D2D3,
                D2D4 = b2 * b.D2D4,
                D2D5 = b2 * b.D2D5,
                D2D6 = b2 * b.D2D6,
                D2D7 = b2 * b.D2D7,
                D2D8 = b2 * b.D2D8,
                D2D9 = b2 * b.D2D9,
                D2D10 = b2 * b.D2D10,

                D3D3 = b2 * b.D3D3,
                D3D4 = b2 * b.D3D4,
                D3D5 = b2 * b.D3D5,
                D3D6 = b2 * b.D3D6,
                D3D7 = b2 * b.D3D7,
                D3D8 = b2 * b.D3D8,
                D3D9 = b2 * b.D3D9,
                D3D10 = b2 * b.D3D10,

                D4D4 = b2 * b.D4D4,
                D4D5 = b2 * b.D4D5,
                D4D6 = b2 * b.D4D6,
                D4D7 = b2 * b.D4D7,
                D4D8 = b2 * b.D4D8,
                D4D9 = b2 * b.D4D9,
                D4D10 = b2 * b.D4D10,

                D5D5 = b2 * b.D5D5,
                D5D6 = b2 * b.D5D6,
                D5D7 = b2 * b.D5D7,
                D5D8 = b2 * b.D5D8,
                D5D9 = b2 * b.D5D9,
                D5D10 = b2 * b.D5D10,

                D6D6 = b2 * b.D6D6,
                D6D7 = b2 * b.D6D7,
                D6D8 = b2 * b.D6D8,
                D6D9 = b2 * b.D6D9,
                D6D10 = b2 * b.D6D10,

                D7D7 = b2 * b.D7D7,
                D7D8 = b2 * b.D7D8,
                D7D9 = b2 * b.D7D9,
                D7D10 = b2 * b.D7D10,

                D8D8 = b2 * b.D8D8,
                D8D9 = b2 * b.D8D9,
                D8D10 = b2 * b.D8D10,

                D9D9 = b2 * b.D9D9,
                D9D10 = b2 * b.D9D10,

                D10D10 = b2 * b.D10D10,
            };
        }



        /// <summary>
        /// Multiplies a 11-dimensional scalar by a regular double.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD11Scalar Multiply(DD11Scalar a, double b)
        {
            // Mirror of the overload above with the DD11Scalar first; here b2 is the double
            // parameter b. A NaN factor turns every entry of the result into NaN.
            var b2 = b;

            // Fields are listed in row order: D0 through D10 first, then each row i from DiDi to
            // DiD10. Keeping this layout makes a missing pair easy to spot when comparing with the
            // two-scalar overload below.
            return new DD11Scalar(a.Constant * b)
            {
                D0 = b2 * a.D0,
                D1 = b2 * a.D1,
                D2 = b2 * a.D2,
                D3 = b2 * a.D3,
                D4 = b2 * a.D4,
                D5 = b2 * a.D5,
                D6 = b2 * a.D6,
                D7 = b2 * a.D7,
                D8 = b2 * a.D8,
                D9 = b2 * a.D9,
                D10 = b2 * a.D10,

                D0D0 = b2 * a.D0D0,
                D0D1 = b2 * a.D0D1,
                D0D2 = b2 * a.D0D2,
                D0D3 = b2 * a.D0D3,
                D0D4 = b2 * a.D0D4,
                D0D5 = b2 * a.D0D5,
                D0D6 = b2 * a.D0D6,
                D0D7 = b2 * a.D0D7,
                D0D8 = b2 * a.D0D8,
                D0D9 = b2 * a.D0D9,
                D0D10 = b2 * a.D0D10,

                D1D1 = b2 * a.D1D1,
                D1D2 = b2 * a.D1D2,
                D1D3 = b2 * a.D1D3,
                D1D4 = b2 * a.D1D4,
                D1D5 = b2 * a.D1D5,
                D1D6 = b2 * a.D1D6,
                D1D7 = b2 * a.D1D7,
                D1D8 = b2 * a.D1D8,
                D1D9 = b2 * a.D1D9,
                D1D10 = b2 * a.D1D10,

                D2D2 = b2 * a.D2D2,
                D2D3 = b2 * a.D2D3,
                D2D4 = b2 * a.D2D4,
                D2D5 = b2 * a.D2D5,
                D2D6 = b2 * a.D2D6,
                D2D7 = b2 * a.D2D7,
                D2D8 = b2 * a.D2D8,
                D2D9 = b2 * a.D2D9,
                D2D10 = b2 * a.D2D10,

                D3D3 = b2 * a.D3D3,
                D3D4 = b2 * a.D3D4,
                D3D5 = b2 * a.D3D5,
                D3D6 = b2 * a.D3D6,
                D3D7 = b2 * a.D3D7,
                D3D8 = b2 * a.D3D8,
                D3D9 = b2 * a.D3D9,
                D3D10 = b2 * a.D3D10,

                D4D4 = b2 * a.D4D4,
                D4D5 = b2 * a.D4D5,
                D4D6 = b2 * a.D4D6,
                D4D7 = b2 * a.D4D7,
                D4D8 = b2 * a.D4D8,
                D4D9 = b2 * a.D4D9,
                D4D10 = b2 * a.D4D10,

                D5D5 = b2 * a.D5D5,
                D5D6 = b2 * a.D5D6,
                D5D7 = b2 * a.D5D7,
                D5D8 = b2 * a.D5D8,
                D5D9 = b2 * a.D5D9,
                D5D10 = b2 * a.D5D10,

                D6D6 = b2 * a.D6D6,
                D6D7 = b2 * a.D6D7,
                D6D8 = b2 * a.D6D8,
                D6D9 = b2 * a.D6D9,
                D6D10 = b2 * a.D6D10,

                D7D7 = b2 * a.D7D7,
                D7D8 = b2 * a.D7D8,
                D7D9 = b2 * a.D7D9,
                D7D10 = b2 * a.D7D10,

                D8D8 = b2 * a.D8D8,
                D8D9 = b2 * a.D8D9,
                D8D10 = b2 * a.D8D10,

                D9D9 = b2 * a.D9D9,
                D9D10 = b2 * a.D9D10,

                D10D10 = b2 * a.D10D10,
            };
        }

        /// <summary>
        /// Multiplies a 11-dimensional scalar by a 11-dimentional scalar
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD11Scalar Multiply(DD11Scalar a, DD11Scalar b)
        {
            // Same product rule as the 10-variable version, extended by index 10, so D10 =
            // b.Constant·a.D10 + a.Constant·b.D10. Example: a with Constant 3 and D10 = 1, and b
            // with Constant 4 and D10 = 2, give Constant 12 and D10 = 4·1 + 3·2 = 10.
            var product = new DD11Scalar(a.Constant * b.Constant)
            {
                D0 = b.Constant * a.D0 + a.Constant * b.D0,
                D1 = b.Constant * a.D1 + a.Constant * b.D1,
                D2 = b.Constant * a.D2 + a.Constant * b.D2,
                D3 = b.Constant * a.D3 + a.Constant * b.D3,
                D4 = b.Constant * a.D4 + a.Constant * b.D4,
                D5 = b.Constant * a.D5 + a.Constant * b.D5,
                D6 = b.Constant * a.D6 + a.Constant * b.D6,
                D7 = b.Constant * a.D7 + a.Constant * b.D7,
                D8 = b.Constant * a.D8 + a.Constant * b.D8,
                D9 = b.Constant * a.D9 + a.Constant * b.D9,
                D10 = b.Constant * a.D10 + a.Constant * b.D10,
            };

            // Locals bi and ai hold b.Di and a.Di for i = 0 to 10, with b10 and a10 added for the
            // extra variable. As in the 10-variable version, b2 here is a gradient entry, not a
            // factor.
            double b0 = b.D0, a0 = a.D0;
            double b1 = b.D1, a1 = a.D1;
            double b2 = b.D2, a2 = a.D2;
            double b3 = b.D3, a3 = a.D3;
            double b4 = b.D4, a4 = a.D4;
            double b5 = b.D5, a5 = a.D5;
            double b6 = b.D6, a6 = a.D6;
            double b7 = b.D7, a7 = a.D7;
            double b8 = b.D8, a8 = a.D8;
            double b9 = b.D9, a9 = a.D9;
            double b10 = b.D10, a10 = a.D10;

            // Row 0 now runs from D0D0 to D0D10. Each entry is b·a_ij + a·b_ij + b_i·a_j +
            // a_i·b_j, with i taken from the locals and j from the fields.
            product.D0D0 = b.Constant * a.D0D0 + a.Constant * b.D0D0 + b0 * a.D0 + a0 * b.D0;
            product.D0D1 = b.Constant * a.D0D1 + a.Constant * b.D0D1 + b0 * a.D1 + a0 * b.D1;
            product.D0D2 = b.Constant * a.D0D2 + a.Constant * b.D0D2 + b0 * a.D2 + a0 * b.D2;
            product.D0D3 = b.Constant * a.D0D3 + a.Constant * b.D0D3 + b0 * a.D3 + a0 * b.D3;
            product.D0D4 = b.Constant * a.D0D4 + a.Constant * b.D0D4 + b0 * a.D4 + a0 * b.D4;
            product.D0D5 = b.Constant * a.D0D5 + a.Constant * b.D0D5 + b0 * a.D5 + a0 * b.D5;
            product.D0D6 = b.Constant * a.D0D6 + a.Constant * b.D0D6 + b0 * a.D6 + a0 * b.D6;
            product.D0D7 = b.Constant * a.D0D7 + a.Constant * b.D0D7 + b0 * a.D7 + a0 * b.D7;
            product.D0D8 = b.Constant * a.D0D8 + a.Constant * b.D0D8 + b0 * a.D8 + a0 * b.D8;
            product.D0D9 = b.Constant * a.D0D9 + a.Constant * b.D0D9 + b0 * a.D9 + a0 * b.D9;
            // D0D10 is the column added by the eleventh variable. Every row i below also gains a
            // DiD10 entry that pairs the local bi or ai with a.D10 or b.D10.
            product.D0D10 = b.Constant * a.D0D10 + a.Constant * b.D0D10 + b0 * a.D10 + a0 * b.D10;

            // Each later row i starts at DiDi and ends at DiD10, so it holds 11 − i entries, and
            // all rows together give 66.
            product.D1D1 = b.Constant * a.D1D1 + a.Constant * b.D1D1 + b1 * a.D1 + a1 * b.D1;
            product.D1D2 = b.Constant * a.D1D2 + a.Constant * b.D1D2 + b1 * a.D2 + a1 * b.D2;
            product.D1D3 = b.Constant * a.D1D3 + a.Constant * b.D1D3 + b1 * a.D3 + a1 * b.D3;
            product.D1D4 = b.Constant * a.D1D4 + a.Constant * b.D1D4 + b1 * a.D4 + a1 * b.D4;
            product.D1D5 = b.Constant * a.D1D5 + a.Constant * b.D1D5 + b1 * a.D5 + a1 * b.D5;
            product.D1D6 = b.Constant * a.D1D6 + a.Constant * b.D1D6 + b1 * a.D6 + a1 * b.D6;
            product.D1D7 = b.Constant * a.D1D7 + a.Constant * b.D1D7 + b1 * a.D7 + a1 * b.D7;
            product.D1D8 = b.Constant * a.D1D8 + a.Constant * b.D1D8 + b1 * a.D8 + a1 * b.D8;
            product.D1D9 = b.Constant * a.D1D9 + a.Constant * b.D1D9 + b1 * a.D9 + a1 * b.D9;
            product.D1D10 = b.Constant * a.D1D10 + a.Constant * b.D1D10 + b1 * a.D10 + a1 * b.D10;

            // In this row, b2 and a2 are the locals holding b.D2 and a.D2.
            product.D2D2 = b.Constant * a.D2D2 + a.Constant * b.D2D2 + b2 * a.D2 + a2 * b.D2;
            product.D2D3 = b.Constant * a.D2D3 + a.Constant * b.D2D3 + b2 * a.D3 + a2 * b.D3;
            product.D2D4 = b.Constant * a.D2D4 + a.Constant * b.D2D4 + b2 * a.D4 + a2 * b.D4;
            product.D2D5 = b.Constant * a.D2D5 + a.Constant * b.D2D5 + b2 * a.D5 + a2 * b.D5;
            product.D2D6 = b.Constant * a.D2D6 + a.Constant * b.D2D6 + b2 * a.D6 + a2 * b.D6;
            product.D2D7 = b.Constant * a.D2D7 + a.Constant * b.D2D7 + b2 * a.D7 + a2 * b.D7;
            product.D2D8 = b.Constant * a.D2D8 + a.Constant * b.D2D8 + b2 * a.D8 + a2 * b.D8;
            product.D2D9 = b.Constant * a.D2D9 + a.Constant * b.D2D9 + b2 * a.D9 + a2 * b.D9;
            product.D2D10 = b.Constant * a.D2D10 + a.Constant * b.D2D10 + b2 * a.D10 + a2 * b.D10;

            product.D3D3 = b.Constant * a.D3D3 + a.Constant * b.D3D3 + b3 * a.D3 + a3 * b.D3;
            product.D3D4 = b.Constant * a.D3D4 + a.Constant * b.D3D4 + b3 * a.D4 + a3 * b.D4;
            product.D3D5 = b.Constant * a.D3D5 + a.Constant * b.D3D5 + b3 * a.D5 + a3 * b.D5;
            product.D3D6 = b.Constant * a.D3D6 + a.Constant * b.D3D6 + b3 * a.D6 + a3 * b.D6;
            product.D3D7 = b.Constant * a.D3D7 + a.Constant * b.D3D7 + b3 * a.D7 + a3 * b.D7;
            product.D3D8 = b.Constant * a.D3D8 + a.Constant * b.D3D8 + b3 * a.D8 + a3 * b.D8;
            product.D3D9 = b.Constant * a.D3D9 + a.Constant * b.D3D9 + b3 * a.D9 + a3 * b.D9;
            product.D3D10 = b.Constant * a.D3D10 + a.Constant * b.D3D10 + b3 * a.D10 + a3 * b.D10;

            product.D4D4 = b.Constant * a.D4D4 + a.Constant * b.D4D4 + b4 * a.D4 + a4 * b.D4;
            product.D4D5 = b.Constant * a.D4D5 + a.Constant * b.D4D5 + b4 * a.D5 + a4 * b.D5;
            product.D4D6 = b.Constant * a.D4D6 + a.Constant * b.D4D6 + b4 * a.D6 + a4 * b.D6;
            product.D4D7 = b.Constant * a.D4D7 + a.Constant * b.D4D7 + b4 * a.D7 + a4 * b.D7;
            product.D4D8 = b.Constant * a.D4D8 + a.Constant * b.D4D8 + b4 * a.D8 + a4 * b.D8;
            product.D4D9 = b.Constant * a.D4D9 + a.Constant * b.D4D9 + b4 * a.D9 + a4 * b.D9;
            product.D4D10 = b.Constant * a.D4D10 + a.Constant * b.D4D10 + b4 * a.D10 + a4 * b.D10;

            product.D5D5 = b.Constant * a.D5D5 + a.Constant * b.D5D5 + b5 * a.D5 + a5 * b.D5;
            // Example with both Constants 0 and zero Hessians, a.D5 = 1 and b.D6 = 1. D5D6 =
            // b5·a.D6 + a5·b.D6 = 0·0 + 1·1 = 1, built entirely from the two gradients.
            product.D5D6 = b.Constant * a.D5D6 + a.Constant * b.D5D6 + b5 * a.D6 + a5 * b.D6;
            product.D5D7 = b.Constant * a.D5D7 + a.Constant * b.D5D7 + b5 * a.D7 + a5 * b.D7;
            product.D5D8 = b.Constant * a.D5D8 + a.Constant * b.D5D8 + b5 * a.D8 + a5 * b.D8;
            product.D5D9 = b.Constant * a.D5D9 + a.Constant * b.D5D9 + b5 * a.D9 + a5 * b.D9;
            product.D5D10 = b.Constant * a.D5D10 + a.Constant * b.D5D10 + b5 * a.D10 + a5 * b.D10;

            product.D6D6 = b.Constant * a.D6D6 + a.Constant * b.D6D6 + b6 * a.D6 + a6 * b.D6;
            product.D6D7 = b.Constant * a.D6D7 + a.Constant * b.D6D7 + b6 * a.D7 + a6 * b.D7;
            product.D6D8 = b.Constant * a.D6D8 + a.Constant * b.D6D8 + b6 * a.D8 + a6 * b.D8;
            product.D6D9 = b.Constant * a.D6D9 + a.Constant * b.D6D9 + b6 * a.D9 + a6 * b.D9;
            product.D6D10 = b.Constant * a.D6D10 + a.Constant * b.D6D10 + b6 * a.D10 + a6 * b.D10;

            product.D7D7 = b.Constant * a.D7D7 + a.Constant * b.D7D7 + b7 * a.D7 + a7 * b.D7;
            product.D7D8 = b.Constant * a.D7D8 + a.Constant * b.D7D8 + b7 * a.D8 + a7 * b.D8;
            product.D7D9 = b.Constant * a.D7D9 + a.Constant * b.D7D9 + b7 * a.D9 + a7 * b.D9;
            // Rows stay independent of one another: each line writes one field of product and
            // reads none, so reordering them leaves the result unchanged.
            product.D7D10 = b.Constant * a.D7D10 + a.Constant * b.D7D10 + b7 * a.D10 + a7 * b.D10;

            product.D8D8 = b.Constant * a.D8D8 + a.Constant * b.D8D8 + b8 * a.D8 + a8 * b.D8;
            product.D8D9 = b.Constant * a.D8D9 + a.Constant * b.D8D9 + b8 * a.D9 + a8 * b.D9;
            product.D8D10 = b.Constant * a.D8D10 + a.Constant * b.D8D10 + b8 * a.D10 + a8 * b.D10;

            product.D9D9 = b.Constant * a.D9D9 + a.Constant * b.D9D9 + b9 * a.D9 + a9 * b.D9;
            // D9D10 is the last off-diagonal entry. Its mirror D10D9 would hold the same value and
            // is not stored.
            product.D9D10 = b.Constant * a.D9D10 + a.Constant * b.D9D10 + b9 * a.D10 + a9 * b.D10;

            // Diagonal example, continuing a with Constant 3 and D10 = 1, and b with Constant 4
            // and D10 = 2, both with zero Hessians. D10D10 = 0 + 0 + 2·1 + 1·2 = 4, the second
            // derivative of (3 + t)(4 + 2t) = 12 + 10t + 2t².
            product.D10D10 = b.Constant * a.D10D10 + a.Constant * b.D10D10 + b10 * a.D10 + a10 * b.D10;


            // As in the 10-variable case, a and b are only read, so the same scalar may be passed
            // twice.
            return product;
        }

        /// <summary>
        /// Multiplies a regular double by a 12-dimensional scalar.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD12Scalar Multiply(double a, DD12Scalar b)
        {
            // The double factor is a, copied to b2, and b is the DD12Scalar. Constant is a times
            // b.Constant, and every other entry is b2 times the matching field of b.
            var b2 = a;

            // Scales 12 gradient entries and 78 upper-triangle Hessian entries, whose rows 0 to 11
            // hold 12, 11, … down to 1 pairs. Example: a = 10 and b with Constant 0.25, D11 = -1
            // and D11D11 = 0.5 give Constant 2.5, D11 = -10 and D11D11 = 5.
            return new DD12Scalar(a * b.Constant)
            {
                D0 = b2 * b.D0,
                D1 = b2 * b.D1,
                D2 = b2 * b.D2,
                D3 = b2 * b.D3,
                D4 = b2 * b.D4,
                D5 = b2 * b.D5,
                D6 = b2 * b.D6,
                D7 = b2 * b.D7,
                D8 = b2 * b.D8,
                D9 = b2 * b.D9,
                D10 = b2 * b.D10,
                D11 = b2 * b.D11,

                D0D0 = b2 * b.D0D0,
                D0D1 = b2 * b.D0D1,
                D0D2 = b2 * b.D0D2,
                D0D3 = b2 * b.D0D3,
                D0D4 = b2 * b.D0D4,
                D0D5 = b2 * b.D0D5,
                D0D6 = b2 * b.D0D6,
                D0D7 = b2 * b.D0D7,
                D0D8 = b2 * b.D0D8,
                D0D9 = b2 * b.D0D9,
                D0D10 = b2 * b.D0D10,
                D0D11 = b2 * b.D0D11,

                D1D1 = b2 * b.D1D1,
                D1D2 = b2 * b.D1D2,
                D1D3 = b2 * b.D1D3,
                D1D4 = b2 * b.D1D4,
                D1D5 = b2 * b.D1D5,
                D1D6 = b2 * b.D1D6,
                D1D7 = b2 * b.D1D7,
                D1D8 = b2 * b.D1D8,
                D1D9 = b2 * b.D1D9,
                D1D10 = b2 * b.D1D10,
                D1D11 = b2 * b.D1D11,

                D2D2 = b2 * b.D2D2,
                D2D3 = b2 * b.D2D3,
                D2D4 = b2 * b.D2D4,
                D2D5 = b2 * b.D2D5,
                D2D6 = b2 * b.D2D6,
                D2D7 = b2 * b.D2D7,
                D2D8 = b2 * b.D2D8,
                D2D9 = b2 * b.D2D9,
                D2D10 = b2 * b.D2D10,
                D2D11 = b2 * b.D2D11,

                D3D3 = b2 * b.D3D3,
                D3D4 = b2 * b.D3D4,
                D3D5 = b2 * b.D3D5,
                D3D6 = b2 * b.D3D6,
                D3D7 = b2 * b.D3D7,
                D3D8 = b2 * b.D3D8,
                D3D9 = b2 * b.D3D9,
                D3D10 = b2 * b.D3D10,
                D3D11 = b2 * b.D3D11,

                D4D4 = b2 * b.D4D4,
                D4D5 = b2 * b.D4D5,
                D4D6 = b2 * b.D4D6,
                D4D7 = b2 * b.D4D7,
                D4D8 = b2 * b.D4D8,
                D4D9 = b2 * b.D4D9,
                D4D10 = b2 * b.D4D10,
                D4D11 = b2 * b.D4D11,

                D5D5 = b2 * b.D5D5,
                D5D6 = b2 * b.D5D6,
                D5D7 = b2 * b.D5D7,
                D5D8 = b2 * b.D5D8,
                D5D9 = b2 * b.D5D9,
                D5D10 = b2 * b.D5D10,
                D5D11 = b2 * b.D5D11,

                D6D6 = b2 * b.D6D6,
                D6D7 = b2 * b.D6D7,
                D6D8 = b2 * b.D6D8,
                D6D9 = b2 * b.D6D9,
                D6D10 = b2 * b.D6D10,
                D6D11 = b2 * b.D6D11,

                D7D7 = b2 * b.D7D7,
                D7D8 = b2 * b.D7D8,
                D7D9 = b2 * b.D7D9,
                D7D10 = b2 * b.D7D10,
                D7D11 = b2 * b.D7D11,

                D8D8 = b2 * b.D8D8,
                D8D9 = b2 * b.D8D9,
                D8D10 = b2 * b.D8D10,
                D8D11 = b2 * b.D8D11,

                D9D9 = b2 * b.D9D9,
                D9D10 = b2 * b.D9D10,
                D9D11 = b2 * b.D9D11,

                D10D10 = b2 * b.D10D10,
                D10D11 = b2 * b.D10D11,

                D11D11 = b2 * b.D11D11,
            };
        }



        /// <summary>
        /// Multiplies a 12-dimensional scalar by a regular double.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static DD12Scalar Multiply(DD12Scalar a, double b)
        {
            // Same scaling with the DD12Scalar first and the double b as factor, so the result
            // equals Multiply(b, a) entry for entry. With b = 1 the result holds the same values
            // as a, and with b = -1 every entry changes sign, including the Hessian.
            var b2 = b;

            // The initializer sets all 12 gradient entries and the 78 Hessian pairs from D0D0 to
            // D11D11. A field left out would not be scaled, and the result would no longer be the
            // derivative of b times the value. An overflowing product becomes infinity under IEEE
            // 754, and entries are not checked here.
            return new DD12Scalar(a.Constant * b)
            {
                D0 = b2 * a.D0,
                D1 = b2 * a.D1,
                D2 = b2 * a.D2,
                D3 = b2 * a.D3,
                D4 = b2 * a.D4,
                D5 = b2 * a.D5,
                D6 = b2 * a.D6,
                D7 = b2 * a.D7,
                D8 = b2 * a.D8,
                D9 = b2 * a.D9,
                D10 = b2 * a.D10,
                D11 = b2 * a.D11,

                D0D0 = b2 * a.D0D0,
                D0D1 = b2 * a.D0D1,
                D0D2 = b2 * a.D0D2,
                D0D3 = b2 * a.D0D3,
                D0D4 = b2 * a.D0D4,
                D0D5 = b2 * a.D0D5,
                D0D6 = b2 * a.D0D6,
                D0D7 = b2 * a.D0D7,
                D0D8 = b2 * a.D0D8,
                D0D9 = b2 * a.D0D9,
                D0D10 = b2 * a.D0D10,
                D0D11 = b2 * a.D0D11,

                D1D1 = b2 * a.D1D1,
                D1D2 = b2 * a.D1D2,
                D1D3 = b2 * a.D1D3,
                D1D4 = b2 * a.D1D4,
                D1D5 = b2 * a.D1D5,
                D1D6 = b2 * a.D1D6,
                D1D7 = b2 * a.D1D7,
                D1D8 = b2 * a.D1D8,
                D1D9 = b2 * a.D1D9,
                D1D10 = b2 * a.D1D10,
                D1D11 = b2 * a.D1D11,

                D2D2 = b2 * a.D2D2,
                D2D3 = b2 * a.D2D3,
                D2D4 = b2 * a.D2D4,
                D2D5 = b2 * a.D2D5,
                D2D6 = b2 * a.D2D6,
                D2D7 = b2 * a.D2D7,
                D2D8 = b2 * a.D2D8,
                D2D9 = b2 * a.D2D9,
                D2D10 = b2 * a.D2D10,
                D2D11 = b2 * a.D2D11,

                D3D3 = b2 * a.D3D3,
                D3D4 = b2 * a.D3D4,
                D3D5 = b2 * a.D3D5,
                D3D6 = b2 * a.D3D6,
                D3D7 = b2 * a.D3D7,
                D3D8 = b2 * a.D3D8,
                D3D9 = b2 * a.D3D9,
                D3D10 = b2 * a.D3D10,
                D3D11 = b2 * a.D3D11,

                D4D4 = b2 * a.D4D4,
                D4D5 = b2 * a.D4D5,
                D4D6 = b2 * a.D4D6,
                D4D7 = b2 * a.D4D7,
                D4D8 = b2 * a.D4D8,
                D4D9 = b2 * a.D4D9,
                D4D10 = b2 * a.D4D10,
                D4D11 = b2 * a.D4D11,

                D5D5 = b2 * a.D5D5,
                D5D6 = b2 * a.D5D6,
                D5D7 = b2 * a.D5D7,
                D5D8 = b2 * a.D5D8,
                D5D9 = b2 * a.D5D9,
                D5D10 = b2 * a.D5D10,
                D5D11 = b2 * a.D5D11,

                D6D6 = b2 * a.D6D6,
                D6D7 = b2 * a.D6D7,
                D6D8 = b2 * a.D6D8,
                D6D9 = b2 * a.D6D9,
                D6D10 = b2 * a.D6D10,
                D6D11 = b2 * a.D6D11,

                D7D7 = b2 * a.D7D7,
                D7D8 = b2 * a.D7D8,
                D7D9 = b2 * a.D7D9,
                D7D10 = b2 * a.D7D10,
                D7D11 = b2 * a.D7D11,

                D8D8 = b2 * a.D8D8,
                D8D9 = b2 * a.D8D9,
                D8D10 = b2 * a.D8D10,
                D8D11 = b2 * a.D8D11,

                D9D9 = b2 * a.D9D9,
                D9D10 = b2 * a.D9D10,
                D9D11 = b2 * a.D9D11,

                D10D10 = b2 * a.D10D10,
                D10D11 = b2 * a.D10D11,

                D11D11 = b2 * a.D11D11,
            };
        }
        #endregion
    }
}

/*
 * Implements multiplication for second-order dual numbers. Each DD10Scalar, DD11Scalar and
 * DD12Scalar holds a value (Constant), first derivatives D0..Dn and second derivatives DiDj with i
 * <= j, for 10, 11 or 12 variables. Multiplying by a plain double scales every component by that
 * double. Multiplying two dual scalars applies the product rule to the gradient and the
 * second-order Leibniz rule to each second derivative. Every overload builds and returns a new
 * scalar and never writes to its inputs, so the same value may be passed as both operands.
 */
namespace EQlib.Differentiation
{
    public static partial class MathD
    {
        /// <summary>
        /// Scales a DD10Scalar by a double. A plain number has zero gradient and zero Hessian, so
        /// every term of the product rule that involves b's derivatives drops out and each
        /// component of a is just multiplied by b. For example, Constant 2 with D0 = 3 and D0D0 =
        /// 4, scaled by b = 5, gives 10, 15 and 20. With b = 0, finite components become 0, but an
        /// infinite or NaN component becomes NaN, as IEEE arithmetic requires.
        /// </summary>
        public static DD10Scalar Multiply(DD10Scalar a, double b)
        {
            // The 10 first-derivative and 55 second-derivative slots are all filled here. The rows
            // list only DiDj with i <= j, so any new slot added to the type must also be added to
            // this list.
            return new DD10Scalar(a.Constant * b)
            {
                D0 = b * a.D0, D1 = b * a.D1, D2 = b * a.D2, D3 = b * a.D3, D4 = b * a.D4, D5 = b * a.D5, D6 = b * a.D6, D7 = b * a.D7, D8 = b * a.D8, D9 = b * a.D9,
                D0D0 = b * a.D0D0, D0D1 = b * a.D0D1, D0D2 = b * a.D0D2, D0D3 = b * a.D0D3, D0D4 = b * a.D0D4, D0D5 = b * a.D0D5, D0D6 = b * a.D0D6, D0D7 = b * a.D0D7, D0D8 = b * a.D0D8, D0D9 = b * a.D0D9,
                D1D1 = b * a.D1D1, D1D2 = b * a.D1D2, D1D3 = b * a.D1D3, D1D4 = b * a.D1D4, D1D5 = b * a.D1D5, D1D6 = b * a.D1D6, D1D7 = b * a.D1D7, D1D8 = b * a.D1D8, D1D9 = b * a.D1D9,
                D2D2 = b * a.D2D2, D2D3 = b * a.D2D3, D2D4 = b * a.D2D4, D2D5 = b * a.D2D5, D2D6 = b * a.D2D6, D2D7 = b * a.D2D7, D2D8 = b * a.D2D8, D2D9 = b * a.D2D9,
                D3D3 = b * a.D3D3, D3D4 = b * a.D3D4, D3D5 = b * a.D3D5, D3D6 = b * a.D3D6, D3D7 = b * a.D3D7, D3D8 = b * a.D3D8, D3D9 = b * a.D3D9,
                D4D4 = b * a.D4D4, D4D5 = b * a.D4D5, D4D6 = b * a.D4D6, D4D7 = b * a.D4D7, D4D8 = b * a.D4D8, D4D9 = b * a.D4D9,
                D5D5 = b * a.D5D5, D5D6 = b * a.D5D6, D5D7 = b * a.D5D7, D5D8 = b * a.D5D8, D5D9 = b * a.D5D9,
                D6D6 = b * a.D6D6, D6D7 = b * a.D6D7, D6D8 = b * a.D6D8, D6D9 = b * a.D6D9,
                D7D7 = b * a.D7D7, D7D8 = b * a.D7D8, D7D9 = b * a.D7D9,
                D8D8 = b * a.D8D8, D8D9 = b * a.D8D9,
                D9D9 = b * a.D9D9,
            };
        }
        /// <summary>
        /// Multiplies two DD10Scalars with full second-order propagation. Value: a*b. Gradient:
        /// (ab)_i = b*a_i + a*b_i. Hessian: (ab)_ij = b*a_ij + a*b_ij + a_i*b_j + a_j*b_i. Worked
        /// case: a = b = x0 at 3, with Constant 3, D0 = 1 and all else 0. The result is Constant 9,
        /// D0 = 3+3 = 6 and D0D0 = 0+0+1+1 = 2, which matches x² and its derivatives at 3.
        /// </summary>
        public static DD10Scalar Multiply(DD10Scalar a, DD10Scalar b)
        {
            // The value and gradient need only the inputs' constants and first derivatives, so
            // they are set in the initializer. The second derivatives are assigned afterwards.
            var ret = new DD10Scalar(a.Constant * b.Constant)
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
            // These locals cache each input's first derivative for the cross terms below. Every
            // Hessian line reads only a, b and these locals, never ret, so the gradient already
            // written into ret does not feed back into them. Their order among the Hessian lines
            // does not matter.
            var b0 = b.D0;
            var a0 = a.D0;
            var b1 = b.D1;
            var a1 = a.D1;
            var b2 = b.D2;
            var a2 = a.D2;
            var b3 = b.D3;
            var a3 = a.D3;
            var b4 = b.D4;
            var a4 = a.D4;
            var b5 = b.D5;
            var a5 = a.D5;
            var b6 = b.D6;
            var a6 = a.D6;
            var b7 = b.D7;
            var a7 = a.D7;
            var b8 = b.D8;
            var a8 = a.D8;
            var b9 = b.D9;
            var a9 = a.D9;
            // A diagonal entry (i = j) gets its two cross terms from the same pair: b.D0*a.D0 +
            // a.D0*b.D0 = 2*a.D0*b.D0. That is how (fg)'' = f''g + 2f'g' + fg'' appears here.
            ret.D0D0 = b.Constant * a.D0D0 + a.Constant * b.D0D0 + b0 * a.D0 + a0 * b.D0;
            // Off-diagonal entries pair the row index from one operand with the column index from
            // the other, in both directions. Both halves are needed because the result is
            // symmetric in i and j even when a_i*b_j differs from a_j*b_i.
            ret.D0D1 = b.Constant * a.D0D1 + a.Constant * b.D0D1 + b0 * a.D1 + a0 * b.D1;
            ret.D0D2 = b.Constant * a.D0D2 + a.Constant * b.D0D2 + b0 * a.D2 + a0 * b.D2;
            ret.D0D3 = b.Constant * a.D0D3 + a.Constant * b.D0D3 + b0 * a.D3 + a0 * b.D3;
            ret.D0D4 = b.Constant * a.D0D4 + a.Constant * b.D0D4 + b0 * a.D4 + a0 * b.D4;
            ret.D0D5 = b.Constant * a.D0D5 + a.Constant * b.D0D5 + b0 * a.D5 + a0 * b.D5;
            ret.D0D6 = b.Constant * a.D0D6 + a.Constant * b.D0D6 + b0 * a.D6 + a0 * b.D6;
            ret.D0D7 = b.Constant * a.D0D7 + a.Constant * b.D0D7 + b0 * a.D7 + a0 * b.D7;
            ret.D0D8 = b.Constant * a.D0D8 + a.Constant * b.D0D8 + b0 * a.D8 + a0 * b.D8;
            ret.D0D9 = b.Constant * a.D0D9 + a.Constant * b.D0D9 + b0 * a.D9 + a0 * b.D9;
            // Each row of the triangle starts at its diagonal. Row i fills DiDi through DiD9, so
            // row 1 here has 9 entries and the rows together give the 55 Hessian slots.
            ret.D1D1 = b.Constant * a.D1D1 + a.Constant * b.D1D1 + b1 * a.D1 + a1 * b.D1;
            ret.D1D2 = b.Constant * a.D1D2 + a.Constant * b.D1D2 + b1 * a.D2 + a1 * b.D2;
            ret.D1D3 = b.Constant * a.D1D3 + a.Constant * b.D1D3 + b1 * a.D3 + a1 * b.D3;
            ret.D1D4 = b.Constant * a.D1D4 + a.Constant * b.D1D4 + b1 * a.D4 + a1 * b.D4;
            ret.D1D5 = b.Constant * a.D1D5 + a.Constant * b.D1D5 + b1 * a.D5 + a1 * b.D5;
            ret.D1D6 = b.Constant * a.D1D6 + a.Constant * b.D1D6 + b1 * a.D6 + a1 * b.D6;
            ret.D1D7 = b.Constant * a.D1D7 + a.Constant * b.D1D7 + b1 * a.D7 + a1 * b.D7;
            ret.D1D8 = b.Constant * a.D1D8 + a.Constant * b.D1D8 + b1 * a.D8 + a1 * b.D8;
            ret.D1D9 = b.Constant * a.D1D9 + a.Constant * b.D1D9 + b1 * a.D9 + a1 * b.D9;
            ret.D2D2 = b.Constant * a.D2D2 + a.Constant * b.D2D2 + b2 * a.D2 + a2 * b.D2;
            ret.D2D3 = b.Constant * a.D2D3 + a.Constant * b.D2D3 + b2 * a.D3 + a2 * b.D3;
            ret.D2D4 = b.Constant * a.D2D4 + a.Constant * b.D2D4 + b2 * a.D4 + a2 * b.D4;
            ret.D2D5 = b.Constant * a.D2D5 + a.Constant * b.D2D5 + b2 * a.D5 + a2 * b.D5;
            ret.D2D6 = b.Constant * a.D2D6 + a.Constant * b.D2D6 + b2 * a.D6 + a2 * b.D6;
            ret.D2D7 = b.Constant * a.D2D7 + a.Constant * b.D2D7 + b2 * a.D7 + a2 * b.D7;
            ret.D2D8 = b.Constant * a.D2D8 + a.Constant * b.D2D8 + b2 * a.D8 + a2 * b.D8;
            ret.D2D9 = b.Constant * a.D2D9 + a.Constant * b.D2D9 + b2 * a.D9 + a2 * b.D9;
            ret.D3D3 = b.Constant * a.D3D3 + a.Constant * b.D3D3 + b3 * a.D3 + a3 * b.D3;
            ret.D3D4 = b.Constant * a.D3D4 + a.Constant * b.D3D4 + b3 * a.D4 + a3 * b.D4;
            ret.D3D5 = b.Constant * a.D3D5 + a.Constant * b.D3D5 + b3 * a.D5 + a3 * b.D5;
            ret.D3D6 = b.Constant * a.D3D6 + a.Constant * b.D3D6 + b3 * a.D6 + a3 * b.D6;
            ret.D3D7 = b.Constant * a.D3D7 + a.Constant * b.D3D7 + b3 * a.D7 + a3 * b.D7;
            ret.D3D8 = b.Constant * a.D3D8 + a.Constant * b.D3D8 + b3 * a.D8 + a3 * b.D8;
            ret.D3D9 = b.Constant * a.D3D9 + a.Constant * b.D3D9 + b3 * a.D9 + a3 * b.D9;
            ret.D4D4 = b.Constant * a.D4D4 + a.Constant * b.D4D4 + b4 * a.D4 + a4 * b.D4;
            ret.D4D5 = b.Constant * a.D4D5 + a.Constant * b.D4D5 + b4 * a.D5 + a4 * b.D5;
            ret.D4D6 = b.Constant * a.D4D6 + a.Constant * b.D4D6 + b4 * a.D6 + a4 * b.D6;
            ret.D4D7 = b.Constant * a.D4D7 + a.Constant * b.D4D7 + b4 * a.D7 + a4 * b.D7;
            ret.D4D8 = b.Constant * a.D4D8 + a.Constant * b.D4D8 + b4 * a.D8 + a4 * b.D8;
            ret.D4D9 = b.Constant * a.D4D9 + a.Constant * b.D4D9 + b4 * a.D9 + a4 * b.D9;
            ret.D5D5 = b.Constant * a.D5D5 + a.Constant * b.D5D5 + b5 * a.D5 + a5 * b.D5;
            ret.D5D6 = b.Constant * a.D5D6 + a.Constant * b.D5D6 + b5 * a.D6 + a5 * b.D6;
            ret.D5D7 = b.Constant * a.D5D7 + a.Constant * b.D5D7 + b5 * a.D7 + a5 * b.D7;
            ret.D5D8 = b.Constant * a.D5D8 + a.Constant * b.D5D8 + b5 * a.D8 + a5 * b.D8;
            ret.D5D9 = b.Constant * a.D5D9 + a.Constant * b.D5D9 + b5 * a.D9 + a5 * b.D9;
            ret.D6D6 = b.Constant * a.D6D6 + a.Constant * b.D6D6 + b6 * a.D6 + a6 * b.D6;
            ret.D6D7 = b.Constant * a.D6D7 + a.Constant * b.D6D7 + b6 * a.D7 + a6 * b.D7;
            ret.D6D8 = b.Constant * a.D6D8 + a.Constant * b.D6D8 + b6 * a.D8 + a6 * b.D8;
            ret.D6D9 = b.Constant * a.D6D9 + a.Constant * b.D6D9 + b6 * a.D9 + a6 * b.D9;
            ret.D7D7 = b.Constant * a.D7D7 + a.Constant * b.D7D7 + b7 * a.D7 + a7 * b.D7;
            ret.D7D8 = b.Constant * a.D7D8 + a.Constant * b.D7D8 + b7 * a.D8 + a7 * b.D8;
            ret.D7D9 = b.Constant * a.D7D9 + a.Constant * b.D7D9 + b7 * a.D9 + a7 * b.D9;
            ret.D8D8 = b.Constant * a.D8D8 + a.Constant * b.D8D8 + b8 * a.D8 + a8 * b.D8;
            ret.D8D9 = b.Constant * a.D8D9 + a.Constant * b.D8D9 + b8 * a.D9 + a8 * b.D9;
            // This is the last slot of the triangle. If it or any other DiDj assignment is left
            // out, that entry keeps whatever the constructor gives it, not the product's second
            // derivative.
            ret.D9D9 = b.Constant * a.D9D9 + a.Constant * b.D9D9 + b9 * a.D9 + a9 * b.D9;
            // Each of the 55 Hessian entries costs four multiplications and three additions, and
            // each of the 10 gradient entries costs two multiplications and one addition.
            return ret;
        }


        /// <summary>
        /// Scales a DD11Scalar by a double on the left. It computes a*b.X for every slot, and since
        /// floating-point multiplication is commutative this gives the same results as the
        /// right-hand overload below. Example: a = -1 flips the sign of the value, the whole
        /// gradient and the whole Hessian.
        /// </summary>
        public static DD11Scalar Multiply(double a, DD11Scalar b)
        {
            // Fills the value, the 11 first derivatives and the 66 upper-triangle second
            // derivatives: 11 + 10 + ... + 1. Row i runs from DiDi to DiD10.
            return new DD11Scalar(a * b.Constant)
            {
                D0 = a * b.D0, D1 = a * b.D1, D2 = a * b.D2, D3 = a * b.D3, D4 = a * b.D4, D5 = a * b.D5, D6 = a * b.D6, D7 = a * b.D7, D8 = a * b.D8, D9 = a * b.D9, D10 = a * b.D10,
                D0D0 = a * b.D0D0, D0D1 = a * b.D0D1, D0D2 = a * b.D0D2, D0D3 = a * b.D0D3, D0D4 = a * b.D0D4, D0D5 = a * b.D0D5, D0D6 = a * b.D0D6, D0D7 = a * b.D0D7, D0D8 = a * b.D0D8, D0D9 = a * b.D0D9, D0D10 = a * b.D0D10,
                D1D1 = a * b.D1D1, D1D2 = a * b.D1D2, D1D3 = a * b.D1D3, D1D4 = a * b.D1D4, D1D5 = a * b.D1D5, D1D6 = a * b.D1D6, D1D7 = a * b.D1D7, D1D8 = a * b.D1D8, D1D9 = a * b.D1D9, D1D10 = a * b.D1D10,
                D2D2 = a * b.D2D2, D2D3 = a * b.D2D3, D2D4 = a * b.D2D4, D2D5 = a * b.D2D5, D2D6 = a * b.D2D6, D2D7 = a * b.D2D7, D2D8 = a * b.D2D8, D2D9 = a * b.D2D9, D2D10 = a * b.D2D10,
                D3D3 = a * b.D3D3, D3D4 = a * b.D3D4, D3D5 = a * b.D3D5, D3D6 = a * b.D3D6, D3D7 = a * b.D3D7, D3D8 = a * b.D3D8, D3D9 = a * b.D3D9, D3D10 = a * b.D3D10,
                D4D4 = a * b.D4D4, D4D5 = a * b.D4D5, D4D6 = a * b.D4D6, D4D7 = a * b.D4D7, D4D8 = a * b.D4D8, D4D9 = a * b.D4D9, D4D10 = a * b.D4D10,
                D5D5 = a * b.D5D5, D5D6 = a * b.D5D6, D5D7 = a * b.D5D7, D5D8 = a * b.D5D8, D5D9 = a * b.D5D9, D5D10 = a * b.D5D10,
                D6D6 = a * b.D6D6, D6D7 = a * b.D6D7, D6D8 = a * b.D6D8, D6D9 = a * b.D6D9, D6D10 = a * b.D6D10,
                D7D7 = a * b.D7D7, D7D8 = a * b.D7D8, D7D9 = a * b.D7D9, D7D10 = a * b.D7D10,
                D8D8 = a * b.D8D8, D8D9 = a * b.D8D9, D8D10 = a * b.D8D10,
                D9D9 = a * b.D9D9, D9D10 = a * b.D9D10,
                D10D10 = a * b.D10D10,
            };
        }
        /// <summary>
        /// Scales a DD11Scalar by a double on the right, component by component, with the same
        /// results and the same zero, NaN and infinity behaviour as the left-hand form.
        /// </summary>
        public static DD11Scalar Multiply(DD11Scalar a, double b)
        {
            // The slot layout must match the left-hand overload above. A field omitted from one
            // list but not the other would make the two scaling orders disagree.
            return new DD11Scalar(a.Constant * b)
            {
                D0 = b * a.D0, D1 = b * a.D1, D2 = b * a.D2, D3 = b * a.D3, D4 = b * a.D4, D5 = b * a.D5, D6 = b * a.D6, D7 = b * a.D7, D8 = b * a.D8, D9 = b * a.D9, D10 = b * a.D10,
                D0D0 = b * a.D0D0, D0D1 = b * a.D0D1, D0D2 = b * a.D0D2, D0D3 = b * a.D0D3, D0D4 = b * a.D0D4, D0D5 = b * a.D0D5, D0D6 = b * a.D0D6, D0D7 = b * a.D0D7, D0D8 = b * a.D0D8, D0D9 = b * a.D0D9, D0D10 = b * a.D0D10,
                D1D1 = b * a.D1D1, D1D2 = b * a.D1D2, D1D3 = b * a.D1D3, D1D4 = b * a.D1D4, D1D5 = b * a.D1D5, D1D6 = b * a.D1D6, D1D7 = b * a.D1D7, D1D8 = b * a.D1D8, D1D9 = b * a.D1D9, D1D10 = b * a.D1D10,
                D2D2 = b * a.D2D2, D2D3 = b * a.D2D3, D2D4 = b * a.D2D4, D2D5 = b * a.D2D5, D2D6 = b * a.D2D6, D2D7 = b * a.D2D7, D2D8 = b * a.D2D8, D2D9 = b * a.D2D9, D2D10 = b * a.D2D10,
                D3D3 = b * a.D3D3, D3D4 = b * a.D3D4, D3D5 = b * a.D3D5, D3D6 = b * a.D3D6, D3D7 = b * a.D3D7, D3D8 = b * a.D3D8, D3D9 = b * a.D3D9, D3D10 = b * a.D3D10,
                D4D4 = b * a.D4D4, D4D5 = b * a.D4D5, D4D6 = b * a.D4D6, D4D7 = b * a.D4D7, D4D8 = b * a.D4D8, D4D9 = b * a.D4D9, D4D10 = b * a.D4D10,
                D5D5 = b * a.D5D5, D5D6 = b * a.D5D6, D5D7 = b * a.D5D7, D5D8 = b * a.D5D8, D5D9 = b * a.D5D9, D5D10 = b * a.D5D10,
                D6D6 = b * a.D6D6, D6D7 = b * a.D6D7, D6D8 = b * a.D6D8, D6D9 = b * a.D6D9, D6D10 = b * a.D6D10,
                D7D7 = b * a.D7D7, D7D8 = b * a.D7D8, D7D9 = b * a.D7D9, D7D10 = b * a.D7D10,
                D8D8 = b * a.D8D8, D8D9 = b * a.D8D9, D8D10 = b * a.D8D10,
                D9D9 = b * a.D9D9, D9D10 = b * a.D9D10,
                D10D10 = b * a.D10D10,
            };
        }
        /// <summary>
        /// Multiplies two DD11Scalars with the same rules as the 10-variable product: value a*b,
        /// gradient b*a_i + a*b_i, and Hessian b*a_ij + a*b_ij + a_i*b_j + a_j*b_i. Index 10 adds
        /// one gradient slot and the whole column DiD10. Example with a = x0 + x10 and b = x0 -
        /// x10, both with Constant 0: D0D0 = 1*1 + 1*1 = 2, D10D10 = (-1)(1) + (1)(-1) = -2, and
        /// D0D10 = 1*1 + 1*(-1) = 0, matching x0² - x10².
        /// </summary>
        public static DD11Scalar Multiply(DD11Scalar a, DD11Scalar b)
        {
            // The gradient uses only the inputs' constants and first derivatives, so the
            // initializer is complete before any second derivative is computed.
            var ret = new DD11Scalar(a.Constant * b.Constant)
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
            // These are cached first derivatives of both inputs, used in the cross terms a_i*b_j +
            // a_j*b_i. They are read from the inputs, not from ret.
            var b0 = b.D0;
            var a0 = a.D0;
            var b1 = b.D1;
            var a1 = a.D1;
            var b2 = b.D2;
            var a2 = a.D2;
            var b3 = b.D3;
            var a3 = a.D3;
            var b4 = b.D4;
            var a4 = a.D4;
            var b5 = b.D5;
            var a5 = a.D5;
            var b6 = b.D6;
            var a6 = a.D6;
            var b7 = b.D7;
            var a7 = a.D7;
            var b8 = b.D8;
            var a8 = a.D8;
            var b9 = b.D9;
            var a9 = a.D9;
            // Index 10 is the variable not present in the 10-variable type. Its pair a10/b10 is
            // needed only for the D10D10 diagonal; the other entries in column 10 read a.D10 and
            // b.D10 directly.
            var b10 = b.D10;
            var a10 = a.D10;
            // Row 0 now runs through D0D10, one entry longer than in the 10-variable version. The
            // formula for each existing entry is unchanged.
            ret.D0D0 = b.Constant * a.D0D0 + a.Constant * b.D0D0 + b0 * a.D0 + a0 * b.D0;
            ret.D0D1 = b.Constant * a.D0D1 + a.Constant * b.D0D1 + b0 * a.D1 + a0 * b.D1;
            ret.D0D2 = b.Constant * a.D0D2 + a.Constant * b.D0D2 + b0 * a.D2 + a0 * b.D2;
            ret.D0D3 = b.Constant * a.D0D3 + a.Constant * b.D0D3 + b0 * a.D3 + a0 * b.D3;
            ret.D0D4 = b.Constant * a.D0D4 + a.Constant * b.D0D4 + b0 * a.D4 + a0 * b.D4;
            ret.D0D5 = b.Constant * a.D0D5 + a.Constant * b.D0D5 + b0 * a.D5 + a0 * b.D5;
            ret.D0D6 = b.Constant * a.D0D6 + a.Constant * b.D0D6 + b0 * a.D6 + a0 * b.D6;
            ret.D0D7 = b.Constant * a.D0D7 + a.Constant * b.D0D7 + b0 * a.D7 + a0 * b.D7;
            ret.D0D8 = b.Constant * a.D0D8 + a.Constant * b.D0D8 + b0 * a.D8 + a0 * b.D8;
            ret.D0D9 = b.Constant * a.D0D9 + a.Constant * b.D0D9 + b0 * a.D9 + a0 * b.D9;
            // New column-10 entries follow the same rule: b_i*a_10 + a_i*b_10 joins the two input
            // Hessian entries scaled by the other operand's constant.
            ret.D0D10 = b.Constant * a.D0D10 + a.Constant * b.D0D10 + b0 * a.D10 + a0 * b.D10;
            ret.D1D1 = b.Constant * a.D1D1 + a.Constant * b.D1D1 + b1 * a.D1 + a1 * b.D1;
            ret.D1D2 = b.Constant * a.D1D2 + a.Constant * b.D1D2 + b1 * a.D2 + a1 * b.D2;
            ret.D1D3 = b.Constant * a.D1D3 + a.Constant * b.D1D3 + b1 * a.D3 + a1 * b.D3;
            ret.D1D4 = b.Constant * a.D1D4 + a.Constant * b.D1D4 + b1 * a.D4 + a1 * b.D4;
            ret.D1D5 = b.Constant * a.D1D5 + a.Constant * b.D1D5 + b1 * a.D5 + a1 * b.D5;
            ret.D1D6 = b.Constant * a.D1D6 + a.Constant * b.D1D6 + b1 * a.D6 + a1 * b.D6;
            ret.D1D7 = b.Constant * a.D1D7 + a.Constant * b.D1D7 + b1 * a.D7 + a1 * b.D7;
            ret.D1D8 = b.Constant * a.D1D8 + a.Constant * b.D1D8 + b1 * a.D8 + a1 * b.D8;
            ret.D1D9 = b.Constant * a.D1D9 + a.Constant * b.D1D9 + b1 * a.D9 + a1 * b.D9;
            ret.D1D10 = b.Constant * a.D1D10 + a.Constant * b.D1D10 + b1 * a.D10 + a1 * b.D10;
            ret.D2D2 = b.Constant * a.D2D2 + a.Constant * b.D2D2 + b2 * a.D2 + a2 * b.D2;
            ret.D2D3 = b.Constant * a.D2D3 + a.Constant * b.D2D3 + b2 * a.D3 + a2 * b.D3;
            ret.D2D4 = b.Constant * a.D2D4 + a.Constant * b.D2D4 + b2 * a.D4 + a2 * b.D4;
            ret.D2D5 = b.Constant * a.D2D5 + a.Constant * b.D2D5 + b2 * a.D5 + a2 * b.D5;
            ret.D2D6 = b.Constant * a.D2D6 + a.Constant * b.D2D6 + b2 * a.D6 + a2 * b.D6;
            ret.D2D7 = b.Constant * a.D2D7 + a.Constant * b.D2D7 + b2 * a.D7 + a2 * b.D7;
            ret.D2D8 = b.Constant * a.D2D8 + a.Constant * b.D2D8 + b2 * a.D8 + a2 * b.D8;
            ret.D2D9 = b.Constant * a.D2D9 + a.Constant * b.D2D9 + b2 * a.D9 + a2 * b.D9;
            ret.D2D10 = b.Constant * a.D2D10 + a.Constant * b.D2D10 + b2 * a.D10 + a2 * b.D10;
            ret.D3D3 = b.Constant * a.D3D3 + a.Constant * b.D3D3 + b3 * a.D3 + a3 * b.D3;
            ret.D3D4 = b.Constant * a.D3D4 + a.Constant * b.D3D4 + b3 * a.D4 + a3 * b.D4;
            ret.D3D5 = b.Constant * a.D3D5 + a.Constant * b.D3D5 + b3 * a.D5 + a3 * b.D5;
            ret.D3D6 = b.Constant * a.D3D6 + a.Constant * b.D3D6 + b3 * a.D6 + a3 * b.D6;
            ret.D3D7 = b.Constant * a.D3D7 + a.Constant * b.D3D7 + b3 * a.D7 + a3 * b.D7;
            ret.D3D8 = b.Constant * a.D3D8 + a.Constant * b.D3D8 + b3 * a.D8 + a3 * b.D8;
            ret.D3D9 = b.Constant * a.D3D9 + a.Constant * b.D3D9 + b3 * a.D9 + a3 * b.D9;
            ret.D3D10 = b.Constant * a.D3D10 + a.Constant * b.D3D10 + b3 * a.D10 + a3 * b.D10;
            ret.D4D4 = b.Constant * a.D4D4 + a.Constant * b.D4D4 + b4 * a.D4 + a4 * b.D4;
            ret.D4D5 = b.Constant * a.D4D5 + a.Constant * b.D4D5 + b4 * a.D5 + a4 * b.D5;
            ret.D4D6 = b.Constant * a.D4D6 + a.Constant * b.D4D6 + b4 * a.D6 + a4 * b.D6;
            ret.D4D7 = b.Constant * a.D4D7 + a.Constant * b.D4D7 + b4 * a.D7 + a4 * b.D7;
            ret.D4D8 = b.Constant * a.D4D8 + a.Constant * b.D4D8 + b4 * a.D8 + a4 * b.D8;
            ret.D4D9 = b.Constant * a.D4D9 + a.Constant * b.D4D9 + b4 * a.D9 + a4 * b.D9;
            ret.D4D10 = b.Constant * a.D4D10 + a.Constant * b.D4D10 + b4 * a.D10 + a4 * b.D10;
            ret.D5D5 = b.Constant * a.D5D5 + a.Constant * b.D5D5 + b5 * a.D5 + a5 * b.D5;
            ret.D5D6 = b.Constant * a.D5D6 + a.Constant * b.D5D6 + b5 * a.D6 + a5 * b.D6;
            ret.D5D7 = b.Constant * a.D5D7 + a.Constant * b.D5D7 + b5 * a.D7 + a5 * b.D7;
            ret.D5D8 = b.Constant * a.D5D8 + a.Constant * b.D5D8 + b5 * a.D8 + a5 * b.D8;
            ret.D5D9 = b.Constant * a.D5D9 + a.Constant * b.D5D9 + b5 * a.D9 + a5 * b.D9;
            ret.D5D10 = b.Constant * a.D5D10 + a.Constant * b.D5D10 + b5 * a.D10 + a5 * b.D10;
            ret.D6D6 = b.Constant * a.D6D6 + a.Constant * b.D6D6 + b6 * a.D6 + a6 * b.D6;
            ret.D6D7 = b.Constant * a.D6D7 + a.Constant * b.D6D7 + b6 * a.D7 + a6 * b.D7;
            ret.D6D8 = b.Constant * a.D6D8 + a.Constant * b.D6D8 + b6 * a.D8 + a6 * b.D8;
            ret.D6D9 = b.Constant * a.D6D9 + a.Constant * b.D6D9 + b6 * a.D9 + a6 * b.D9;
            ret.D6D10 = b.Constant * a.D6D10 + a.Constant * b.D6D10 + b6 * a.D10 + a6 * b.D10;
            ret.D7D7 = b.Constant * a.D7D7 + a.Constant * b.D7D7 + b7 * a.D7 + a7 * b.D7;
            ret.D7D8 = b.Constant * a.D7D8 + a.Constant * b.D7D8 + b7 * a.D8 + a7 * b.D8;
            ret.D7D9 = b.Constant * a.D7D9 + a.Constant * b.D7D9 + b7 * a.D9 + a7 * b.D9;
            ret.D7D10 = b.Constant * a.D7D10 + a.Constant * b.D7D10 + b7 * a.D10 + a7 * b.D10;
            ret.D8D8 = b.Constant * a.D8D8 + a.Constant * b.D8D8 + b8 * a.D8 + a8 * b.D8;
            ret.D8D9 = b.Constant * a.D8D9 + a.Constant * b.D8D9 + b8 * a.D9 + a8 * b.D9;
            ret.D8D10 = b.Constant * a.D8D10 + a.Constant * b.D8D10 + b8 * a.D10 + a8 * b.D10;
            ret.D9D9 = b.Constant * a.D9D9 + a.Constant * b.D9D9 + b9 * a.D9 + a9 * b.D9;
            ret.D9D10 = b.Constant * a.D9D10 + a.Constant * b.D9D10 + b9 * a.D10 + a9 * b.D10;
            // On the diagonal of the last variable, the cross terms reduce to 2*a.D10*b.D10.
            ret.D10D10 = b.Constant * a.D10D10 + a.Constant * b.D10D10 + b10 * a.D10 + a10 * b.D10;
            // All 66 second derivatives and 11 first derivatives are now set, and the new scalar
            // is returned with neither input modified.
            return ret;
        }


        /// <summary>
        /// Scales a DD12Scalar by a double on the left. Each of the 1 + 12 + 78 components is
        /// multiplied by a, since a constant factor has no derivatives of its own.
        /// </summary>
        public static DD12Scalar Multiply(double a, DD12Scalar b)
        {
            // Row i lists DiDi through DiD11, giving 12 + 11 + ... + 1 = 78 second-derivative
            // slots.
            return new DD12Scalar(a * b.Constant)
            {
                D0 = a * b.D0, D1 = a * b.D1, D2 = a * b.D2, D3 = a * b.D3, D4 = a * b.D4, D5 = a * b.D5, D6 = a * b.D6, D7 = a * b.D7, D8 = a * b.D8, D9 = a * b.D9, D10 = a * b.D10, D11 = a * b.D11,
                D0D0 = a * b.D0D0, D0D1 = a * b.D0D1, D0D2 = a * b.D0D2, D0D3 = a * b.D0D3, D0D4 = a * b.D0D4, D0D5 = a * b.D0D5, D0D6 = a * b.D0D6, D0D7 = a * b.D0D7, D0D8 = a * b.D0D8, D0D9 = a * b.D0D9, D0D10 = a * b.D0D10, D0D11 = a * b.D0D11,
                D1D1 = a * b.D1D1, D1D2 = a * b.D1D2, D1D3 = a * b.D1D3, D1D4 = a * b.D1D4, D1D5 = a * b.D1D5, D1D6 = a * b.D1D6, D1D7 = a * b.D1D7, D1D8 = a * b.D1D8, D1D9 = a * b.D1D9, D1D10 = a * b.D1D10, D1D11 = a * b.D1D11,
                D2D2 = a * b.D2D2, D2D3 = a * b.D2D3, D2D4 = a * b.D2D4, D2D5 = a * b.D2D5, D2D6 = a * b.D2D6, D2D7 = a * b.D2D7, D2D8 = a * b.D2D8, D2D9 = a * b.D2D9, D2D10 = a * b.D2D10, D2D11 = a * b.D2D11,
                D3D3 = a * b.D3D3, D3D4 = a * b.D3D4, D3D5 = a * b.D3D5, D3D6 = a * b.D3D6, D3D7 = a * b.D3D7, D3D8 = a * b.D3D8, D3D9 = a * b.D3D9, D3D10 = a * b.D3D10, D3D11 = a * b.D3D11,
                D4D4 = a * b.D4D4, D4D5 = a * b.D4D5, D4D6 = a * b.D4D6, D4D7 = a * b.D4D7, D4D8 = a * b.D4D8, D4D9 = a * b.D4D9, D4D10 = a * b.D4D10, D4D11 = a * b.D4D11,
                D5D5 = a * b.D5D5, D5D6 = a * b.D5D6, D5D7 = a * b.D5D7, D5D8 = a * b.D5D8, D5D9 = a * b.D5D9, D5D10 = a * b.D5D10, D5D11 = a * b.D5D11,
                D6D6 = a * b.D6D6, D6D7 = a * b.D6D7, D6D8 = a * b.D6D8, D6D9 = a * b.D6D9, D6D10 = a * b.D6D10, D6D11 = a * b.D6D11,
                D7D7 = a * b.D7D7, D7D8 = a * b.D7D8, D7D9 = a * b.D7D9, D7D10 = a * b.D7D10, D7D11 = a * b.D7D11,
                D8D8 = a * b.D8D8, D8D9 = a * b.D8D9, D8D10 = a * b.D8D10, D8D11 = a * b.D8D11,
                D9D9 = a * b.D9D9, D9D10 = a * b.D9D10, D9D11 = a * b.D9D11,
                D10D10 = a * b.D10D10, D10D11 = a * b.D10D11,
                D11D11 = a * b.D11D11,
            };
        }
        /// <summary>
        /// Scales a DD12Scalar by a double on the right. The results are identical to the left-hand
        /// overload because each slot is a single commutative multiplication.
        /// </summary>
        public static DD12Scalar Multiply(DD12Scalar a, double b)
        {
            // Every listed slot is b times the matching slot of a. For example, b = 0.5 halves the
            // value, the gradient and every second derivative, which keeps the Hessian symmetric
            // and stored in the same i <= j layout.
            return new DD12Scalar(a.Constant * b)
            {
                D0 = b * a.D0, D1 = b * a.D1, D2 = b * a.D2, D3 = b * a.D3, D4 = b * a.D4, D5 = b * a.D5, D6 = b * a.D6, D7 = b * a.D7, D8 = b * a.D8, D9 = b * a.D9, D10 = b * a.D10, D11 = b * a.D11,
                D0D0 = b * a.D0D0, D0D1 = b * a.D0D1, D0D2 = b * a.D0D2, D0D3 = b * a.D0D3, D0D4 = b * a.D0D4, D0D5 = b * a.D0D5, D0D6 = b * a.D0D6, D0D7 = b * a.D0D7, D0D8 = b * a.D0D8, D0D9 = b * a.D0D9, D0D10 = b * a.D0D10, D0D11 = b * a.D0D11,
                D1D1 = b * a.D1D1, D1D2 = b * a.D1D2, D1D3 = b * a.D1D3, D1D4 = b * a.D1D4, D1D5 = b * a.D1D5, D1D6 = b * a.D1D6, D1D7 = b * a.D1D7, D1D8 = b * a.D1D8, D1D9 = b * a.D1D9, D1D10 = b * a.D1D10, D1D11 = b * a.D1D11,
                D2D2 = b * a.D2D2, D2D3 = b * a.D2D3, D2D4 = b * a.D2D4, D2D5 = b * a.D2D5, D2D6 = b * a.D2D6, D2D7 = b * a.D2D7, D2D8 = b * a.D2D8, D2D9 = b * a.D2D9, D2D10 = b * a.D2D10, D2D11 = b * a.D2D11,
                D3D3 = b * a.D3D3, D3D4 = b * a.D3D4, D3D5 = b * a.D3D5, D3D6 = b * a.D3D6, D3D7 = b * a.D3D7, D3D8 = b * a.D3D8, D3D9 = b * a.D3D9, D3D10 = b * a.D3D10, D3D11 = b * a.D3D11,
                D4D4 = b * a.D4D4, D4D5 = b * a.D4D5, D4D6 = b * a.D4D6, D4D7 = b * a.D4D7, D4D8 = b * a.D4D8, D4D9 = b * a.D4D9, D4D10 = b * a.D4D10, D4D11 = b * a.D4D11,
                D5D5 = b * a.D5D5, D5D6 = b * a.D5D6, D5D7 = b * a.D5D7, D5D8 = b * a.D5D8, D5D9 = b * a.D5D9, D5D10 = b * a.D5D10, D5D11 = b * a.D5D11,
                D6D6 = b * a.D6D6, D6D7 = b * a.D6D7, D6D8 = b * a.D6D8, D6D9 = b * a.D6D9, D6D10 = b * a.D6D10, D6D11 = b * a.D6D11,
                D7D7 = b * a.D7D7, D7D8 = b * a.D7D8, D7D9 = b * a.D7D9, D7D10 = b * a.D7D10, D7D11 = b * a.D7D11,
                D8D8 = b * a.D8D8, D8D9 = b * a.D8D9, D8D10 = b * a.D8D10, D8D11 = b * a.D8D11,
                D9D9 = b * a.D9D9, D9D10 = b * a.D9D10, D9D11 = b * a.D9D11,
                D10D10 = b * a.D10D10, D10D11 = b * a.D10D11,
                D11D11 = b * a.D11D11,
            };
        }
    }
}

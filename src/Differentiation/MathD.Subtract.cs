/*
 * Subtraction overloads for MathD, grouped by scalar type, each building a new result from the
 * type's one-argument constructor, which receives the Constant part, and an object initializer
 * that sets every D field. Subtraction is linear, so no field depends on any other: Constant is
 * always the difference of the two Constants. Each D field is subtracted entry by entry, negated,
 * or copied, depending on which operand is a plain double. A double operand has no D fields, so it
 * behaves as if all of them were zero. The methods share no state and write only to the value they
 * return.
 */
namespace EQlib.Differentiation
{
    public static partial class MathD
    {
        /// <summary>
        /// D10Scalar minus a plain double: only Constant shifts by b, and all ten fields D0 through
        /// D9 are taken from a unchanged, since b contributes nothing to them. Example: a.Constant
        /// = 4, a.D3 = 0.5, b = 1.5 gives Constant 2.5 with D3 still 0.5.
        /// </summary>
        public static D10Scalar Subtract(D10Scalar a, double b)
        {
            // The constructor argument is the only place b enters. With b = 0 the result equals a
            // field for field. If a.Constant and b are both infinite with the same sign, the IEEE
            // 754 difference is NaN, while the copied fields keep their values.
            return new D10Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D7 = a.D7, 
                D8 = a.D8, 
                D9 = a.D9, 
            };
        }

        /// <summary>
        /// D10Scalar minus D10Scalar: Constant and each of D0 through D9 are subtracted pairwise,
        /// and no field mixes with another. Example: a.D5 = 7, b.D5 = 2 gives D5 = 5.
        /// </summary>
        public static D10Scalar Subtract(D10Scalar a, D10Scalar b)
        {
            // Operand order matters, because every field is a minus b, so swapping the arguments
            // negates the whole result. Subtract(x, x) gives zero in every field when the values
            // are finite. A NaN in either operand affects only the field it sits in.
            return new D10Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D7 = a.D7 - b.D7, 
                D8 = a.D8 - b.D8, 
                D9 = a.D9 - b.D9, 
            };
        }

        /// <summary>
        /// Plain double minus D11Scalar: Constant is a − b.Constant, and all eleven fields D0
        /// through D10 are b's values negated, because a acts as zero in them. Example: a = 5,
        /// b.Constant = 2, b.D0 = 3 gives Constant 3 and D0 = −3.
        /// </summary>
        public static D11Scalar Subtract(double a, D11Scalar b)
        {
            // Unary minus is used here, not 0 − b.Di. The two differ only at zero, where −0.0
            // results instead of +0.0. They compare equal with ==, but a later division by that
            // field yields −∞ rather than +∞.
            return new D11Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D6 = -b.D6, 
                D7 = -b.D7, 
                D8 = -b.D8, 
                D9 = -b.D9, 
                D10 = -b.D10, 
            };
        }

        /// <summary>
        /// D11Scalar minus double: the shape matches the D10Scalar version with one more field,
        /// D10. Only Constant changes, and all eleven other fields are copied from a.
        /// </summary>
        public static D11Scalar Subtract(D11Scalar a, double b)
        {
            // Example: a.Constant = 1e308 and b = −1e308 overflow Constant to +∞ without an
            // exception, since double arithmetic does not throw. D0 through D10 stay as they are
            // in a.
            return new D11Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D7 = a.D7, 
                D8 = a.D8, 
                D9 = a.D9, 
                D10 = a.D10, 
            };
        }

        /// <summary>
        /// D11Scalar minus D11Scalar: twelve stored values, Constant plus D0 through D10, are
        /// subtracted position by position, with nothing combined across positions.
        /// </summary>
        public static D11Scalar Subtract(D11Scalar a, D11Scalar b)
        {
            // Example: a with Constant 3 and D10 1, minus b with Constant 1 and D10 4, gives
            // Constant 2 and D10 −3. A new instance is built, so a and b are only read.
            return new D11Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D7 = a.D7 - b.D7, 
                D8 = a.D8 - b.D8, 
                D9 = a.D9 - b.D9, 
                D10 = a.D10 - b.D10, 
            };
        }

        /// <summary>
        /// Double minus D12Scalar: the double changes only Constant, and all twelve fields D0
        /// through D11 are b's values with the sign flipped. Example: a = 0, b.Constant = 2, b.D11
        /// = −1 gives Constant −2 and D11 = 1.
        /// </summary>
        public static D12Scalar Subtract(double a, D12Scalar b)
        {
            // With a = 0 the result is a full negation of b. If b.Constant is +0.0, Constant comes
            // out as +0.0, but any D field that is +0.0 in b becomes −0.0.
            return new D12Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D6 = -b.D6, 
                D7 = -b.D7, 
                D8 = -b.D8, 
                D9 = -b.D9, 
                D10 = -b.D10, 
                D11 = -b.D11, 
            };
        }

        /// <summary>
        /// D12Scalar minus double: the twelve fields D0 through D11 are copied as they stand, and
        /// only Constant is reduced by b.
        /// </summary>
        public static D12Scalar Subtract(D12Scalar a, double b)
        {
            // Example: a.Constant = 10, b = 2.5 gives 7.5, and a.D7 = −4 stays −4. A NaN in b
            // makes Constant NaN but leaves every D field untouched.
            return new D12Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D7 = a.D7, 
                D8 = a.D8, 
                D9 = a.D9, 
                D10 = a.D10, 
                D11 = a.D11, 
            };
        }

        /// <summary>
        /// D12Scalar minus D12Scalar: thirteen pairwise differences, Constant and D0 through D11,
        /// each independent of the others.
        /// </summary>
        public static D12Scalar Subtract(D12Scalar a, D12Scalar b)
        {
            // Example: a.D0 = 1, b.D0 = 1 gives D0 = 0, and a.D11 = 0.25, b.D11 = −0.75 gives D11
            // = 1.
            return new D12Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D7 = a.D7 - b.D7, 
                D8 = a.D8 - b.D8, 
                D9 = a.D9 - b.D9, 
                D10 = a.D10 - b.D10, 
                D11 = a.D11 - b.D11, 
            };
        }

        /// <summary>
        /// The DD types hold two groups of fields: single-index ones (D0, D1, …) and paired-index
        /// ones (D0D0, D0D1, …). Subtraction treats both groups alike, entry by entry. DD1Scalar
        /// has only D0 and D0D0, and here both are negated from b while Constant is a − b.Constant.
        /// </summary>
        public static DD1Scalar Subtract(double a, DD1Scalar b)
        {
            // Example: a = 1, b.Constant = 4, b.D0 = 2, b.D0D0 = −6 gives Constant −3, D0 = −2 and
            // D0D0 = 6.
            return new DD1Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D0D0 = -b.D0D0, 
            };
        }

        /// <summary>
        /// DD1Scalar minus double: D0 and D0D0 are copied from a, so the result differs from a only
        /// in Constant.
        /// </summary>
        public static DD1Scalar Subtract(DD1Scalar a, double b)
        {
            // Example: a.Constant = 0.1 and b = 0.1 give exactly 0.0, because a finite double
            // minus itself is zero in IEEE 754 arithmetic.
            return new DD1Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D0D0 = a.D0D0, 
            };
        }

        /// <summary>
        /// DD1Scalar minus DD1Scalar: Constant, D0 and D0D0 are each subtracted, and the paired
        /// field follows the same rule as the single one.
        /// </summary>
        public static DD1Scalar Subtract(DD1Scalar a, DD1Scalar b)
        {
            // Example: taking Constant, D0 and D0D0 in that order, a = (2, 3, 5) minus b = (1, 1,
            // 1) gives (1, 2, 4).
            return new DD1Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D0D0 = a.D0D0 - b.D0D0, 
            };
        }

        /// <summary>
        /// DD2Scalar has two single-index fields and three paired ones: D0D0, D0D1 and D1D1. A pair
        /// appears only with its first index not above its second, so there is no D1D0. Double
        /// minus DD2Scalar negates all five.
        /// </summary>
        public static DD2Scalar Subtract(double a, DD2Scalar b)
        {
            // Example: a = 3, b.Constant = 1, b.D0D1 = 2 gives Constant 2 and D0D1 = −2. The pair
            // has one slot, so no mirrored field is written.
            return new DD2Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D1D1 = -b.D1D1, 
            };
        }

        /// <summary>
        /// DD2Scalar minus double: the five D fields are copied and only Constant moves.
        /// </summary>
        public static DD2Scalar Subtract(DD2Scalar a, double b)
        {
            // Example: a.Constant = −1 and b = −1 give Constant 0, while D0, D1, D0D0, D0D1 and
            // D1D1 stay as they are in a.
            return new DD2Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D1D1 = a.D1D1, 
            };
        }

        /// <summary>
        /// DD2Scalar minus DD2Scalar: six differences in total, Constant plus the five D fields.
        /// D0D1 from a is matched only against D0D1 from b.
        /// </summary>
        public static DD2Scalar Subtract(DD2Scalar a, DD2Scalar b)
        {
            // Example: a.D1D1 = 9, b.D1D1 = 4 gives D1D1 = 5, whatever the other fields hold.
            return new DD2Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D1D1 = a.D1D1 - b.D1D1, 
            };
        }

        /// <summary>
        /// DD3Scalar adds index 2, giving three single fields and six paired ones from D0D0 to
        /// D2D2, with the first index never above the second. Double minus DD3Scalar negates all
        /// nine.
        /// </summary>
        public static DD3Scalar Subtract(double a, DD3Scalar b)
        {
            // The initializer lists the fields by first index, then by second. This order has no
            // effect on the values, since each field reads only its own counterpart in b.
            return new DD3Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D2D2 = -b.D2D2, 
            };
        }

        /// <summary>
        /// DD3Scalar minus double: all nine D fields are copied from a, because subtracting a plain
        /// double never touches them.
        /// </summary>
        public static DD3Scalar Subtract(DD3Scalar a, double b)
        {
            // Example: a.Constant = 2, b = 5 gives Constant −3, while a.D0D2 = 1.5 stays 1.5.
            return new DD3Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D2D2 = a.D2D2, 
            };
        }

        /// <summary>
        /// DD3Scalar minus DD3Scalar: ten pairwise differences, Constant and nine D fields.
        /// </summary>
        public static DD3Scalar Subtract(DD3Scalar a, DD3Scalar b)
        {
            // Example: a.D1D2 = 0 and b.D1D2 = 0 give +0.0, and a.D2D2 = 1, b.D2D2 = 3 give −2.
            return new DD3Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D2D2 = a.D2D2 - b.D2D2, 
            };
        }

        /// <summary>
        /// DD4Scalar has four single fields, D0 through D3, and ten paired ones, for 4 + 4·5/2 = 14
        /// D fields, all negated here. Constant is a − b.Constant.
        /// </summary>
        public static DD4Scalar Subtract(double a, DD4Scalar b)
        {
            // Example: a = 0, b.D3D3 = 2 gives D3D3 = −2. The value of a never reaches any D
            // field.
            return new DD4Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D3D3 = -b.D3D3, 
            };
        }

        /// <summary>
        /// DD4Scalar minus double: the fourteen D fields are copied from a, and only Constant is
        /// reduced by b.
        /// </summary>
        public static DD4Scalar Subtract(DD4Scalar a, double b)
        {
            // Any field left out of an initializer is set only by the constructor, so each
            // overload must list every D field of its type. A field added to DD4Scalar needs an
            // entry in all three DD4Scalar overloads.
            return new DD4Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D3D3 = a.D3D3, 
            };
        }

        /// <summary>
        /// DD4Scalar minus DD4Scalar: fifteen differences, Constant plus fourteen D fields.
        /// </summary>
        public static DD4Scalar Subtract(DD4Scalar a, DD4Scalar b)
        {
            // Example: a.D0D3 = 4, b.D0D3 = 1.5 gives D0D3 = 2.5.
            return new DD4Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D3D3 = a.D3D3 - b.D3D3, 
            };
        }

        /// <summary>
        /// DD5Scalar has five single fields and fifteen paired ones, twenty D fields in all. Double
        /// minus DD5Scalar negates all of them.
        /// </summary>
        public static DD5Scalar Subtract(double a, DD5Scalar b)
        {
            // Example: a = 1, b.Constant = 1 gives Constant 0, and b.D2D4 = −0.5 gives D2D4 = 0.5.
            return new DD5Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D0D4 = -b.D0D4, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D1D4 = -b.D1D4, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D2D4 = -b.D2D4, 
                D3D3 = -b.D3D3, 
                D3D4 = -b.D3D4, 
                D4D4 = -b.D4D4, 
            };
        }

        /// <summary>
        /// DD5Scalar minus double: all twenty D fields are copied, and only Constant changes.
        /// </summary>
        public static DD5Scalar Subtract(DD5Scalar a, double b)
        {
            // Example: a.Constant = 6, b = 6.5 gives Constant −0.5, with every D field as it is in
            // a.
            return new DD5Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D0D4 = a.D0D4, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D1D4 = a.D1D4, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D2D4 = a.D2D4, 
                D3D3 = a.D3D3, 
                D3D4 = a.D3D4, 
                D4D4 = a.D4D4, 
            };
        }

        /// <summary>
        /// DD5Scalar minus DD5Scalar: twenty-one differences, Constant plus twenty D fields.
        /// </summary>
        public static DD5Scalar Subtract(DD5Scalar a, DD5Scalar b)
        {
            // Example: a.D3D4 = 2 and b.D3D4 = 2 give 0. If a.D4D4 and b.D4D4 are both +∞, D4D4
            // becomes NaN, and only that field is affected.
            return new DD5Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D0D4 = a.D0D4 - b.D0D4, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D1D4 = a.D1D4 - b.D1D4, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D2D4 = a.D2D4 - b.D2D4, 
                D3D3 = a.D3D3 - b.D3D3, 
                D3D4 = a.D3D4 - b.D3D4, 
                D4D4 = a.D4D4 - b.D4D4, 
            };
        }

        /// <summary>
        /// DD6Scalar has six single fields and twenty-one paired ones, twenty-seven D fields in
        /// all, each negated from b.
        /// </summary>
        public static DD6Scalar Subtract(double a, DD6Scalar b)
        {
            // Example: a = 2, b.Constant = 0.5, b.D5D5 = 3 gives Constant 1.5 and D5D5 = −3.
            return new DD6Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D0D4 = -b.D0D4, 
                D0D5 = -b.D0D5, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D1D4 = -b.D1D4, 
                D1D5 = -b.D1D5, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D2D4 = -b.D2D4, 
                D2D5 = -b.D2D5, 
                D3D3 = -b.D3D3, 
                D3D4 = -b.D3D4, 
                D3D5 = -b.D3D5, 
                D4D4 = -b.D4D4, 
                D4D5 = -b.D4D5, 
                D5D5 = -b.D5D5, 
            };
        }

        /// <summary>
        /// DD6Scalar minus double: all twenty-seven D fields are copied from a.
        /// </summary>
        public static DD6Scalar Subtract(DD6Scalar a, double b)
        {
            // Example: b = 0 returns a new value equal to a field for field, while a itself is
            // left as it was.
            return new DD6Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D0D4 = a.D0D4, 
                D0D5 = a.D0D5, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D1D4 = a.D1D4, 
                D1D5 = a.D1D5, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D2D4 = a.D2D4, 
                D2D5 = a.D2D5, 
                D3D3 = a.D3D3, 
                D3D4 = a.D3D4, 
                D3D5 = a.D3D5, 
                D4D4 = a.D4D4, 
                D4D5 = a.D4D5, 
                D5D5 = a.D5D5, 
            };
        }

        /// <summary>
        /// DD6Scalar minus DD6Scalar: twenty-eight differences, Constant plus twenty-seven D
        /// fields.
        /// </summary>
        public static DD6Scalar Subtract(DD6Scalar a, DD6Scalar b)
        {
            // Example: a.D1D5 = 10, b.D1D5 = −2 gives D1D5 = 12.
            return new DD6Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D0D4 = a.D0D4 - b.D0D4, 
                D0D5 = a.D0D5 - b.D0D5, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D1D4 = a.D1D4 - b.D1D4, 
                D1D5 = a.D1D5 - b.D1D5, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D2D4 = a.D2D4 - b.D2D4, 
                D2D5 = a.D2D5 - b.D2D5, 
                D3D3 = a.D3D3 - b.D3D3, 
                D3D4 = a.D3D4 - b.D3D4, 
                D3D5 = a.D3D5 - b.D3D5, 
                D4D4 = a.D4D4 - b.D4D4, 
                D4D5 = a.D4D5 - b.D4D5, 
                D5D5 = a.D5D5 - b.D5D5, 
            };
        }

        /// <summary>
        /// DD7Scalar has seven single fields and twenty-eight paired ones, thirty-five D fields in
        /// all, each negated from b.
        /// </summary>
        public static DD7Scalar Subtract(double a, DD7Scalar b)
        {
            // Example: b.D0D6 = 1 gives D0D6 = −1. A NaN in a makes only Constant NaN, because a
            // enters no other field.
            return new DD7Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D6 = -b.D6, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D0D4 = -b.D0D4, 
                D0D5 = -b.D0D5, 
                D0D6 = -b.D0D6, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D1D4 = -b.D1D4, 
                D1D5 = -b.D1D5, 
                D1D6 = -b.D1D6, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D2D4 = -b.D2D4, 
                D2D5 = -b.D2D5, 
                D2D6 = -b.D2D6, 
                D3D3 = -b.D3D3, 
                D3D4 = -b.D3D4, 
                D3D5 = -b.D3D5, 
                D3D6 = -b.D3D6, 
                D4D4 = -b.D4D4, 
                D4D5 = -b.D4D5, 
                D4D6 = -b.D4D6, 
                D5D5 = -b.D5D5, 
                D5D6 = -b.D5D6, 
                D6D6 = -b.D6D6, 
            };
        }

        /// <summary>
        /// DD7Scalar minus double: all thirty-five D fields are copied from a.
        /// </summary>
        public static DD7Scalar Subtract(DD7Scalar a, double b)
        {
            // Example: a.Constant = 3, b = 1 gives Constant 2, and a.D6D6 = 8 is kept as 8.
            return new DD7Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D0D4 = a.D0D4, 
                D0D5 = a.D0D5, 
                D0D6 = a.D0D6, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D1D4 = a.D1D4, 
                D1D5 = a.D1D5, 
                D1D6 = a.D1D6, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D2D4 = a.D2D4, 
                D2D5 = a.D2D5, 
                D2D6 = a.D2D6, 
                D3D3 = a.D3D3, 
                D3D4 = a.D3D4, 
                D3D5 = a.D3D5, 
                D3D6 = a.D3D6, 
                D4D4 = a.D4D4, 
                D4D5 = a.D4D5, 
                D4D6 = a.D4D6, 
                D5D5 = a.D5D5, 
                D5D6 = a.D5D6, 
                D6D6 = a.D6D6, 
            };
        }

        /// <summary>
        /// DD7Scalar minus DD7Scalar: thirty-six differences, Constant plus thirty-five D fields.
        /// </summary>
        public static DD7Scalar Subtract(DD7Scalar a, DD7Scalar b)
        {
            // Example: a.D2D6 = 0.5, b.D2D6 = 0.25 gives D2D6 = 0.25.
            return new DD7Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D0D4 = a.D0D4 - b.D0D4, 
                D0D5 = a.D0D5 - b.D0D5, 
                D0D6 = a.D0D6 - b.D0D6, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D1D4 = a.D1D4 - b.D1D4, 
                D1D5 = a.D1D5 - b.D1D5, 
                D1D6 = a.D1D6 - b.D1D6, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D2D4 = a.D2D4 - b.D2D4, 
                D2D5 = a.D2D5 - b.D2D5, 
                D2D6 = a.D2D6 - b.D2D6, 
                D3D3 = a.D3D3 - b.D3D3, 
                D3D4 = a.D3D4 - b.D3D4, 
                D3D5 = a.D3D5 - b.D3D5, 
                D3D6 = a.D3D6 - b.D3D6, 
                D4D4 = a.D4D4 - b.D4D4, 
                D4D5 = a.D4D5 - b.D4D5, 
                D4D6 = a.D4D6 - b.D4D6, 
                D5D5 = a.D5D5 - b.D5D5, 
                D5D6 = a.D5D6 - b.D5D6, 
                D6D6 = a.D6D6 - b.D6D6, 
            };
        }

        /// <summary>
        /// DD8Scalar has eight single fields and thirty-six paired ones, forty-four D fields in
        /// all, each negated from b.
        /// </summary>
        public static DD8Scalar Subtract(double a, DD8Scalar b)
        {
            // Example: a = 4, b.Constant = 4, b.D7 = 0 gives Constant +0.0 but D7 = −0.0, as in
            // the other double-minus overloads.
            return new DD8Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D6 = -b.D6, 
                D7 = -b.D7, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D0D4 = -b.D0D4, 
                D0D5 = -b.D0D5, 
                D0D6 = -b.D0D6, 
                D0D7 = -b.D0D7, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D1D4 = -b.D1D4, 
                D1D5 = -b.D1D5, 
                D1D6 = -b.D1D6, 
                D1D7 = -b.D1D7, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D2D4 = -b.D2D4, 
                D2D5 = -b.D2D5, 
                D2D6 = -b.D2D6, 
                D2D7 = -b.D2D7, 
                D3D3 = -b.D3D3, 
                D3D4 = -b.D3D4, 
                D3D5 = -b.D3D5, 
                D3D6 = -b.D3D6, 
                D3D7 = -b.D3D7, 
                D4D4 = -b.D4D4, 
                D4D5 = -b.D4D5, 
                D4D6 = -b.D4D6, 
                D4D7 = -b.D4D7, 
                D5D5 = -b.D5D5, 
                D5D6 = -b.D5D6, 
                D5D7 = -b.D5D7, 
                D6D6 = -b.D6D6, 
                D6D7 = -b.D6D7, 
                D7D7 = -b.D7D7, 
            };
        }

        /// <summary>
        /// DD8Scalar minus double: all forty-four D fields are copied from a.
        /// </summary>
        public static DD8Scalar Subtract(DD8Scalar a, double b)
        {
            // Example: a.Constant = 1, b = 3 gives Constant −2, and a.D4D7 = 0.125 stays 0.125.
            return new DD8Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D7 = a.D7, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D0D4 = a.D0D4, 
                D0D5 = a.D0D5, 
                D0D6 = a.D0D6, 
                D0D7 = a.D0D7, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D1D4 = a.D1D4, 
                D1D5 = a.D1D5, 
                D1D6 = a.D1D6, 
                D1D7 = a.D1D7, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D2D4 = a.D2D4, 
                D2D5 = a.D2D5, 
                D2D6 = a.D2D6, 
                D2D7 = a.D2D7, 
                D3D3 = a.D3D3, 
                D3D4 = a.D3D4, 
                D3D5 = a.D3D5, 
                D3D6 = a.D3D6, 
                D3D7 = a.D3D7, 
                D4D4 = a.D4D4, 
                D4D5 = a.D4D5, 
                D4D6 = a.D4D6, 
                D4D7 = a.D4D7, 
                D5D5 = a.D5D5, 
                D5D6 = a.D5D6, 
                D5D7 = a.D5D7, 
                D6D6 = a.D6D6, 
                D6D7 = a.D6D7, 
                D7D7 = a.D7D7, 
            };
        }

        /// <summary>
        /// DD8Scalar minus DD8Scalar: forty-five differences, Constant plus forty-four D fields.
        /// </summary>
        public static DD8Scalar Subtract(DD8Scalar a, DD8Scalar b)
        {
            // Example: a.D7D7 = 1, b.D7D7 = 5 gives D7D7 = −4, and a.D0 = b.D0 = 2 gives D0 = 0.
            return new DD8Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D7 = a.D7 - b.D7, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D0D4 = a.D0D4 - b.D0D4, 
                D0D5 = a.D0D5 - b.D0D5, 
                D0D6 = a.D0D6 - b.D0D6, 
                D0D7 = a.D0D7 - b.D0D7, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D1D4 = a.D1D4 - b.D1D4, 
                D1D5 = a.D1D5 - b.D1D5, 
                D1D6 = a.D1D6 - b.D1D6, 
                D1D7 = a.D1D7 - b.D1D7, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D2D4 = a.D2D4 - b.D2D4, 
                D2D5 = a.D2D5 - b.D2D5, 
                D2D6 = a.D2D6 - b.D2D6, 
                D2D7 = a.D2D7 - b.D2D7, 
                D3D3 = a.D3D3 - b.D3D3, 
                D3D4 = a.D3D4 - b.D3D4, 
                D3D5 = a.D3D5 - b.D3D5, 
                D3D6 = a.D3D6 - b.D3D6, 
                D3D7 = a.D3D7 - b.D3D7, 
                D4D4 = a.D4D4 - b.D4D4, 
                D4D5 = a.D4D5 - b.D4D5, 
                D4D6 = a.D4D6 - b.D4D6, 
                D4D7 = a.D4D7 - b.D4D7, 
                D5D5 = a.D5D5 - b.D5D5, 
                D5D6 = a.D5D6 - b.D5D6, 
                D5D7 = a.D5D7 - b.D5D7, 
                D6D6 = a.D6D6 - b.D6D6, 
                D6D7 = a.D6D7 - b.D6D7, 
                D7D7 = a.D7D7 - b.D7D7, 
            };
        }

        /// <summary>
        /// DD9Scalar has nine single fields and forty-five paired ones, fifty-four D fields in all,
        /// each negated from b.
        /// </summary>
        public static DD9Scalar Subtract(double a, DD9Scalar b)
        {
            // Example: a = 10, b.Constant = 7, b.D8D8 = −2 gives Constant 3 and D8D8 = 2.
            return new DD9Scalar(
                a - b.Constant)
            {
                D0 = -b.D0, 
                D1 = -b.D1, 
                D2 = -b.D2, 
                D3 = -b.D3, 
                D4 = -b.D4, 
                D5 = -b.D5, 
                D6 = -b.D6, 
                D7 = -b.D7, 
                D8 = -b.D8, 
                D0D0 = -b.D0D0, 
                D0D1 = -b.D0D1, 
                D0D2 = -b.D0D2, 
                D0D3 = -b.D0D3, 
                D0D4 = -b.D0D4, 
                D0D5 = -b.D0D5, 
                D0D6 = -b.D0D6, 
                D0D7 = -b.D0D7, 
                D0D8 = -b.D0D8, 
                D1D1 = -b.D1D1, 
                D1D2 = -b.D1D2, 
                D1D3 = -b.D1D3, 
                D1D4 = -b.D1D4, 
                D1D5 = -b.D1D5, 
                D1D6 = -b.D1D6, 
                D1D7 = -b.D1D7, 
                D1D8 = -b.D1D8, 
                D2D2 = -b.D2D2, 
                D2D3 = -b.D2D3, 
                D2D4 = -b.D2D4, 
                D2D5 = -b.D2D5, 
                D2D6 = -b.D2D6, 
                D2D7 = -b.D2D7, 
                D2D8 = -b.D2D8, 
                D3D3 = -b.D3D3, 
                D3D4 = -b.D3D4, 
                D3D5 = -b.D3D5, 
                D3D6 = -b.D3D6, 
                D3D7 = -b.D3D7, 
                D3D8 = -b.D3D8, 
                D4D4 = -b.D4D4, 
                D4D5 = -b.D4D5, 
                D4D6 = -b.D4D6, 
                D4D7 = -b.D4D7, 
                D4D8 = -b.D4D8, 
                D5D5 = -b.D5D5, 
                D5D6 = -b.D5D6, 
                D5D7 = -b.D5D7, 
                D5D8 = -b.D5D8, 
                D6D6 = -b.D6D6, 
                D6D7 = -b.D6D7, 
                D6D8 = -b.D6D8, 
                D7D7 = -b.D7D7, 
                D7D8 = -b.D7D8, 
                D8D8 = -b.D8D8, 
            };
        }

        /// <summary>
        /// DD9Scalar minus double: all fifty-four D fields are copied from a, and only Constant is
        /// reduced by b.
        /// </summary>
        public static DD9Scalar Subtract(DD9Scalar a, double b)
        {
            // Example: a.Constant = 0.5, b = −0.5 gives Constant 1.0, and a.D3D8 = 6 is unchanged.
            return new DD9Scalar(
                a.Constant - b)
            {
                D0 = a.D0, 
                D1 = a.D1, 
                D2 = a.D2, 
                D3 = a.D3, 
                D4 = a.D4, 
                D5 = a.D5, 
                D6 = a.D6, 
                D7 = a.D7, 
                D8 = a.D8, 
                D0D0 = a.D0D0, 
                D0D1 = a.D0D1, 
                D0D2 = a.D0D2, 
                D0D3 = a.D0D3, 
                D0D4 = a.D0D4, 
                D0D5 = a.D0D5, 
                D0D6 = a.D0D6, 
                D0D7 = a.D0D7, 
                D0D8 = a.D0D8, 
                D1D1 = a.D1D1, 
                D1D2 = a.D1D2, 
                D1D3 = a.D1D3, 
                D1D4 = a.D1D4, 
                D1D5 = a.D1D5, 
                D1D6 = a.D1D6, 
                D1D7 = a.D1D7, 
                D1D8 = a.D1D8, 
                D2D2 = a.D2D2, 
                D2D3 = a.D2D3, 
                D2D4 = a.D2D4, 
                D2D5 = a.D2D5, 
                D2D6 = a.D2D6, 
                D2D7 = a.D2D7, 
                D2D8 = a.D2D8, 
                D3D3 = a.D3D3, 
                D3D4 = a.D3D4, 
                D3D5 = a.D3D5, 
                D3D6 = a.D3D6, 
                D3D7 = a.D3D7, 
                D3D8 = a.D3D8, 
                D4D4 = a.D4D4, 
                D4D5 = a.D4D5, 
                D4D6 = a.D4D6, 
                D4D7 = a.D4D7, 
                D4D8 = a.D4D8, 
                D5D5 = a.D5D5, 
                D5D6 = a.D5D6, 
                D5D7 = a.D5D7, 
                D5D8 = a.D5D8, 
                D6D6 = a.D6D6, 
                D6D7 = a.D6D7, 
                D6D8 = a.D6D8, 
                D7D7 = a.D7D7, 
                D7D8 = a.D7D8, 
                D8D8 = a.D8D8, 
            };
        }

        /// <summary>
        /// DD9Scalar minus DD9Scalar: fifty-five differences, Constant plus fifty-four D fields,
        /// with every paired field matched by its exact name in b.
        /// </summary>
        public static DD9Scalar Subtract(DD9Scalar a, DD9Scalar b)
        {
            // Example: a.D0D8 = 3, b.D0D8 = 1 gives D0D8 = 2, and a.D8 = 1e308, b.D8 = −1e308
            // gives D8 = +∞ without an exception.
            return new DD9Scalar(
                a.Constant - b.Constant)
            {
                D0 = a.D0 - b.D0, 
                D1 = a.D1 - b.D1, 
                D2 = a.D2 - b.D2, 
                D3 = a.D3 - b.D3, 
                D4 = a.D4 - b.D4, 
                D5 = a.D5 - b.D5, 
                D6 = a.D6 - b.D6, 
                D7 = a.D7 - b.D7, 
                D8 = a.D8 - b.D8, 
                D0D0 = a.D0D0 - b.D0D0, 
                D0D1 = a.D0D1 - b.D0D1, 
                D0D2 = a.D0D2 - b.D0D2, 
                D0D3 = a.D0D3 - b.D0D3, 
                D0D4 = a.D0D4 - b.D0D4, 
                D0D5 = a.D0D5 - b.D0D5, 
                D0D6 = a.D0D6 - b.D0D6, 
                D0D7 = a.D0D7 - b.D0D7, 
                D0D8 = a.D0D8 - b.D0D8, 
                D1D1 = a.D1D1 - b.D1D1, 
                D1D2 = a.D1D2 - b.D1D2, 
                D1D3 = a.D1D3 - b.D1D3, 
                D1D4 = a.D1D4 - b.D1D4, 
                D1D5 = a.D1D5 - b.D1D5, 
                D1D6 = a.D1D6 - b.D1D6, 
                D1D7 = a.D1D7 - b.D1D7, 
                D1D8 = a.D1D8 - b.D1D8, 
                D2D2 = a.D2D2 - b.D2D2, 
                D2D3 = a.D2D3 - b.D2D3, 
                D2D4 = a.D2D4 - b.D2D4, 
                D2D5 = a.D2D5 - b.D2D5, 
                D2D6 = a.D2D6 - b.D2D6, 
                D2D7 = a.D2D7 - b.D2D7, 
                D2D8 = a.D2D8 - b.D2D8, 
                D3D3 = a.D3D3 - b.D3D3, 
                D3D4 = a.D3D4 - b.D3D4, 
                D3D5 = a.D3D5 - b.D3D5, 
                D3D6 = a.D3D6 - b.D3D6, 
                D3D7 = a.D3D7 - b.D3D7, 
                D3D8 = a.D3D8 - b.D3D8, 
                D4D4 = a.D4D4 - b.D4D4, 
                D4D5 = a.D4D5 - b.D4D5, 
                D4D6 = a.D4D6 - b.D4D6, 
                D4D7 = a.D4D7 - b.D4D7, 
                D4D8 = a.D4D8 - b.D4D8, 
                D5D5 = a.D5D5 - b.D5D5, 
                D5D6 = a.D5D6 - b.D5D6, 
                D5D7 = a.D5D7 - b.D5D7, 
                D5D8 = a.D5D8 - b.D5D8, 
                D6D6 = a.D6D6 - b.D6D6, 
                D6D7 = a.D6D7 - b.D6D7, 
                D6D8 = a.D6D8 - b.D6D8, 
                D7D7 = a.D7D7 - b.D7D7, 
                D7D8 = a.D7D8 - b.D7D8, 
                D8D8 = a.D8D8 - b.D8D8, 
            };
        }
    }
}

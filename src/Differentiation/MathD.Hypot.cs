/*
 * Computes the Euclidean length sqrt(a² + b²) or sqrt(a² + b² + c²) for arguments that mix plain
 * doubles with differentiable scalar types, and returns a result of that scalar type. Each
 * overload evaluates the length r from the operands' Constant values, works out the partial
 * derivatives of r with respect to each non-double operand, and passes value, partials and
 * operands to that type's Forward method, which builds the result. The D11Scalar and D12Scalar
 * overloads pass only first partials x_i / r. The DD1Scalar to DD10Scalar overloads also pass
 * second partials: the diagonal entry for operand i is the sum of the other squares over r³, and
 * the entry for i and j is -x_i x_j / r³. Double operands count toward r and toward the diagonal
 * second partials but get no partial of their own, so partial indices number only the
 * differentiable operands, in parameter order.
 */
using System;

namespace EQlib.Differentiation;

#pragma warning disable IDE1006 // Naming Styles

public static partial class MathD {
    // * math functions that return a scalar *

    #region Hypot

    public static D11Scalar Hypot(double a, double b, D11Scalar c) {
        // a and b are doubles here, so they only enlarge r, and c is the one operand that needs a
        // derivative. Example: a = 1, b = 2, c.Constant = 2 gives constant = sqrt(1 + 4 + 4) = 3.
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        // dr/dc = c / r, which is 2 / 3 with the numbers above. When a, b and c.Constant are all
        // zero, constant is 0 and this division yields NaN (0/0).
        double c0 = c.Constant / constant;
        // Forward receives the value, then the single first partial, then the operand that partial
        // belongs to. No second partials are computed for this type.
        return D11Scalar.Forward(constant, c0, c);
    }
    /// <summary>
    /// All three operands are differentiable, so three first partials are produced, one per operand
    /// in parameter order.
    /// </summary>
    public static D11Scalar Hypot(D11Scalar a, D11Scalar b, D11Scalar c) {
        // The squares are formed directly without rescaling, so the sum becomes infinity once any
        // Constant is larger in magnitude than about 1.34e154.
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        // The three partials are the components of the unit vector along (a, b, c), so their
        // squares add up to 1. Example a = 1, b = 2, c = 2: c0 = 1/3, c1 = 2/3, c2 = 2/3.
        double c2 = c.Constant / constant;
        // Partials come before operands and in the same order, so c0 pairs with a, c1 with b and
        // c2 with c. Reordering only one of the two lists would attach a derivative to the wrong
        // operand.
        return D11Scalar.Forward(constant, c0, c1, c2, a, b, c);
    }

    /// <summary>
    /// Two-argument D12Scalar form with the double first. Only b is differentiable, so one partial
    /// is passed.
    /// </summary>
    public static D12Scalar Hypot(double a, D12Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        // dr/db = b / r. For a = 3, b.Constant = 4 the value is 5 and c0 = 0.8. The double a
        // affects the partial only through the denominator.
        double c0 = b.Constant / constant;
        return D12Scalar.Forward(constant, c0, b);
    }
    /// <summary>
    /// Mirror of the previous overload with the double in second place, so the single partial now
    /// refers to a.
    /// </summary>
    public static D12Scalar Hypot(D12Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        // Example a.Constant = 3, b = 4: constant = 5 and c0 = 3 / 5 = 0.6.
        double c0 = a.Constant / constant;
        return D12Scalar.Forward(constant, c0, a);
    }
    /// <summary>
    /// Example a = 3, b = 4: constant = 5, c0 = 0.6, c1 = 0.8. c0 belongs to a and c1 to b,
    /// matching the operand order passed to Forward.
    /// </summary>
    public static D12Scalar Hypot(D12Scalar a, D12Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        return D12Scalar.Forward(constant, c0, c1, a, b);
    }
    /// <summary>
    /// The double a comes first, so index 0 refers to b and index 1 refers to c, not to parameter
    /// positions.
    /// </summary>
    public static D12Scalar Hypot(double a, D12Scalar b, D12Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        // c0 = b / r and c1 = c / r. a contributes only through r.
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;
        return D12Scalar.Forward(constant, c0, c1, b, c);
    }
    /// <summary>
    /// Only c is differentiable. With a = 1, b = 2, c = 2 this gives constant 3 and c0 = 2/3.
    /// </summary>
    public static D12Scalar Hypot(double a, double b, D12Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double c0 = c.Constant / constant;
        return D12Scalar.Forward(constant, c0, c);
    }
    /// <summary>
    /// Same first-order computation as the three-operand D11Scalar overload, applied to D12Scalar.
    /// </summary>
    public static D12Scalar Hypot(D12Scalar a, D12Scalar b, D12Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;
        return D12Scalar.Forward(constant, c0, c1, c2, a, b, c);
    }

    /// <summary>
    /// From here on, the overloads also supply second partials. For r = sqrt(a² + b²) with a fixed,
    /// d²r/db² = a² / r³.
    /// </summary>
    public static DD1Scalar Hypot(double a, DD1Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        // 1 / r³ is formed once and reused by every second partial, so each one is a single
        // product. When r is 0 this is positive infinity, and c00 becomes 0 × infinity = NaN.
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        // Example a = 3, b.Constant = 4: constant = 5, pow3 = 1/125 = 0.008, c00 = 9 × 0.008 =
        // 0.072. The curvature in b comes from the fixed a, not from b itself.
        double c00 = a * a * pow3;
        // Forward takes the value, the first partial, the second partial and then the operand.
        return DD1Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// Mirror of the previous overload with b fixed, so d²r/da² = b² / r³.
    /// </summary>
    public static DD1Scalar Hypot(DD1Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        // Example a.Constant = 4, b = 3: constant = 5, c0 = 0.8, c00 = 9 / 125 = 0.072.
        double c00 = b * b * pow3;
        return DD1Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Both operands are differentiable, so the Hessian of r is 2×2 and symmetric. Only c00, c01
    /// and c11 are passed, because the entry below the diagonal equals c01.
    /// </summary>
    public static DD1Scalar Hypot(DD1Scalar a, DD1Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        // The diagonal entry for a uses the other operand's square, b² / r³. Example a = 3, b = 4:
        // pow3 = 0.008, c00 = 16 × 0.008 = 0.128.
        double c00 = b.Constant * b.Constant * pow3;
        // The mixed second partial is -ab / r³. With the same numbers, c01 = -12 × 0.008 = -0.096.
        double c01 = -(a.Constant * b.Constant) * pow3;
        // c11 = a² / r³ = 9 × 0.008 = 0.072. The product c00 × c11 equals c01², here 0.128 × 0.072
        // = 0.009216 = 0.096², because scaling both inputs scales r linearly and so leaves one
        // direction with no curvature.
        double c11 = a.Constant * a.Constant * pow3;
        // Order is value, first partials (c0, c1), second partials across the upper triangle row
        // by row (c00, c01, c11), then the operands for indices 0 and 1.
        return DD1Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// The double a is fixed, so indices 0 and 1 refer to b and c. aa still enters both diagonal
    /// entries because a remains part of r.
    /// </summary>
    public static DD1Scalar Hypot(double a, DD1Scalar b, DD1Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        // Each square is kept separately because each diagonal entry adds two of them.
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        // d²r/db² = (r² − b²) / r³, written as (a² + c²) / r³ so no subtraction is done. Example a
        // = 1, b = 2, c = 2: r = 3, pow3 = 1/27, c00 = (1 + 4) / 27 = 5/27.
        double c00 = (aa + cc) * pow3;
        // c01 = -bc / r³, which is -4/27 for that example.
        double c01 = -(b.Constant * c.Constant) * pow3;
        // c11 = (a² + b²) / r³ = 5/27 for that example.
        double c11 = (aa + bb) * pow3;
        return DD1Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Only c varies: its first partial is c / r and its second is (a² + b²) / r³. Example a = 1, b
    /// = 2, c = 2: c0 = 2/3, c00 = 5/27.
    /// </summary>
    public static DD1Scalar Hypot(double a, double b, DD1Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        // No square of c is formed, because the single diagonal entry excludes c's own square.
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD1Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// Full three-operand case: three first partials and the six distinct entries of the symmetric
    /// 3×3 Hessian, listed across the upper triangle row by row (00, 01, 02, 11, 12, 22).
    /// </summary>
    public static DD1Scalar Hypot(DD1Scalar a, DD1Scalar b, DD1Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        // Example a = 1, b = 2, c = 2: r = 3, pow3 = 1/27, c00 = (4 + 4)/27 = 8/27, c11 = (1 +
        // 4)/27 = 5/27, c22 = 5/27.
        double c00 = (bb + cc) * pow3;
        // The off-diagonal entries are -x_i x_j / r³. For that example c01 = -2/27, c02 = -2/27
        // and c12 = -4/27.
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        // Each Hessian row, weighted by the operand values, sums to zero. For row 0: 1 × 8/27 + 2
        // × (-2/27) + 2 × (-2/27) = 0. This gives a quick check after editing these formulas.
        return DD1Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// Same computation as the two-argument DD1Scalar form, here for DD2Scalar. The numbers depend
    /// only on Constant values, so a = 3 and b.Constant = 4 again give 5, 0.8 and 0.072.
    /// </summary>
    public static DD2Scalar Hypot(double a, DD2Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD2Scalar.Forward(constant, c0, c00, b);
    }
    public static DD2Scalar Hypot(DD2Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD2Scalar.Forward(constant, c0, c00, a);
    }
    public static DD2Scalar Hypot(DD2Scalar a, DD2Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        // Written without parentheses as (-a) × b × pow3. Negation is exact in floating point, so
        // this equals the -(a × b) × pow3 form used in the three-operand overloads.
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD2Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Only b and c vary. Example a = 2, b = 3, c = 6: r = 7, c0 = 3/7, c1 = 6/7.
    /// </summary>
    public static DD2Scalar Hypot(double a, DD2Scalar b, DD2Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        // With those numbers pow3 = 1/343, c00 = (4 + 36)/343 = 40/343, c01 = -18/343, and c11 =
        // (4 + 9)/343 = 13/343.
        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD2Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Example a = 2, b = 3, c = 6: constant = 7, c0 = 6/7, c00 = (4 + 9)/343 = 13/343.
    /// </summary>
    public static DD2Scalar Hypot(double a, double b, DD2Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD2Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// Three DD2Scalar operands give three first partials and six Hessian entries, passed to
    /// Forward as value, c0 to c2, the upper triangle row by row, then a, b, c.
    /// </summary>
    public static DD2Scalar Hypot(DD2Scalar a, DD2Scalar b, DD2Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD2Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// Same body for DD3Scalar. The DD1Scalar to DD10Scalar blocks compute identical partials, so
    /// they give matching derivatives only while every block carries the same formulas.
    /// </summary>
    public static DD3Scalar Hypot(double a, DD3Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        // If b.Constant is negative, r stays positive and c0 takes b's sign. For example a = 0, b
        // = -5 gives constant 5, c0 = -1 and c00 = 0, since r is then |b|.
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD3Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// At a.Constant = 0 with b nonzero, c0 = 0 and c00 = b² / |b|³ = 1/|b|. For example b = 2
    /// gives c00 = 4/8 = 0.5.
    /// </summary>
    public static DD3Scalar Hypot(DD3Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD3Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 5, b = 12: r = 13, c0 = 5/13, c1 = 12/13, pow3 = 1/2197, c00 = 144/2197, c01 =
    /// -60/2197, c11 = 25/2197.
    /// </summary>
    public static DD3Scalar Hypot(DD3Scalar a, DD3Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD3Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// The double a shifts r and both diagonal entries but is not among the operands handed to
    /// Forward.
    /// </summary>
    public static DD3Scalar Hypot(double a, DD3Scalar b, DD3Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD3Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// The single second partial (a² + b²) / r³ is zero only when both doubles are zero. It then
    /// equals 0 × infinity = NaN if c.Constant is also zero.
    /// </summary>
    public static DD3Scalar Hypot(double a, double b, DD3Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD3Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// The three diagonal entries add up to 2/r, because (bb + cc) + (aa + cc) + (aa + bb) = 2r².
    /// Example a = 1, b = 2, c = 2: 8/27 + 5/27 + 5/27 = 2/3.
    /// </summary>
    public static DD3Scalar Hypot(DD3Scalar a, DD3Scalar b, DD3Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD3Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// Same formulas for DD4Scalar. When a and b.Constant are both zero, constant is 0, c0 is 0/0 =
    /// NaN and pow3 is infinity, so c00 is NaN as well. These values are passed to Forward
    /// unchanged.
    /// </summary>
    public static DD4Scalar Hypot(double a, DD4Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD4Scalar.Forward(constant, c0, c00, b);
    }
    public static DD4Scalar Hypot(DD4Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD4Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 6, b = 8: r = 10, pow3 = 0.001, c0 = 0.6, c1 = 0.8, c00 = 0.064, c01 = -0.048,
    /// c11 = 0.036.
    /// </summary>
    public static DD4Scalar Hypot(DD4Scalar a, DD4Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD4Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Indices 0 and 1 belong to b and c. The fixed a appears in both diagonal entries through aa.
    /// </summary>
    public static DD4Scalar Hypot(double a, DD4Scalar b, DD4Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD4Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Only c is differentiable, so Forward gets one first partial, one second partial and c.
    /// </summary>
    public static DD4Scalar Hypot(double a, double b, DD4Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD4Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// Three DD4Scalar operands: the argument order is value, three first partials, six
    /// upper-triangle second partials, then a, b, c.
    /// </summary>
    public static DD4Scalar Hypot(DD4Scalar a, DD4Scalar b, DD4Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD4Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD5Scalar repeats the DD1Scalar formulas. For a = 0 and b.Constant = 3 the result is 3 with
    /// c0 = 1 and c00 = 0.
    /// </summary>
    public static DD5Scalar Hypot(double a, DD5Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD5Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// With b fixed, the second partial b² / r³ stays positive for any nonzero b, so the result
    /// curves upward in a.
    /// </summary>
    public static DD5Scalar Hypot(DD5Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD5Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 8, b = 6: r = 10, c0 = 0.8, c1 = 0.6, c00 = 36 × 0.001 = 0.036, c01 = -0.048,
    /// c11 = 0.064.
    /// </summary>
    public static DD5Scalar Hypot(DD5Scalar a, DD5Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD5Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Indices follow the DD5Scalar operands b and c. aa enters c00 and c11 because a is held
    /// constant but stays in r.
    /// </summary>
    public static DD5Scalar Hypot(double a, DD5Scalar b, DD5Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD5Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// First partial c / r and second partial (a² + b²) / r³. For a = 0, b = 0 and c nonzero this
    /// is ±1 and 0.
    /// </summary>
    public static DD5Scalar Hypot(double a, double b, DD5Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD5Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// The full symmetric Hessian for three DD5Scalar operands. Only the upper triangle is passed,
    /// in row order 00, 01, 02, 11, 12, 22.
    /// </summary>
    public static DD5Scalar Hypot(DD5Scalar a, DD5Scalar b, DD5Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD5Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD6Scalar form of the fixed-first-argument case: one first partial b / r and one second
    /// partial a² / r³.
    /// </summary>
    public static DD6Scalar Hypot(double a, DD6Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD6Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// Mirror form: the partial refers to a, and the second partial uses the fixed b.
    /// </summary>
    public static DD6Scalar Hypot(DD6Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD6Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// The c01 sign is negative whenever a and b have the same sign. For a = 3, b = 4, c01 =
    /// -12/125.
    /// </summary>
    public static DD6Scalar Hypot(DD6Scalar a, DD6Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD6Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// The fixed a still adds to r, so c0 and c1 are smaller than they would be with a = 0.
    /// </summary>
    public static DD6Scalar Hypot(double a, DD6Scalar b, DD6Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD6Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Two fixed doubles and one DD6Scalar operand. Example a = 2, b = 3, c = 6: c0 = 6/7, c00 =
    /// 13/343.
    /// </summary>
    public static DD6Scalar Hypot(double a, double b, DD6Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD6Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// Six second partials for three DD6Scalar operands, built from the shared pow3 and the three
    /// squares aa, bb and cc.
    /// </summary>
    public static DD6Scalar Hypot(DD6Scalar a, DD6Scalar b, DD6Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD6Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD7Scalar repeats the same body. a only changes the value and the second partial a² / r³.
    /// </summary>
    public static DD7Scalar Hypot(double a, DD7Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD7Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// The partial refers to a, and the second partial is built from the fixed b.
    /// </summary>
    public static DD7Scalar Hypot(DD7Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD7Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 1, b = 1: r = √2 ≈ 1.4142, c0 = c1 ≈ 0.7071, pow3 ≈ 0.3536, c00 = c11 ≈ 0.3536,
    /// c01 ≈ -0.3536.
    /// </summary>
    public static DD7Scalar Hypot(DD7Scalar a, DD7Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD7Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Index 0 belongs to b and index 1 to c, so c01 is -bc / r³ rather than involving a.
    /// </summary>
    public static DD7Scalar Hypot(double a, DD7Scalar b, DD7Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD7Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Only c is passed to Forward, with c / r and (a² + b²) / r³.
    /// </summary>
    public static DD7Scalar Hypot(double a, double b, DD7Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD7Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// The three-operand DD7Scalar case. The diagonal entry for each operand adds the squares of
    /// the other two.
    /// </summary>
    public static DD7Scalar Hypot(DD7Scalar a, DD7Scalar b, DD7Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD7Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD8Scalar form with a fixed double first argument: one partial b / r and one second partial
    /// a² / r³.
    /// </summary>
    public static DD8Scalar Hypot(double a, DD8Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD8Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// Mirror form: c0 = a / r and c00 = b² / r³, passed with operand a.
    /// </summary>
    public static DD8Scalar Hypot(DD8Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD8Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 5, b = 12 again gives r = 13, c0 = 5/13, c1 = 12/13, c01 = -60/2197.
    /// </summary>
    public static DD8Scalar Hypot(DD8Scalar a, DD8Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD8Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Indices 0 and 1 belong to b and c. aa appears in both diagonal entries.
    /// </summary>
    public static DD8Scalar Hypot(double a, DD8Scalar b, DD8Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD8Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Single differentiable operand c. With a = b = 0, c00 = 0 and c0 = ±1 for nonzero c.
    /// </summary>
    public static DD8Scalar Hypot(double a, double b, DD8Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD8Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// The full 3×3 upper triangle for DD8Scalar operands, in the same argument order as the other
    /// types.
    /// </summary>
    public static DD8Scalar Hypot(DD8Scalar a, DD8Scalar b, DD8Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD8Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD9Scalar block, with formulas identical to the earlier blocks. Example a = 3, b.Constant =
    /// 4: 5, 0.8, 0.072.
    /// </summary>
    public static DD9Scalar Hypot(double a, DD9Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD9Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// Mirror form: the partial refers to a, and the second partial uses the fixed b.
    /// </summary>
    public static DD9Scalar Hypot(DD9Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD9Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Two DD9Scalar operands give the 2×2 upper triangle c00, c01, c11.
    /// </summary>
    public static DD9Scalar Hypot(DD9Scalar a, DD9Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD9Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Indices follow b and c. The fixed a adds aa to both diagonal entries.
    /// </summary>
    public static DD9Scalar Hypot(double a, DD9Scalar b, DD9Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD9Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Only c varies, so one first partial and one second partial are passed.
    /// </summary>
    public static DD9Scalar Hypot(double a, double b, DD9Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD9Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// Three DD9Scalar operands give three first partials and six second partials.
    /// </summary>
    public static DD9Scalar Hypot(DD9Scalar a, DD9Scalar b, DD9Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD9Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }

    /// <summary>
    /// DD10Scalar form of the fixed-first-argument case: c0 = b / r and c00 = a² / r³.
    /// </summary>
    public static DD10Scalar Hypot(double a, DD10Scalar b) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = b.Constant / constant;

        double c00 = a * a * pow3;
        return DD10Scalar.Forward(constant, c0, c00, b);
    }
    /// <summary>
    /// Mirror form for DD10Scalar, with the partial for a and the curvature from b.
    /// </summary>
    public static DD10Scalar Hypot(DD10Scalar a, double b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b * b);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;

        double c00 = b * b * pow3;
        return DD10Scalar.Forward(constant, c0, c00, a);
    }
    /// <summary>
    /// Example a = 6, b = 8: c0 = 0.6, c1 = 0.8, c00 = 0.064, c01 = -0.048, c11 = 0.036.
    /// </summary>
    public static DD10Scalar Hypot(DD10Scalar a, DD10Scalar b) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;

        double c00 = b.Constant * b.Constant * pow3;
        double c01 = -a.Constant * b.Constant * pow3;
        double c11 = a.Constant * a.Constant * pow3;
        return DD10Scalar.Forward(constant, c0, c1, c00, c01, c11, a, b);
    }
    /// <summary>
    /// Indices 0 and 1 are b and c. Their mixed entry is -bc / r³.
    /// </summary>
    public static DD10Scalar Hypot(double a, DD10Scalar b, DD10Scalar c) {
        double constant = Math.Sqrt(a * a + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = b.Constant / constant;
        double c1 = c.Constant / constant;

        double c00 = (aa + cc) * pow3;
        double c01 = -(b.Constant * c.Constant) * pow3;
        double c11 = (aa + bb) * pow3;
        return DD10Scalar.Forward(constant, c0, c1, c00, c01, c11, b, c);
    }
    /// <summary>
    /// Only c is differentiable. Example a = 1, b = 2, c = 2: c0 = 2/3, c00 = 5/27.
    /// </summary>
    public static DD10Scalar Hypot(double a, double b, DD10Scalar c) {
        double constant = Math.Sqrt(a * a + b * b + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a * a, bb = b * b;
        double c0 = c.Constant / constant;

        double c00 = (aa + bb) * pow3;
        return DD10Scalar.Forward(constant, c0, c00, c);
    }
    /// <summary>
    /// The last three-operand form. As in every DD block, a weighted Hessian row such as a × c00 +
    /// b × c01 + c × c02 sums to zero, which can be used to check edits.
    /// </summary>
    public static DD10Scalar Hypot(DD10Scalar a, DD10Scalar b, DD10Scalar c) {
        double constant = Math.Sqrt(a.Constant * a.Constant + b.Constant * b.Constant + c.Constant * c.Constant);
        double pow3 = 1 / (constant * constant * constant);
        double aa = a.Constant * a.Constant;
        double bb = b.Constant * b.Constant;
        double cc = c.Constant * c.Constant;
        double c0 = a.Constant / constant;
        double c1 = b.Constant / constant;
        double c2 = c.Constant / constant;

        double c00 = (bb + cc) * pow3;
        double c01 = -(a.Constant * b.Constant) * pow3;
        double c02 = -(a.Constant * c.Constant) * pow3;
        double c11 = (aa + cc) * pow3;
        double c12 = -(b.Constant * c.Constant) * pow3;
        double c22 = (aa + bb) * pow3;
        return DD10Scalar.Forward(constant, c0, c1, c2, c00, c01, c02, c11, c12, c22, a, b, c);
    }
    #endregion
}

using System.Runtime.CompilerServices;

namespace EQlib.Differentiation;

/// <summary>
/// Represents a 3x3 matrix with <see cref="DD2Scalar"/> elements.
/// </summary>
public struct DD2Matrix3
{
    /// <summary>
    /// Gets the first row and first column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M00;

    /// <summary>
    /// Gets the first row and second column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M01;

    /// <summary>
    /// Gets the first row and third column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M02;

    /// <summary>
    /// Gets the second row and first column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M10;

    /// <summary>
    /// Gets the second row and second column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M11;

    /// <summary>
    /// Gets the second row and third column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M12;

    /// <summary>
    /// Gets the third row and first column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M20;

    /// <summary>
    /// Gets the third row and second column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M21;

    /// <summary>
    /// Gets the third row and third column element of the matrix.
    /// </summary>
    public readonly DD2Scalar M22;

    /// <summary>
    /// Initializes a new instance of the <see cref="DD2Matrix3"/> struct.
    /// </summary>
    /// <param name="m00">The element in the first row and column.</param>
    /// <param name="m01">The element in the first row and second column.</param>
    /// <param name="m02">The element in the first row and third column.</param>
    /// <param name="m10">The element in the second row and first column.</param>
    /// <param name="m11">The element in the second row and second column.</param>
    /// <param name="m12">The element in the second row and third column.</param>
    /// <param name="m20">The element in the third row and first column.</param>
    /// <param name="m21">The element in the third row and second column.</param>
    /// <param name="m22">The element in the third row and third column.</param>
    public DD2Matrix3(DD2Scalar m00, DD2Scalar m01, DD2Scalar m02, 
                      DD2Scalar m10, DD2Scalar m11, DD2Scalar m12, 
                      DD2Scalar m20, DD2Scalar m21, DD2Scalar m22)
    {
        // Arguments are taken in row-major order: the first three fill row 0, the next three row 1
        // and the last three row 2. Swapping m01 and m10 silently transposes the matrix.
        M00 = m00;
        M01 = m01;
        M02 = m02;
        M10 = m10;
        M11 = m11;
        M12 = m12;
        M20 = m20;
        M21 = m21;
        M22 = m22;
    }

    /// <summary>
    /// Computes the sum of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of adding the right matrix to the left matrix.</returns>
    public static DD2Matrix3 operator +(in DD2Matrix3 lhs, in DD2Matrix3 rhs)
    {
        // Addition works entry by entry, so each entry's value and derivatives are summed by the
        // DD2Scalar addition. The result has the same row and column layout as both operands.
        DD2Scalar m00 = lhs.M00 + rhs.M00;
        DD2Scalar m01 = lhs.M01 + rhs.M01;

        DD2Scalar m02 = lhs.M02 + rhs.M02;
        DD2Scalar m10 = lhs.M10 + rhs.M10;
        DD2Scalar m11 = lhs.M11 + rhs.M11;
        DD2Scalar m12 = lhs.M12 + rhs.M12;
        DD2Scalar m20 = lhs.M20 + rhs.M20;
        DD2Scalar m21 = lhs.M21 + rhs.M21;
        DD2Scalar m22 = lhs.M22 + rhs.M22;

        return new DD2Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="DD2Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD2Vector3 Dot(in DD2Vector3 other)
    {
        // Each output component is one row of the matrix times the column vector. This is M·v, not
        // vᵀ·M. For example, rows (1,2,3), (0,1,0), (0,0,2) times v = (1,1,1) give (6,1,2).
        DD2Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD2Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD2Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD2Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD2Vector3 Dot(in Vector3 other)
    {
        // The rows are the same as in the DD2Vector3 overload, but here the vector is a Vector3
        // and only the matrix entries are DD2Scalar. The result is still a DD2Vector3, carrying
        // whatever derivatives the matrix entries hold.
        DD2Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD2Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD2Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD2Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD2Matrix3 operator *(in DD2Matrix3 lhs, in DD2Matrix3 rhs)
    {
        // Entry (i,j) is row i of lhs times column j of rhs. Swapping lhs and rhs generally gives
        // a different matrix, so callers must keep the operand order. Example: lhs rows (1,2,0),
        // (0,1,0), (0,0,1) and rhs rows (1,0,0), (3,1,0), (0,0,1) give m00 = 1·1 + 2·3 + 0·0 = 7.
        DD2Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD2Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD2Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD2Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD2Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD2Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD2Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD2Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD2Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD2Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD2Matrix3 operator *(in Matrix3 lhs, in DD2Matrix3 rhs)
    {
        // This follows the same row-times-column rule as the DD2Matrix3 product, with a Matrix3 on
        // the left. It lets a plain matrix multiply from the left without first being turned into
        // a DD2Matrix3. Every entry becomes a DD2Scalar through the mixed multiplications.
        DD2Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD2Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD2Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD2Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD2Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD2Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD2Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD2Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD2Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD2Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD2Matrix3 operator *(in DD2Matrix3 lhs, in Matrix3 rhs)
    {
        // This is the mirror of the overload above, with the Matrix3 on the right. Keep the index
        // pattern lhs.Mik * rhs.Mkj here. Reordering the factors would compute rhs·lhs instead.
        DD2Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD2Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD2Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD2Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD2Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD2Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD2Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD2Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD2Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD2Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }
}

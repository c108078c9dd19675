using System.Runtime.CompilerServices;

namespace EQlib.Differentiation;

/// <summary>
/// Represents a 3x3 matrix with <see cref="DD3Scalar"/> elements.
/// </summary>
public struct DD3Matrix3
{
    /// <summary>
    /// Gets the first row and first column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M00;

    /// <summary>
    /// Gets the first row and second column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M01;

    /// <summary>
    /// Gets the first row and third column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M02;

    /// <summary>
    /// Gets the second row and first column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M10;

    /// <summary>
    /// Gets the second row and second column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M11;

    /// <summary>
    /// Gets the second row and third column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M12;

    /// <summary>
    /// Gets the third row and first column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M20;

    /// <summary>
    /// Gets the third row and second column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M21;

    /// <summary>
    /// Gets the third row and third column element of the matrix.
    /// </summary>
    public readonly DD3Scalar M22;

    /// <summary>
    /// Initializes a new instance of the <see cref="DD3Matrix3"/> struct.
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
    public DD3Matrix3(DD3Scalar m00, DD3Scalar m01, DD3Scalar m02, 
                      DD3Scalar m10, DD3Scalar m11, DD3Scalar m12, 
                      DD3Scalar m20, DD3Scalar m21, DD3Scalar m22)
    {
        // The fields are readonly, so this constructor is the only place entries are set.
        // Arguments are taken in row-major order (row 0, then row 1, then row 2).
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
    public static DD3Matrix3 operator +(in DD3Matrix3 lhs, in DD3Matrix3 rhs)
    {
        // Addition works entry by entry, and the DD3Scalar addition sums each entry's value and
        // derivatives together.
        DD3Scalar m00 = lhs.M00 + rhs.M00;
        DD3Scalar m01 = lhs.M01 + rhs.M01;

        DD3Scalar m02 = lhs.M02 + rhs.M02;
        DD3Scalar m10 = lhs.M10 + rhs.M10;
        DD3Scalar m11 = lhs.M11 + rhs.M11;
        DD3Scalar m12 = lhs.M12 + rhs.M12;
        DD3Scalar m20 = lhs.M20 + rhs.M20;
        DD3Scalar m21 = lhs.M21 + rhs.M21;
        DD3Scalar m22 = lhs.M22 + rhs.M22;

        return new DD3Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="DD3Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD3Vector3 Dot(in DD3Vector3 other)
    {
        // This computes M·v with v as a column: each component is a matrix row times v. For
        // example, rows (2,0,0), (0,3,0), (0,0,4) times v = (1,2,3) give (2,6,12).
        DD3Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD3Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD3Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD3Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD3Vector3 Dot(in Vector3 other)
    {
        // This uses the same row-times-vector sums as the DD3Vector3 overload, but the vector here
        // is a Vector3. The output is a DD3Vector3 because the matrix entries are DD3Scalar.
        DD3Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD3Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD3Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD3Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD3Matrix3 operator *(in DD3Matrix3 lhs, in DD3Matrix3 rhs)
    {
        // Entry (i,j) is the sum over k of lhs(i,k)·rhs(k,j). Matrix products are not commutative,
        // so operand order matters. Example: if lhs has row 0 = (1,1,0) and rhs has column 0 =
        // (2,5,9), then m00 = 2 + 5 + 0 = 7.
        DD3Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD3Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD3Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD3Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD3Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD3Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD3Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD3Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD3Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD3Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD3Matrix3 operator *(in Matrix3 lhs, in DD3Matrix3 rhs)
    {
        // This is the same product with a Matrix3 on the left. Callers can apply a plain matrix
        // without building a DD3Matrix3. The result entries come out as DD3Scalar.
        DD3Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD3Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD3Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD3Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD3Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD3Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD3Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD3Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD3Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD3Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD3Matrix3 operator *(in DD3Matrix3 lhs, in Matrix3 rhs)
    {
        // This is the Matrix3-on-the-right counterpart. The lhs.Mik * rhs.Mkj pattern must stay as
        // written, or the result becomes the product in the other order.
        DD3Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD3Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD3Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD3Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD3Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD3Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD3Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD3Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD3Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD3Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }
}

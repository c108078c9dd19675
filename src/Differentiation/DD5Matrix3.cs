using System.Runtime.CompilerServices;

namespace EQlib.Differentiation;

/// <summary>
/// Represents a 3x3 matrix with <see cref="DD5Scalar"/> elements.
/// </summary>
public struct DD5Matrix3
{
    /// <summary>
    /// Gets the first row and first column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M00;

    /// <summary>
    /// Gets the first row and second column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M01;

    /// <summary>
    /// Gets the first row and third column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M02;

    /// <summary>
    /// Gets the second row and first column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M10;

    /// <summary>
    /// Gets the second row and second column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M11;

    /// <summary>
    /// Gets the second row and third column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M12;

    /// <summary>
    /// Gets the third row and first column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M20;

    /// <summary>
    /// Gets the third row and second column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M21;

    /// <summary>
    /// Gets the third row and third column element of the matrix.
    /// </summary>
    public readonly DD5Scalar M22;

    /// <summary>
    /// Initializes a new instance of the <see cref="DD5Matrix3"/> struct.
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
    public DD5Matrix3(DD5Scalar m00, DD5Scalar m01, DD5Scalar m02, 
                      DD5Scalar m10, DD5Scalar m11, DD5Scalar m12, 
                      DD5Scalar m20, DD5Scalar m21, DD5Scalar m22)
    {
        // Arguments are in row-major order: m00, m01, m02 form row 0. This constructor is the only
        // place the readonly fields are assigned.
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
    public static DD5Matrix3 operator +(in DD5Matrix3 lhs, in DD5Matrix3 rhs)
    {
        // Addition works entry by entry, and each DD5Scalar sum combines the values and
        // derivatives of matching entries.
        DD5Scalar m00 = lhs.M00 + rhs.M00;
        DD5Scalar m01 = lhs.M01 + rhs.M01;

        DD5Scalar m02 = lhs.M02 + rhs.M02;
        DD5Scalar m10 = lhs.M10 + rhs.M10;
        DD5Scalar m11 = lhs.M11 + rhs.M11;
        DD5Scalar m12 = lhs.M12 + rhs.M12;
        DD5Scalar m20 = lhs.M20 + rhs.M20;
        DD5Scalar m21 = lhs.M21 + rhs.M21;
        DD5Scalar m22 = lhs.M22 + rhs.M22;

        return new DD5Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="DD5Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD5Vector3 Dot(in DD5Vector3 other)
    {
        // This returns M·v for a column vector v, with each component being one matrix row times
        // v. For example, rows (1,1,1), (1,0,0), (0,0,3) times v = (2,3,4) give (9,2,12).
        DD5Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD5Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD5Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD5Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD5Vector3 Dot(in Vector3 other)
    {
        // This overload takes a Vector3 and uses the same row sums. The output is a DD5Vector3
        // because the matrix entries are DD5Scalar.
        DD5Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD5Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD5Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD5Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD5Matrix3 operator *(in DD5Matrix3 lhs, in DD5Matrix3 rhs)
    {
        // Entry (i,j) is the sum over k of lhs(i,k)·rhs(k,j), and operand order matters. Example:
        // lhs row 2 = (1,0,2) and rhs column 1 = (5,7,3) give m21 = 5 + 0 + 6 = 11.
        DD5Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD5Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD5Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD5Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD5Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD5Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD5Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD5Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD5Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD5Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD5Matrix3 operator *(in Matrix3 lhs, in DD5Matrix3 rhs)
    {
        // This is the same row-times-column product with a Matrix3 on the left, so a plain matrix
        // can be applied directly. The result entries are DD5Scalar.
        DD5Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD5Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD5Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD5Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD5Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD5Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD5Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD5Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD5Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD5Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD5Matrix3 operator *(in DD5Matrix3 lhs, in Matrix3 rhs)
    {
        // This is the Matrix3-on-the-right counterpart. Keep the lhs.Mik * rhs.Mkj pattern, since
        // swapping factors computes rhs·lhs.
        DD5Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD5Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD5Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD5Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD5Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD5Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD5Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD5Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD5Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD5Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }
}

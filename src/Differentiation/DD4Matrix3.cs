using System.Runtime.CompilerServices;

namespace EQlib.Differentiation;

/// <summary>
/// Represents a 3x3 matrix with <see cref="DD4Scalar"/> elements.
/// </summary>
public struct DD4Matrix3
{
    /// <summary>
    /// Gets the first row and first column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M00;

    /// <summary>
    /// Gets the first row and second column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M01;

    /// <summary>
    /// Gets the first row and third column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M02;

    /// <summary>
    /// Gets the second row and first column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M10;

    /// <summary>
    /// Gets the second row and second column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M11;

    /// <summary>
    /// Gets the second row and third column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M12;

    /// <summary>
    /// Gets the third row and first column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M20;

    /// <summary>
    /// Gets the third row and second column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M21;

    /// <summary>
    /// Gets the third row and third column element of the matrix.
    /// </summary>
    public readonly DD4Scalar M22;

    /// <summary>
    /// Initializes a new instance of the <see cref="DD4Matrix3"/> struct.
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
    public DD4Matrix3(DD4Scalar m00, DD4Scalar m01, DD4Scalar m02, 
                      DD4Scalar m10, DD4Scalar m11, DD4Scalar m12, 
                      DD4Scalar m20, DD4Scalar m21, DD4Scalar m22)
    {
        // Entries are given row by row (m00, m01, m02, then row 1, then row 2). The readonly
        // fields can only be set here.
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
    public static DD4Matrix3 operator +(in DD4Matrix3 lhs, in DD4Matrix3 rhs)
    {
        // Entries are summed pairwise by the DD4Scalar addition, so the result's value and
        // derivatives are the sums of both operands' entries.
        DD4Scalar m00 = lhs.M00 + rhs.M00;
        DD4Scalar m01 = lhs.M01 + rhs.M01;

        DD4Scalar m02 = lhs.M02 + rhs.M02;
        DD4Scalar m10 = lhs.M10 + rhs.M10;
        DD4Scalar m11 = lhs.M11 + rhs.M11;
        DD4Scalar m12 = lhs.M12 + rhs.M12;
        DD4Scalar m20 = lhs.M20 + rhs.M20;
        DD4Scalar m21 = lhs.M21 + rhs.M21;
        DD4Scalar m22 = lhs.M22 + rhs.M22;

        return new DD4Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="DD4Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD4Vector3 Dot(in DD4Vector3 other)
    {
        // Each component is a matrix row times the column vector v, so this is M·v. Example: rows
        // (1,0,1), (0,2,0), (1,0,1) times v = (3,4,5) give (8,8,8).
        DD4Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD4Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD4Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD4Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the dot product of this matrix with a <see cref="Vector3"/>.
    /// </summary>
    /// <param name="other">The vector to multiply this matrix with.</param>
    /// <returns>The result of multiplying this matrix with the vector.</returns>
    public DD4Vector3 Dot(in Vector3 other)
    {
        // This overload takes a Vector3 on the right and uses the same row sums as the DD4Vector3
        // overload. The result is a DD4Vector3 built from the DD4Scalar matrix entries.
        DD4Scalar x = M00 * other.X + M01 * other.Y + M02 * other.Z;
        DD4Scalar y = M10 * other.X + M11 * other.Y + M12 * other.Z;
        DD4Scalar z = M20 * other.X + M21 * other.Y + M22 * other.Z;

        return new DD4Vector3(x, y, z);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD4Matrix3 operator *(in DD4Matrix3 lhs, in DD4Matrix3 rhs)
    {
        // Entry (i,j) is row i of lhs dotted with column j of rhs, so lhs·rhs and rhs·lhs
        // generally differ. Example: lhs row 1 = (0,2,1) and rhs column 2 = (4,1,3) give m12 = 0 +
        // 2 + 3 = 5.
        DD4Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD4Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD4Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD4Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD4Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD4Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD4Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD4Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD4Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD4Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD4Matrix3 operator *(in Matrix3 lhs, in DD4Matrix3 rhs)
    {
        // This is the same product rule with a Matrix3 on the left. It avoids converting a plain
        // matrix to DD4Matrix3 before multiplying, and every result entry is a DD4Scalar.
        DD4Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD4Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD4Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD4Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD4Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD4Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD4Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD4Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD4Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD4Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="lhs">The left-hand side matrix.</param>
    /// <param name="rhs">The right-hand side matrix.</param>
    /// <returns>The result of multiplying the left-hand matrix with the right-hand matrix.</returns>
    public static DD4Matrix3 operator *(in DD4Matrix3 lhs, in Matrix3 rhs)
    {
        // This is the Matrix3-on-the-right counterpart. The index pattern lhs.Mik * rhs.Mkj fixes
        // the order lhs·rhs.
        DD4Scalar m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
        DD4Scalar m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;

        DD4Scalar m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;
        DD4Scalar m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
        DD4Scalar m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
        DD4Scalar m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;
        DD4Scalar m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
        DD4Scalar m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
        DD4Scalar m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

        return new DD4Matrix3(m00, m01, m02, 
                              m10, m11, m12, 
                              m20, m21, m22);
    }
}

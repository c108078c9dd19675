/*
 * A 3×3 matrix whose entries are DD1Scalar values, with sum, matrix–vector and matrix–matrix
 * products. Mixed overloads accept a plain Matrix3 on either side of a product or a plain Vector3
 * in Dot, so DD1Scalar and double operands meet entry by entry. All results are new values and no
 * operand is changed.
 */
namespace EQlib.Differentiation {
    public struct DD1Matrix3 {
        /// <summary>
        /// Mrc is the entry in row r and column c; Dot and the products read rows of the left
        /// operand against columns of the right.
        /// </summary>
        public readonly DD1Scalar M00, M01, M02, M10, M11, M12, M20, M21, M22;

        public DD1Matrix3(DD1Scalar m00, DD1Scalar m01, DD1Scalar m02,
            DD1Scalar m10, DD1Scalar m11, DD1Scalar m12,
            DD1Scalar m20, DD1Scalar m21, DD1Scalar m22) {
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
        /// Entrywise sum; in passes both operands by read-only reference.
        /// </summary>
        public static DD1Matrix3 operator +(in DD1Matrix3 lhs, in DD1Matrix3 rhs) {
            var m00 = lhs.M00 + rhs.M00;
            var m01 = lhs.M01 + rhs.M01;
            var m02 = lhs.M02 + rhs.M02;
            var m10 = lhs.M10 + rhs.M10;
            var m11 = lhs.M11 + rhs.M11;
            var m12 = lhs.M12 + rhs.M12;
            var m20 = lhs.M20 + rhs.M20;
            var m21 = lhs.M21 + rhs.M21;
            var m22 = lhs.M22 + rhs.M22;

            return new DD1Matrix3(m00, m01, m02, m10, m11, m12, m20, m21, m22);
        }

        /// <summary>
        /// Applies this matrix to other as a column vector on the right; each output component is
        /// the row of the same index dotted with other.
        /// </summary>
        public DD1Vector3 Dot(in DD1Vector3 other) {
            var x = M00 * other.X + M01 * other.Y + M02 * other.Z;
            var y = M10 * other.X + M11 * other.Y + M12 * other.Z;
            var z = M20 * other.X + M21 * other.Y + M22 * other.Z;

            return new DD1Vector3(x, y, z);
        }

        /// <summary>
        /// Same product with a plain Vector3; each term multiplies a DD1Scalar by a double, and the
        /// result is still a DD1Vector3.
        /// </summary>
        public DD1Vector3 Dot(in Vector3 other) {
            var x = M00 * other.X + M01 * other.Y + M02 * other.Z;
            var y = M10 * other.X + M11 * other.Y + M12 * other.Z;
            var z = M20 * other.X + M21 * other.Y + M22 * other.Z;

            return new DD1Vector3(x, y, z);
        }

        /// <summary>
        /// Matrix product lhs·rhs: entry rc is row r of lhs dotted with column c of rhs, so operand
        /// order matters. If lhs is the identity, each mrc reduces to rhs.Mrc; swapping the
        /// operands generally gives a different matrix.
        /// </summary>
        public static DD1Matrix3 operator *(in DD1Matrix3 lhs, in DD1Matrix3 rhs) {
            var m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
            var m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;
            var m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;

            var m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
            var m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
            var m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;

            var m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
            var m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
            var m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

            return new DD1Matrix3(m00, m01, m02, m10, m11, m12, m20, m21, m22);
        }

        /// <summary>
        /// Same formulas with a plain Matrix3 on the left, for a factor that carries no DD1Scalar
        /// entries.
        /// </summary>
        public static DD1Matrix3 operator *(in Matrix3 lhs, in DD1Matrix3 rhs) {
            var m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
            var m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;
            var m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;

            var m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
            var m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
            var m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;

            var m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
            var m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
            var m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

            return new DD1Matrix3(m00, m01, m02, m10, m11, m12, m20, m21, m22);
        }

        /// <summary>
        /// Plain Matrix3 on the right; kept apart from the overload above because lhs·rhs and
        /// rhs·lhs differ.
        /// </summary>
        public static DD1Matrix3 operator *(in DD1Matrix3 lhs, in Matrix3 rhs) {
            var m00 = lhs.M00 * rhs.M00 + lhs.M01 * rhs.M10 + lhs.M02 * rhs.M20;
            var m01 = lhs.M00 * rhs.M01 + lhs.M01 * rhs.M11 + lhs.M02 * rhs.M21;
            var m02 = lhs.M00 * rhs.M02 + lhs.M01 * rhs.M12 + lhs.M02 * rhs.M22;

            var m10 = lhs.M10 * rhs.M00 + lhs.M11 * rhs.M10 + lhs.M12 * rhs.M20;
            var m11 = lhs.M10 * rhs.M01 + lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21;
            var m12 = lhs.M10 * rhs.M02 + lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22;

            var m20 = lhs.M20 * rhs.M00 + lhs.M21 * rhs.M10 + lhs.M22 * rhs.M20;
            var m21 = lhs.M20 * rhs.M01 + lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21;
            var m22 = lhs.M20 * rhs.M02 + lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22;

            return new DD1Matrix3(m00, m01, m02, m10, m11, m12, m20, m21, m22);
        }
    }
}

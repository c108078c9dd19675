using System;
using Rhino.Geometry;

namespace EQlib
{
    /// <summary>
    /// The plug-in's own 3-vector of doubles: node locations, residuals, loads and prestress.
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        /// <summary>
        /// These are public mutable fields. Changing a copy of the struct never changes the
        /// original.
        /// </summary>
        public double X;
        public double Y;
        public double Z;

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero => new Vector3(0, 0, 0);

        public double SquaredLength => X * X + Y * Y + Z * Z;

        public double Length => Math.Sqrt(SquaredLength);

        public double Dot(Vector3 other) => X * other.X + Y * other.Y + Z * other.Z;

        /// <summary>
        /// Right-handed: (1,0,0)×(0,1,0) gives (0,0,1).
        /// </summary>
        public Vector3 Cross(Vector3 other) =>
            new Vector3(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        /// <summary>
        /// v·vᵀ.
        /// </summary>
        public Weight3 OuterProduct() => new Weight3(X * X, X * Y, X * Z, Y * Y, Y * Z, Z * Z);

        /// <summary>
        /// v·otherᵀ: Mij = v_i·other_j.
        /// </summary>
        public Matrix3 OuterProduct(Vector3 other) =>
            new Matrix3(X * other.X, X * other.Y, X * other.Z, Y * other.X, Y * other.Y, Y * other.Z,
                Z * other.X, Z * other.Y, Z * other.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.X, -a.Y, -a.Z);
        public static Vector3 operator *(Vector3 a, double s) => new Vector3(a.X * s, a.Y * s, a.Z * s);
        public static Vector3 operator *(double s, Vector3 a) => a * s;
        /// <summary>
        /// Division by zero throws nothing. Under IEEE rules it gives infinities, or NaN for a zero
        /// component.
        /// </summary>
        public static Vector3 operator /(Vector3 a, double s) => new Vector3(a.X / s, a.Y / s, a.Z / s);

        public static implicit operator Point3d(Vector3 v) => new Point3d(v.X, v.Y, v.Z);
        public static implicit operator Vector3d(Vector3 v) => new Vector3d(v.X, v.Y, v.Z);
        /// <summary>
        /// Narrows to float, which keeps only about seven significant digits.
        /// </summary>
        public static explicit operator Point3f(Vector3 v) => new Point3f((float)v.X, (float)v.Y, (float)v.Z);
        public static implicit operator Vector3(Point3d p) => new Vector3(p.X, p.Y, p.Z);
        public static explicit operator Vector3(Vector3d v) => new Vector3(v.X, v.Y, v.Z);
        public static explicit operator Vector3(Point3f p) => new Vector3(p.X, p.Y, p.Z);

        /// <summary>
        /// Exact == on each component with no tolerance. A vector holding NaN is therefore not
        /// equal to itself.
        /// </summary>
        public bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object? obj) => obj is Vector3 other && Equals(other);
        public override int GetHashCode() => (X, Y, Z).GetHashCode();

        public override string ToString() => $"{X},{Y},{Z}";
    }
}

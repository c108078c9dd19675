/*
 * Holds three D9Scalar values as an immutable vector and applies scalar arithmetic to them
 * component by component. Each operator returns a new vector through the three-argument
 * constructor, passing every product and quotient to the D9Scalar operators on each field.
 */
using System;
using System.Diagnostics;
namespace EQlib.Differentiation
{
  [DebuggerDisplay("[{X}, {Y}, {Z}]")]
  public struct D9Vector3
  {
    public readonly D9Scalar X;
    public readonly D9Scalar Y;
    public readonly D9Scalar Z;

    /// <summary>
    /// Throws ArgumentNullException for a null component; these checks cover only constructed
    /// values, since default(D9Vector3) leaves all three fields null.
    /// </summary>
    public D9Vector3(D9Scalar x, D9Scalar y, D9Scalar z)
    {
      this.X = x ?? throw new ArgumentNullException(nameof(x));
      this.Y = y ?? throw new ArgumentNullException(nameof(y));
      this.Z = z ?? throw new ArgumentNullException(nameof(z));
    }

    public D9Vector3((D9Scalar, D9Scalar, D9Scalar) xyz)
    {
      var (x, y, z) = xyz;
      // A null tuple item throws NullReferenceException instead, with the item name as its
      // message.
      this.X = x ?? throw new NullReferenceException(nameof(x));
      this.Y = y ?? throw new NullReferenceException(nameof(y));
      this.Z = z ?? throw new NullReferenceException(nameof(z));
    }

    public D9Scalar this[int index]
    {
      get
      {
        // Index 0, 1, 2 maps to X, Y, Z; v[3] or v[-1] throws.
        return index switch {
          0 => this.X,
          1 => this.Y,
          2 => this.Z,
          _ => throw new IndexOutOfRangeException(),
        };
      }
    }

    public static D9Vector3 operator *(double lhs, D9Vector3 rhs)
    {
      // The factor goes on the right of each component: 2.0 * (a, b, c) gives (a * 2.0, b * 2.0, c
      // * 2.0).
      return new D9Vector3(rhs.X * lhs, rhs.Y * lhs, rhs.Z * lhs);
    }

    public static D9Vector3 operator *(D9Scalar lhs, D9Vector3 rhs)
    {
      return new D9Vector3(rhs.X * lhs, rhs.Y * lhs, rhs.Z * lhs);
    }

    public static D9Vector3 operator *(D9Vector3 lhs, D9Scalar rhs) => rhs * lhs;

    public static D9Vector3 operator +(D9Vector3 lhs, D9Vector3 rhs)
    {
      return new D9Vector3(lhs.X + rhs.X, lhs.Y + rhs.Y, lhs.Z + rhs.Z);
    }

    public static D9Vector3 operator -(D9Vector3 lhs, D9Vector3 rhs)
    {
      return new D9Vector3(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
    }

    public static D9Vector3 operator *(D9Vector3 lhs, double rhs) => rhs * lhs;

    public static D9Vector3 operator /(D9Vector3 lhs, double rhs)
    {
      // Each component is divided by the same divisor, so a zero divisor yields whatever D9Scalar
      // division yields.
      return new D9Vector3(lhs.X / rhs, lhs.Y / rhs, lhs.Z / rhs);
    }

    public static D9Vector3 operator /(D9Vector3 lhs, D9Scalar rhs)
    {
      return new D9Vector3(lhs.X / rhs, lhs.Y / rhs, lhs.Z / rhs);
    }
  }
}

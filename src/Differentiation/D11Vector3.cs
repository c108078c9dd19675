/*
 * Holds three D11Scalar values as an immutable vector and applies scalar arithmetic to them
 * component by component. Each operator returns a new vector through the three-argument
 * constructor, passing every product and quotient to the D11Scalar operators on each field.
 */
using System;
using System.Diagnostics;
namespace EQlib.Differentiation
{
  [DebuggerDisplay("[{X}, {Y}, {Z}]")]
  public struct D11Vector3
  {
    public readonly D11Scalar X;
    public readonly D11Scalar Y;
    public readonly D11Scalar Z;

    /// <summary>
    /// Throws ArgumentNullException for a null component; these checks cover only constructed
    /// values, since default(D11Vector3) leaves all three fields null.
    /// </summary>
    public D11Vector3(D11Scalar x, D11Scalar y, D11Scalar z)
    {
      this.X = x ?? throw new ArgumentNullException(nameof(x));
      this.Y = y ?? throw new ArgumentNullException(nameof(y));
      this.Z = z ?? throw new ArgumentNullException(nameof(z));
    }

    public D11Vector3((D11Scalar, D11Scalar, D11Scalar) xyz)
    {
      var (x, y, z) = xyz;
      // A null tuple item throws NullReferenceException instead, with the item name as its
      // message.
      this.X = x ?? throw new NullReferenceException(nameof(x));
      this.Y = y ?? throw new NullReferenceException(nameof(y));
      this.Z = z ?? throw new NullReferenceException(nameof(z));
    }

    public D11Scalar this[int index]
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

    public static D11Vector3 operator *(double lhs, D11Vector3 rhs)
    {
      // The factor goes on the right of each component: 2.0 * (a, b, c) gives (a * 2.0, b * 2.0, c
      // * 2.0).
      return new D11Vector3(rhs.X * lhs, rhs.Y * lhs, rhs.Z * lhs);
    }

    public static D11Vector3 operator *(D11Scalar lhs, D11Vector3 rhs)
    {
      return new D11Vector3(rhs.X * lhs, rhs.Y * lhs, rhs.Z * lhs);
    }

    public static D11Vector3 operator *(D11Vector3 lhs, D11Scalar rhs) => rhs * lhs;

    public static D11Vector3 operator +(D11Vector3 lhs, D11Vector3 rhs)
    {
      return new D11Vector3(lhs.X + rhs.X, lhs.Y + rhs.Y, lhs.Z + rhs.Z);
    }

    public static D11Vector3 operator -(D11Vector3 lhs, D11Vector3 rhs)
    {
      return new D11Vector3(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
    }

    public static D11Vector3 operator *(D11Vector3 lhs, double rhs) => rhs * lhs;

    public static D11Vector3 operator /(D11Vector3 lhs, double rhs)
    {
      // Each component is divided by the same divisor, so a zero divisor yields whatever D11Scalar
      // division yields.
      return new D11Vector3(lhs.X / rhs, lhs.Y / rhs, lhs.Z / rhs);
    }

    public static D11Vector3 operator /(D11Vector3 lhs, D11Scalar rhs)
    {
      return new D11Vector3(lhs.X / rhs, lhs.Y / rhs, lhs.Z / rhs);
    }
  }
}

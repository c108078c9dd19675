namespace EQlib.Geometry;

/// <summary>
/// 2-vector of doubles, e.g. a point (u, v) in the parameter plane of a surface.
/// </summary>
public struct Vector2
{
    public double X;
    public double Y;

    public Vector2(double x, double y)
    {
        X = x;
        Y = y;
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
    public static Vector2 operator *(double s, Vector2 a) => new Vector2(s * a.X, s * a.Y);
}

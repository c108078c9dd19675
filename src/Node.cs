using Rhino.Geometry;

namespace EQlib
{
    /// <summary>
    /// A point of the model: one variable per coordinate, and the residual force found there by
    /// the last compute.
    /// </summary>
    public class Node
    {
        private Node(Vector3 location)
        {
            X = Variable.Create(location.X);
            Y = Variable.Create(location.Y);
            Z = Variable.Create(location.Z);
        }

        public static Node Create(Vector3 location) => new Node(location);

        public static Node Create(Point3d location) => new Node((Vector3)location);

        public Variable X { get; }
        public Variable Y { get; }
        public Variable Z { get; }

        public Vector3 Location
        {
            get => new Vector3(X.Value, Y.Value, Z.Value);
            set
            {
                X.Value = value.X;
                Y.Value = value.Y;
                Z.Value = value.Z;
            }
        }

        /// <summary>
        /// The gradient at the node's x, y and z after the last compute; at a fixed direction it is
        /// the support's reaction.
        /// </summary>
        public Vector3 Residual { get; internal set; }

        public double DistanceTo(Node other) => (other.Location - Location).Length;

        public static explicit operator Point3d(Node node) => node.Location;
        public static explicit operator Point3f(Node node) => (Point3f)node.Location;
        public static explicit operator Vector3d(Node node) => node.Location;

        public override string ToString() => Location.ToString();
    }
}

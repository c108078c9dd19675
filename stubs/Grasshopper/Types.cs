// Stand-in for Grasshopper's data types (Grasshopper.Kernel.Types): the goo that wraps every value
// flowing through a parameter, and the goo of the built-in parameters. CastFrom takes a value of
// the goo's own type (and the few conversions below); CastTo hands out the value when it fits.
using System;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        bool CastFrom(object source);
        bool CastTo<Q>(ref Q target);
        object ScriptVariable();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }

        protected GH_Goo(T internal_data) { m_value = internal_data; }

        public virtual T Value
        {
            get => m_value;
            set => m_value = value;
        }

        public abstract bool IsValid { get; }
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public abstract override string ToString();

        public virtual bool CastFrom(object source)
        {
            if (source is not T value)
                return false;
            Value = value;
            return true;
        }

        public virtual bool CastTo<Q>(ref Q target)
        {
            if (Value is not Q value)
                return false;
            target = value;
            return true;
        }

        public virtual object ScriptVariable() => Value;
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        /// <summary>The id of the Rhino object this geometry was referenced from, or empty.</summary>
        Guid ReferenceID { get; set; }
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }

        protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

        public Guid ReferenceID { get; set; }

        public override string TypeDescription => $"Contains a {TypeName.ToLower()}";
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double number) : base(number) { }

        public override bool IsValid => !double.IsNaN(Value);
        public override string TypeName => "Number";
        public override string TypeDescription => "A double precision floating point number";
        public override IGH_Goo Duplicate() => new GH_Number(Value);
        public override string ToString() => Value.ToString();

        /// <summary>
        /// Only a double, or an int widened to double, is taken here. Grasshopper's GH_Number also
        /// converts text, so a string such as "2.5" fails in this stub but succeeds in Grasshopper.
        /// </summary>
        public override bool CastFrom(object source) => source is int i ? base.CastFrom((double)i) : base.CastFrom(source);
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int number) : base(number) { }

        public override bool IsValid => true;
        public override string TypeName => "Integer";
        public override string TypeDescription => "A 32-bit integer";
        public override IGH_Goo Duplicate() => new GH_Integer(Value);
        public override string ToString() => Value.ToString();

        /// <summary>
        /// A double is rounded by Math.Round to the nearest even on ties, so 2.5 gives 2 and 3.5
        /// gives 4. Text, which Grasshopper's GH_Integer converts, fails in this stub.
        /// </summary>
        public override bool CastFrom(object source) =>
            source is double d ? base.CastFrom((int)Math.Round(d)) : base.CastFrom(source);
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Boolean";
        public override string TypeDescription => "A boolean (True or False)";
        public override IGH_Goo Duplicate() => new GH_Boolean(Value);
        public override string ToString() => Value ? "True" : "False";

        /// <summary>
        /// Only a bool or an int (non-zero gives True) is taken. Text such as "True", which
        /// Grasshopper's GH_Boolean converts, fails in this stub.
        /// </summary>
        public override bool CastFrom(object source) => source is int i ? base.CastFrom(i != 0) : base.CastFrom(source);
    }

    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d point) : base(point) { }

        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Point";
        public override IGH_Goo Duplicate() => new GH_Point(Value);
        public override string ToString() => Value.ToString();

        public override bool CastFrom(object source) => source is Point p ? base.CastFrom(p.Location) : base.CastFrom(source);
    }

    public class GH_Vector : GH_Goo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d vector) : base(vector) { }

        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Vector";
        public override string TypeDescription => "A 3D vector";
        public override IGH_Goo Duplicate() => new GH_Vector(Value);
        public override string ToString() => Value.ToString();
    }

    public class GH_Line : GH_GeometricGoo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line line) : base(line) { }

        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Line";
        public override IGH_Goo Duplicate() => new GH_Line(Value);
        public override string ToString() => $"Line (L:{Value.Length})";

        public override bool CastFrom(object source) => source is LineCurve c ? base.CastFrom(c.Line) : base.CastFrom(source);
    }

    public class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve curve) : base(curve) { }

        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Curve";
        public override IGH_Goo Duplicate() => new GH_Curve(Value?.DuplicateCurve());
        public override string ToString() => Value?.GetType().Name ?? "Null curve";

        public override bool CastFrom(object source) => source is Line l ? base.CastFrom(new LineCurve(l)) : base.CastFrom(source);
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh mesh) : base(mesh) { }

        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Mesh";
        public override IGH_Goo Duplicate() => new GH_Mesh(Value?.DuplicateMesh());
        public override string ToString() => Value == null ? "Null mesh" : $"Mesh (V:{Value.Vertices.Count} F:{Value.Faces.Count})";
    }

    public class GH_Brep : GH_GeometricGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep brep) : base(brep) { }

        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Brep";
        public override IGH_Goo Duplicate() => new GH_Brep(Value?.DuplicateBrep());
        public override string ToString() => Value == null ? "Null brep" : $"Brep (F:{Value.Faces.Count})";

        public override bool CastFrom(object source) => source is Surface s ? base.CastFrom(Brep.CreateFromSurface(s)) : base.CastFrom(source);
    }

    /// <summary>A surface, kept as a Brep of one face as in Grasshopper.</summary>
    public class GH_Surface : GH_GeometricGoo<Brep>
    {
        public GH_Surface() { }
        public GH_Surface(Brep brep) : base(brep) { }
        public GH_Surface(Surface surface) : base(Brep.CreateFromSurface(surface)) { }

        public override bool IsValid => Value != null && Value.IsValid;
        public override string TypeName => "Surface";
        public override IGH_Goo Duplicate() => new GH_Surface(Value?.DuplicateBrep());
        public override string ToString() => Value == null ? "Null surface" : "Surface";

        public override bool CastFrom(object source) => source switch
        {
            Surface s => base.CastFrom(Brep.CreateFromSurface(s)),
            Brep b => b.Faces.Count == 1 && base.CastFrom(b),
            _ => false,
        };
    }

    public class GH_MeshingParameters : GH_Goo<MeshingParameters>
    {
        public GH_MeshingParameters() { }
        public GH_MeshingParameters(MeshingParameters value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => "Mesh Parameters";
        public override string TypeDescription => "Settings for meshing Breps";
        public override IGH_Goo Duplicate() => new GH_MeshingParameters(new MeshingParameters(Value));
        public override string ToString() => "Mesh Settings";
    }

    /// <summary>Generic data: any value that has no goo of its own.</summary>
    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => Value?.GetType().Name ?? "Null";
        public override string TypeDescription => "A wrapped object";
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(Value);
        public override string ToString() => Value?.ToString() ?? "Null";
    }
}

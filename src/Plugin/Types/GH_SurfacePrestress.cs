using Grasshopper.Kernel.Types;
using Vector3d = Rhino.Geometry.Vector3d;

namespace EQlib.Plugin.Types
{
    /// <summary>
    /// Grasshopper wrapper for a surface prestress (n11, n22, n12).
    /// </summary>
    internal class GH_SurfacePrestress : GH_Goo<Vector3>
    {
        public GH_SurfacePrestress() { }
        public GH_SurfacePrestress(Vector3 value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "eq Prestress";
        public override string TypeDescription => "";

        /// <summary>
        /// Rhino vectors, raw or wrapped, are read as (n11, n22, n12).
        /// </summary>
        public override bool CastFrom(object source)
        {
            switch (source)
            {
                case Vector3 val:
                    Value = val;
                    return true;
                case Vector3d v:
                    Value = (Vector3)v;
                    return true;
                case GH_Vector v:
                    Value = (Vector3)v.Value;
                    return true;
            }
            return base.CastFrom(source);
        }

        public override IGH_Goo Duplicate() => new GH_SurfacePrestress(Value);
        public override string ToString() => $"Prestress ({Value})";
    }
}

// Stand-in for Grasshopper's built-in parameters (Grasshopper.Kernel.Parameters), the ones the
// Add…Parameter methods of the parameter managers create.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base(new GH_InstanceDescription("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("6B97699A-0D31-41F0-B00A-FC4477BA0457");
    }

    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        public Param_Integer() : base(new GH_InstanceDescription("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("B0F06006-E4B9-4410-A09A-6FE745293C23");
    }

    public class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("F63399AA-A317-4FBE-A719-12BD24C81DC1");
    }

    public class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base(new GH_InstanceDescription("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("1083119A-F6D3-4B86-8F46-8BDBCDC95518");
    }

    public class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base(new GH_InstanceDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("BCFA600C-ACCD-469F-AD31-46002561CB53");
    }

    public class Param_Surface : GH_PersistentParam<GH_Surface>
    {
        public Param_Surface() : base(new GH_InstanceDescription("Surface", "Srf", "Contains a collection of surfaces", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("763276EB-02A8-4318-B174-EFB3372F0F66");
    }

    public class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base(new GH_InstanceDescription("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("BE36AB2E-036C-4842-B0CB-F57F10D53F04");
    }

    public class Param_MeshParameters : GH_PersistentParam<GH_MeshingParameters>
    {
        public Param_MeshParameters() : base(new GH_InstanceDescription("Mesh Settings", "MSet", "Represents a list of mesh settings", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("F937EB8A-64B5-4F86-B316-87A517072C37");
    }

    /// <summary>Any geometry, each item in the goo of its own type.</summary>
    public class Param_Geometry : GH_PersistentParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("8B54CCDC-032A-4A60-83EE-5E32D231BBB4");

        /// <summary>
        /// A value that has no geometric goo, such as a number, becomes null here without the error
        /// message that GH_Param's own Convert records. Grasshopper reports that as a failed data
        /// conversion.
        /// </summary>
        protected override IGH_GeometricGoo Convert(object data) => data as IGH_GeometricGoo ?? GH_Convert.ToGeometricGoo(data);
    }

    /// <summary>Any data: goo stays as it is, a plain value gets the goo of its type.</summary>
    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(new GH_InstanceDescription("Generic Data", "Data", "Contains a collection of generic data", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("0AF87FEE-1A82-4785-A8F9-3C2F908AB6E8");

        protected override IGH_Goo Convert(object data) => GH_Convert.ToGoo(data);
    }
}

/*
 * Plain Grasshopper parameter that carries material values, with no preview or bake support.
 */
using Grasshopper.Kernel;
using System;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class MaterialParameter : GH_Param<GH_Material> {
        public override Guid ComponentGuid => new Guid("{167CD751-8183-4D41-A823-7669A9401D49}");

        public MaterialParameter() : base(new GH_InstanceDescription(
                "eq Material", "Material", string.Empty, "EQ", "Parameters")) { }
    }
}

/*
 * Plain Grasshopper parameter that carries surface prestress values, without preview or bake
 * support.
 */
using Grasshopper.Kernel;
using System;
using EQlib.Plugin.Types;

namespace EQlib.Plugin.Parameters {
    internal class SurfacePrestressParameter : GH_Param<GH_SurfacePrestress> {
        public override Guid ComponentGuid => new Guid("{A2BCE79B-D757-415A-9A0A-27FF9214F154}");

        public SurfacePrestressParameter() : base(new GH_InstanceDescription(
                "eq Prestress", "Prestress", string.Empty, "EQ", "Parameters")) { }
    }
}

/*
 * Declares the Grasshopper parameter that carries GH_DesignNumber values, listed under EQ >
 * Parameters with a fixed GUID.
 */
using EQlib.Plugin.Types;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using System;

namespace EQlib.Plugin.Parameters
{
    class NumberDesignParameter<T> : GH_Param<GH_DesignNumber<T>>
    {
        public override Guid ComponentGuid { get; } = new Guid("{795A1FA3-C301-4C62-AB80-DF477485C0DE}");

        public NumberDesignParameter() : base(new GH_InstanceDescription("eq DesignParameter", "DesignParameter", "", "EQ", "Parameters"))
        {
        }
    }
}

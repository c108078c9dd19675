using System;
using Grasshopper.Kernel;

namespace EQlib.Plugin
{
    /// <summary>
    /// The plug-in's start: Grasshopper finds this class in the assembly and then loads every
    /// component in it.
    /// </summary>
    public class EQlibInfo : GH_AssemblyInfo
    {
        public override string Name => "EQlib";

        public override Guid Id => new Guid("{1E94E8D6-4A71-4E1C-B833-86210A1DE3EC}");

        public override string Description => "Form finding and structural analysis: trusses, cables, membranes, supports and loads solved for equilibrium.";
    }
}

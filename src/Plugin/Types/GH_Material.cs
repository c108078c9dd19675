using Grasshopper.Kernel.Types;

namespace EQlib.Plugin.Types
{
    /// <summary>
    /// Grasshopper wrapper for an isotropic material.
    /// </summary>
    internal class GH_Material : GH_Goo<IsotropicMaterial>
    {
        public GH_Material() { }
        public GH_Material(IsotropicMaterial value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => "eq Material";
        public override string TypeDescription => "";

        /// <summary>
        /// Passes on the same material; nothing here copies it.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_Material(Value);
        public override string ToString() => Value == null ? "Null material" : $"Material (E:{Value.YoungsModulus} ν:{Value.PoissonsRatio})";
    }
}

/*
 * Wraps a CrossSection as Grasshopper data. Parameters can then accept cross sections directly, or
 * integers and numbers, which are read as the area of a circular cross section. A wrapper is valid
 * only while it holds a non-null value.
 */
using Grasshopper.Kernel.Types;
using EQlib.Geometry;

namespace EQlib.Plugin.Types
{
    internal class GH_CrossSection : GH_Goo<CrossSection>
    {
        public GH_CrossSection() { }
        public GH_CrossSection(CrossSection value) : base(value) { }

        public override bool IsValid => Value != null;
        public override string TypeName => "eq Cross Section";
        public override string TypeDescription => "";

        public override bool CastFrom(object source)
        {
            switch (source)
            {
                case CrossSection val:
                    Value = val;
                    return true;
                case GH_CrossSection gh:
                    Value = gh.Value;
                    return true;
                // Example: the number 2, as an int, GH_Integer, double or GH_Number, becomes a
                // circular cross section of area 2.
                case int i:
                    Value = CrossSection.CreateCircleFromArea(i);
                    return true;
                case GH_Integer i:
                    Value = CrossSection.CreateCircleFromArea(i.Value);
                    return true;
                case double d:
                    Value = CrossSection.CreateCircleFromArea(d);
                    return true;
                case GH_Number d:
                    Value = CrossSection.CreateCircleFromArea(d.Value);
                    return true;
            }
            // Sources that match none of the cases above are handed to the base class, which may
            // reject them.
            return base.CastFrom(source);
        }

        public override IGH_Goo Duplicate() => new GH_CrossSection(Value);
        /// <summary>
        /// A wrapper with a null value prints "Null cross section" instead of failing.
        /// </summary>
        public override string ToString() => Value?.ToString() ?? "Null cross section";
    }
}

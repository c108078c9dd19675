/*
 * Wraps a DesignNumber in Grasshopper's goo type so it can flow between components and convert to
 * and from plain values.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using System.Runtime.CompilerServices;

namespace EQlib.Plugin.Types
{
    class GH_DesignNumber<T> : GH_Goo<DesignNumber<T>>
    {
        public override string TypeName { get; } = "eq DesignNumber";
        public override string TypeDescription { get; } = "";

        public GH_DesignNumber() : base() { }

        public GH_DesignNumber(DesignNumber<T> value) : base(value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override bool IsValid =>
            Value!=null;

        public override IGH_Goo Duplicate()
        {
            // The copy shares the same DesignNumber instance, so changes to its Value, Timestep or
            // Factory show through both wrappers.
            return new GH_DesignNumber<T>(Value);
        }

        /// <summary>
        /// A plain T or a goo of T is wrapped in a fresh DesignNumber with no Factory set; any
        /// other source falls back to the base conversion.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if(source is T v)
            {
                Value = new DesignNumber<T>(v);
                return true;
            }
            if(source is GH_Goo<T> goo)
            {
                Value = new DesignNumber<T>(goo.Value);
                return true;
            }
            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // This hands out the stored DesignNumber itself when Q can hold it, such as
            // DesignNumber<T> or object; any other target type returns false.
            if(typeof(Q).IsAssignableFrom(m_value.GetType()))
            {
                target = (Q)(object)m_value;
                return true;
            }
            return false;
        }
    }
}

/*
 * Defines a Grasshopper component that turns a list of timesteps and a list of numbers into one
 * design number output. The output starts at the first value and carries a nested chain of
 * modifier callbacks. When the innermost callback is invoked with a timestep, it asks
 * Interpolate.Linear for a value over the captured arrays. It then writes both that value and the
 * timestep onto the parameter it was given.
 */
using EQlib;
using EQlib.Plugin.Parameters;
using EQlib.Plugin.Properties;
using EQlib.Plugin.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EQlib.Plugin.ElementComponents
{
    class ConstructTimeline : GH_Component
    {
        public override Guid ComponentGuid { get; } = new Guid("{7DBEE1B2-F14B-4EAE-B2AE-C0D841D9C2CC}");

        public ConstructTimeline() : base("eq Timeline", "Time", "", "EQ", "1 | Elements")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Timesteps", "T", "", GH_ParamAccess.list);
            pManager.AddNumberParameter("Values", "V", "", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NumberDesignParameter<double>(),"Value", "V", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<int> timesteps = new List<int>();
            if(!DA.GetDataList(0, timesteps))
                return;
            List<double> values = new List<double>();
            if (!DA.GetDataList(1, values))
                return;

            // ToArray makes new arrays, so the closures below keep this solve's inputs even if the
            // lists change later.
            int[] ts = timesteps.ToArray();
            double[] vs = values.ToArray();
            ParameterModifier<double> modifier =
                new ParameterModifier<double>(
                    parameter => new Modifier(
                        model => new Modification(
                            timestep =>
                            {
                                // If the interpolation reports failure, the parameter keeps its
                                // previous Value and Timestep untouched.
                                if (!Interpolate.Linear(ts, vs, timestep, out double result))
                                    return;

                                parameter.Value = result;
                                parameter.Timestep = timestep;
                            })));

            // The output starts at the first input value and leaves Timestep at its default of 0
            // until the modification callback runs.
            DA.SetData(0, new GH_DesignNumber<double>()
            {
                Value = new DesignNumber<double>(values[0])
                {
                    Factory = modifier,
                },
            });
        }

        protected override Bitmap Icon => Resources.eqlib_e_truss;

        public override GH_Exposure Exposure => GH_Exposure.primary;
    }
}

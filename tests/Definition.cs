/*
 * Test helpers that stand in for Grasshopper's canvas. Set and Wire return the component they
 * change, so calls can be chained. Run expires each component in the order given, so a source must
 * be listed before the components wired to it. Out flattens one output's volatile data over all
 * branches and unwraps each goo with ScriptVariable into a plain value.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

namespace EQlib.Tests
{
    /// <summary>
    /// Does Grasshopper's part in a test: gives inputs data, wires outputs to inputs and computes
    /// components in order.
    /// </summary>
    internal static class Definition
    {
        public static T Set<T>(this T component, int input, params object[] data) where T : GH_Component
        {
            // Every item goes into the single branch {0}, in the order given.
            component.Params.Input[input].AddVolatileDataList(new GH_Path(0), data);
            return component;
        }

        public static T Wire<T>(this T component, int input, GH_Component source, int output = 0) where T : GH_Component
        {
            component.Params.Input[input].AddSource(source.Params.Output[output]);
            return component;
        }

        public static void Run(params GH_Component[] components)
        {
            foreach (var component in components)
                component.ExpireSolution(true);
        }

        public static List<object> Out(this GH_Component component, int output = 0) =>
            component.Params.Output[output].VolatileData.AllData(true).Select(o => o.ScriptVariable()).ToList();
    }
}

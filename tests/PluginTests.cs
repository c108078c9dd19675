/*
 * Checks two plugin-wide properties: that a component icon loads at 24 by 24 pixels, and that
 * every concrete, non-generic Grasshopper active object in the model's assembly reports a distinct
 * component id.
 */
using System;
using System.Linq;
using EQlib.Plugin.Components;
using Grasshopper.Kernel;
using Xunit;

namespace EQlib.Tests
{
    public class PluginTests
    {
        [Fact]
        public void AComponentsIconLoadsFromTheResources()
        {
            var icon = new ConstructLoadNode().Icon_24x24;
            Assert.Equal(24, icon.Width);
            Assert.Equal(24, icon.Height);
        }

        [Fact]
        public void EachComponentAndParameterOfThePluginHasItsOwnId()
        {
            // Grasshopper loads one object per id, so a shared id hides all but one of them.
            var ids = typeof(Model).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && t.IsSubclassOf(typeof(GH_ActiveObject)))
                .Select(t => ((GH_ActiveObject)Activator.CreateInstance(t, true)).ComponentGuid).ToList();
            // Requiring more than 20 ids stops the test from passing when the type query finds
            // nothing, since an empty list is trivially distinct.
            Assert.True(ids.Count > 20);
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }
    }
}

using EQlib.Plugin.Components;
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
    }
}

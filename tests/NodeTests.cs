using Xunit;

namespace EQlib.Tests
{
    public class NodeTests
    {
        [Fact]
        public void DistanceToIsTheLengthBetweenLocations()
        {
            var a = Node.Create(new Vector3(0, 0, 0));
            var b = Node.Create(new Vector3(3, 4, 0));
            Assert.Equal(5, a.DistanceTo(b), 12);
        }
    }
}

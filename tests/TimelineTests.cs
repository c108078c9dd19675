/*
 * Builds a timeline component from timesteps and values and takes its single DesignNumber output.
 * The test then moves that number to a given timestep through its factory and reads back the value
 * and the timestep.
 */
using EQlib.Plugin;
using EQlib.Plugin.ElementComponents;
using Xunit;

namespace EQlib.Tests
{
    public class TimelineTests
    {
        private static DesignNumber<double> Timeline(object[] timesteps, object[] values)
        {
            var timeline = new ConstructTimeline().Set(0, timesteps).Set(1, values);
            Definition.Run(timeline);
            return (DesignNumber<double>)Assert.Single(timeline.Out());
        }

        private static (double, int) At(DesignNumber<double> number, int timestep)
        {
            // The factory is called with the number, then with null, then with the timestep. The
            // last call updates the number itself, which is then read.
            number.Factory(number)(null)(timestep);
            return (number.Value, number.Timestep);
        }

        [Fact]
        public void TheTimelineInterpolatesBetweenItsTimestepsAndKeepsItsValueOutsideThem()
        {
            var number = Timeline([0, 10], [0.0, 1.0]);
            Assert.Equal(0, number.Value);
            Assert.Equal((0.5, 5), At(number, 5));
            // Timestep 20 lies past the last timestep, so the number keeps the value and timestep
            // 5 from the previous call.
            Assert.Equal((0.5, 5), At(number, 20));
            Assert.Equal((1.0, 10), At(number, 10));
            Assert.Equal((0.0, 0), At(number, 0));
        }

        [Fact]
        public void TimestepsAndValuesOfDifferentLengthsChangeNothing()
        {
            var number = Timeline([0, 10], [0.0, 1.0, 2.0]);
            // With three values for two timesteps, the step to 5 leaves the initial value 0 and
            // timestep 0.
            Assert.Equal((0.0, 0), At(number, 5));
        }
    }
}

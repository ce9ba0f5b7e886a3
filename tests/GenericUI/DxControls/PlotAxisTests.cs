/*
 * Checks how EddPlotYAxis gets its range and how TimeScale picks its interval unit. An axis whose
 * SourceData has no AxisData is inferred and widens to the values it is given. An axis with
 * AxisData takes its name and range from that data. A logarithmic axis replaces a lower bound of
 * zero with the smallest value of the channels drawn on it.
 */
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>The plot axes of EDD data and the time scale.</summary>
    public class PlotAxisTests
    {
        [Fact]
        public void AnInferredAxisTakesTheValuesRoundedToTheScaleStepAndAGivenAxisItsRange()
        {
            EddPlotYAxis inferred = new EddPlotYAxis(new SourceData { Label = "Temperature" });
            Assert.True(inferred.EddAxis.IsInferred);
            // For 21.5 and 270, the range becomes 20 to 300: the minimum is rounded down and the
            // maximum up to the scale step.
            inferred.EddAxis.SetRangeByValue(21.5);
            inferred.EddAxis.SetRangeByValue(270);
            Assert.Equal(20, inferred.Min);
            Assert.Equal(300, inferred.Max);

            EddPlotYAxis given = new EddPlotYAxis(new SourceData { Label = "Temperature", YAxis = new AxisData { Name = "T", Min = -50, Max = 150 } });
            Assert.False(given.EddAxis.IsInferred);
            Assert.Equal("T", given.Name);
            Assert.Equal(-50, given.Min);
            // Span is Max minus Min: 150 - (-50) = 200.
            Assert.Equal(200, given.Span);
        }

        [Fact]
        public void ALogarithmicAxisStartsAboveZeroFromTheChannelsItShows()
        {
            GuiPlot plot = new GuiPlot();
            // The given minimum of 0 cannot lie on a logarithmic scale, so the test expects it to
            // be replaced.
            EddPlotYAxis axis = new EddPlotYAxis(new SourceData { YAxis = new AxisData { Name = "Y", IsLogarithmic = true, Min = 0, Max = 1000 } });
            plot.YAxes.Add(axis);
            // The channel is tied to the axis by the name "Y", which matches the AxisData Name.
            PlotChannelTrace channel = new PlotChannelTrace { YAxisName = "Y" };
            plot.Channels.Add(channel);
            channel.AddXY(0, 3);
            channel.AddXY(1, 700);
            // Update recomputes the range from the channels: their smallest value, 3, becomes Min,
            // while the given Max of 1000 is kept.
            axis.EddAxis.Update(new SourceData { YAxis = new AxisData { Name = "Y", IsLogarithmic = true, Min = 0, Max = 1000 } });
            Assert.Equal(3, axis.Min);
            Assert.Equal(1000, axis.Max);
        }

        [Fact]
        public void NinetySecondsOfOneSecondCyclesAreCountedInSeconds()
        {
            // A 1000 ms cycle over 90000 ms gives 90 steps of one second; counting both ends gives
            // 91 intervals.
            TimeScale scale = new TimeScale(1000, 90000);
            Assert.Equal(IntervalStyle.Second, scale.IntervalStyle);
            Assert.Equal(91, scale.IntervalCount);
        }
    }
}

// GenericUI Data.Presentation: the data a chart or graph plots (missing from the folder; written from
// their users in 008): an axis with its name and range, a source with its label and axis, a waveform
// with its axis.
namespace ZenbeFen.Frameworks.GenericUI.Data.Presentation
{
	/// <summary>An EDD axis: its name and, when the EDD gives them, its range and log scaling.</summary>
	public class AxisData
	{
		public string Name { get; set; }
		public double? Min { get; set; }
		public double? Max { get; set; }
		public bool IsLogarithmic { get; set; }
	}

	/// <summary>An EDD source: its label and its Y axis (none: the range is inferred).</summary>
	public class SourceData
	{
		public string Label { get; set; }
		public AxisData YAxis { get; set; }
	}

	/// <summary>An EDD waveform: its Y axis (none: the range is inferred).</summary>
	public class WaveFormData
	{
		public AxisData YAxis { get; set; }
	}
}

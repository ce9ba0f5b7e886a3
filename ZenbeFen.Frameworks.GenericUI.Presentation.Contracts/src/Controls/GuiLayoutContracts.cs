using System.Drawing;

// GenericUI Presentation.Controls: the layout values of the controls (008 lays its controls out with
// them) and the chart's source container; missing from folder 012, written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
	/// <summary>How an auto sized control follows its content.</summary>
	public enum GuiAutoSizeMode
	{
		GrowAndShrink,
		GrowOnly,
		None,
	}

	/// <summary>The space inside (padding) or around (margin) a control, per edge.</summary>
	public struct GuiPadding
	{
		public static readonly GuiPadding Empty = new GuiPadding(0);

		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public GuiPadding(int all)
			: this(all, all, all, all)
		{
		}

		public GuiPadding(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Horizontal
		{
			get { return Left + Right; }
		}

		public int Vertical
		{
			get { return Top + Bottom; }
		}

		public Size Size
		{
			get { return new Size(Horizontal, Vertical); }
		}

		public static bool operator ==(GuiPadding a, GuiPadding b)
		{
			return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
		}

		public static bool operator !=(GuiPadding a, GuiPadding b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is GuiPadding && this == (GuiPadding)obj;
		}

		public override int GetHashCode()
		{
			return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
		}
	}

	/// <summary>The holder of a chart's source values.</summary>
	public interface IGuiChartSourceValuesContainer
	{
	}
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// EDD layout interface
	/// </summary>
	public interface IEddMenuLayout
	{
		/// <summary>
		/// number of column for cotainer
		/// </summary>
		int ColumnCount
		{
			// Get-only; the column count comes from the layout and UpdateLayout applies it.
			get;
		}

		/// <summary>
		/// The parent container in layout
		/// </summary>
		IEddMenuLayout ParentLayoutContainer
		{
			get;
			// Links nested layouts upward; null is expected for a top-level container.
			set;
		}

		/// <summary>
		/// update layout based on layoutcount
		/// </summary>
		void UpdateLayout();
	}
}

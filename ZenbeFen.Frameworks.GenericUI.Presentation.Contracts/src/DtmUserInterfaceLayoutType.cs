namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Layout types of DTM user interface.
	/// </summary>
	public enum DtmUserInterfaceLayoutType : int
	{
		/// <summary>
		/// Standard layout.
		/// </summary>
		Standard = 0,

		/// <summary>
		/// Advanced layout.
		/// </summary>
		Advanced = 1,

		/// <summary>
		/// Tabbed layout.
		/// </summary>
		Tabbed = 2,
	}
}

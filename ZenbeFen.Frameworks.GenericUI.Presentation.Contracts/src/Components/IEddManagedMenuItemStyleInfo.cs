namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Menu item style information interface.
	/// </summary>
	public interface IEddManagedMenuItemStyleInfo
	{
		/// <summary>
		/// Dialog menu style.
		/// </summary>
		bool IsDialogStyle
		{
			// Several style flags may be true at once; nothing here makes them exclusive.
			get;
		}

		/// <summary>
		/// Window menu style.
		/// </summary>
		bool IsWindowStyle
		{
			get;
		}

		/// <summary>
		/// Page menu style.
		/// </summary>
		bool IsPageStyle
		{
			get;
		}
		
		/// <summary>
		/// Group menu style.
		/// </summary>
		bool IsGroupStyle
		{
			get;
		}

		/// <summary>
		/// Menu menu style.
		/// </summary>
		bool IsMenuStyle
		{
			get;
		}

		/// <summary>
		/// Table menu style.
		/// </summary>
		bool IsTableStyle
		{
			get;
		}

		/// <summary>
		/// Plugin menu.ContentPlugin style.
		/// </summary>
		bool IsPluginStyle
		{
			get;
		}

		/// <summary>
		/// Collection menu style.
		/// </summary>
		bool IsCollectionStyle
		{
			get;
		}

		/// <summary>
		/// Wizard menu style.
		/// </summary>
		bool IsWizardStyle
		{
			get;
		}

		/// <summary>
		/// Whether this item containes pages.
		/// </summary>
		bool ContainsPages
		{
			// Reports page content separately from IsPageStyle, which describes the item itself.
			get;
		}
	}
}

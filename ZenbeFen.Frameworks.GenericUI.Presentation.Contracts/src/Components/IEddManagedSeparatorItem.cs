using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Interface for behaviour of separator item.
	/// </summary>
	public interface IEddManagedSeparatorItem :
		IEddManagedItem
	{
		/// <summary>
		/// Gets whether this item is separator inner representation or not.
		/// </summary>
		bool IsSeparator
		{
			// Items of this type may still report false here.
			get;
		}

		/// <summary>
		/// Gets whether this item represents vertical separator or not.
		/// </summary>
		bool IsVertical
		{
			// Only meaningful when IsSeparator is true.
			get;
		}
	}
}

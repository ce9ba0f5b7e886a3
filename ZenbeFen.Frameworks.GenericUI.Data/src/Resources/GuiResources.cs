/*
 * Declares the localised texts and images of the generic user interface as static readonly fields,
 * built once per nested class when that class is first used. Text makes each LocalizedString from
 * the class's namespace constant, a dotted key and an English default. Image makes each
 * LocalizedImage from the same namespace plus ".Images" and a key. Each key repeats the nested
 * path below GuiResources or Images, for example NavigationTree.ValueColumnCaption.
 */
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Frameworks.GenericUI.Data.Resources
{
	/// <summary>
	/// The localised texts and images of the generic user interface (missing from the folder; written from
	/// their users in 008 and 014). The bridge's resource manager turns each key into its text or image.
	/// </summary>
	public static class GuiResources
	{
		/// <summary>
		/// Base name shared by every text; images append ".Images" to it, so texts and images
		/// resolve under two separate names.
		/// </summary>
		private const string Namespace = "ZenbeFen.Frameworks.GenericUI.Data.Resources.GuiResources";

		/// <summary>
		/// Passes null for the third and fifth constructor arguments; only the namespace, key and
		/// default text vary between entries.
		/// </summary>
		private static LocalizedString Text(string id, string defaultText)
		{
			return new LocalizedString(Namespace, id, null, defaultText, null);
		}

		/// <summary>
		/// Example: Image("Common.Spacer") yields a LocalizedImage for the namespace plus ".Images"
		/// and the key Common.Spacer.
		/// </summary>
		private static LocalizedImage Image(string id)
		{
			return new LocalizedImage(Namespace + ".Images", id);
		}

		/// <summary>
		/// Texts for the states of a DTM parameter value. Their keys start with DtmParameterState,
		/// the same prefix the images in Images.DtmParameterState use, so most states have a text
		/// and an image with the same key under the two names.
		/// </summary>
		public static class DtmParameterState
		{
			public static readonly LocalizedString Modified = Text("DtmParameterState.Modified", "The value was changed and is not written yet.");
			public static readonly LocalizedString ModifiedOutOfRange = Text("DtmParameterState.ModifiedOutOfRange", "The value is out of range.");
			public static readonly LocalizedString ModifiedInvalidFormat = Text("DtmParameterState.ModifiedInvalidFormat", "The value has a wrong format.");
			public static readonly LocalizedString ModifiedTooLong = Text("DtmParameterState.ModifiedTooLong", "The value is too long.");
			public static readonly LocalizedString ModifiedWrong = Text("DtmParameterState.ModifiedWrong", "The value is wrong.");
			public static readonly LocalizedString WriteFailed = Text("DtmParameterState.WriteFailed", "The value could not be written.");
			public static readonly LocalizedString Insecure = Text("DtmParameterState.Insecure", "The value is not secure.");
			public static readonly LocalizedString Invalid = Text("DtmParameterState.Invalid", "The value is invalid.");
			public static readonly LocalizedString Dynamic = Text("DtmParameterState.Dynamic", "The value is dynamic.");
		}

		public static class DtmParameterInfo
		{
			public static readonly LocalizedString PressEscapeMessage = Text("DtmParameterInfo.PressEscapeMessage", "Press Escape to restore the value.");
			public static readonly LocalizedString PressEnterMessage = Text("DtmParameterInfo.PressEnterMessage", "Press Enter to accept the value.");
			public static readonly LocalizedString Ranges = Text("DtmParameterInfo.Ranges", "Ranges");
		}

		public static class NavigationArea
		{
			public static readonly LocalizedString SearchLabel = Text("NavigationArea.SearchLabel", "Search:");
		}

		/// <summary>
		/// Default column captions are Parameter, Value and Unit; each key is NavigationTree plus
		/// the field name.
		/// </summary>
		public static class NavigationTree
		{
			public static readonly LocalizedString LabelColumnCaption = Text("NavigationTree.LabelColumnCaption", "Parameter");
			public static readonly LocalizedString ValueColumnCaption = Text("NavigationTree.ValueColumnCaption", "Value");
			public static readonly LocalizedString UnitColumnCaption = Text("NavigationTree.UnitColumnCaption", "Unit");
		}

		/// <summary>
		/// The Home item's text and tooltip; its image is Images.DtmToolBarItems.GotoHomeItem.
		/// </summary>
		public static class DtmToolBarItems
		{
			public static readonly LocalizedString GotoHomeItemText = Text("DtmToolBarItems.GotoHomeItemText", "Home");
			public static readonly LocalizedString GotoHomeItemTooltip = Text("DtmToolBarItems.GotoHomeItemTooltip", "Go to the start menu");
		}

		/// <summary>
		/// Image keys below this class leave out the Images prefix, because Image already places
		/// them under the images name: Images.Common.Empty has the key Common.Empty.
		/// </summary>
		public static class Images
		{
			public static class Common
			{
				public static readonly LocalizedImage Empty = Image("Common.Empty");
				public static readonly LocalizedImage EmptyParameterMarker = Image("Common.EmptyParameterMarker");
				public static readonly LocalizedImage SelectedParameterMarker = Image("Common.SelectedParameterMarker");
				public static readonly LocalizedImage Spacer = Image("Common.Spacer");
				public static readonly LocalizedImage BusyCircle = Image("Common.BusyCircle");
			}

			public static class DtmParameterState
			{
				public static readonly LocalizedImage Modified = Image("DtmParameterState.Modified");
				public static readonly LocalizedImage ModifiedOutOfRange = Image("DtmParameterState.ModifiedOutOfRange");
				public static readonly LocalizedImage ModifiedInvalidFormat = Image("DtmParameterState.ModifiedInvalidFormat");
				public static readonly LocalizedImage ModifiedWrong = Image("DtmParameterState.ModifiedWrong");
				public static readonly LocalizedImage WriteFailed = Image("DtmParameterState.WriteFailed");
				public static readonly LocalizedImage Insecure = Image("DtmParameterState.Insecure");
				public static readonly LocalizedImage Invalid = Image("DtmParameterState.Invalid");
				/// <summary>
				/// The dynamic state has two images, Dynamic1 and Dynamic2, against the single
				/// Dynamic text.
				/// </summary>
				public static readonly LocalizedImage Dynamic1 = Image("DtmParameterState.Dynamic1");
				public static readonly LocalizedImage Dynamic2 = Image("DtmParameterState.Dynamic2");
			}

			public static class DtmNavigationTree
			{
				public static readonly LocalizedImage MenuNode = Image("DtmNavigationTree.MenuNode");
				public static readonly LocalizedImage MenuNodeExpanded = Image("DtmNavigationTree.MenuNodeExpanded");
				public static readonly LocalizedImage ParameterNode = Image("DtmNavigationTree.ParameterNode");
				public static readonly LocalizedImage WizardNode = Image("DtmNavigationTree.WizardNode");
			}

			public static class DtmToolBarItems
			{
				public static readonly LocalizedImage GotoHomeItem = Image("DtmToolBarItems.GotoHomeItem");
			}
		}
	}
}

using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Base interface for DTM GUI controls that represents menu items.
	/// </summary>
	public interface IEddMenuControl : 
		IEddPresentationElement
	{
		/// <summary>
		/// Gets or sets the text for this control.
		/// </summary>
		string Text
		{
			// Text and ToolTip each raise their own change event, so handlers must subscribe to
			// both separately.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when Text has been changed.
		/// </summary>
		event System.EventHandler TextChanged;

		/// <summary>
		/// Gets or sets the tool tip for this control.
		/// </summary>
		string ToolTip
		{
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the ToolTip has been changed.
		/// </summary>
		event System.EventHandler ToolTipChanged;

		/// <summary>
		/// Gets or sets whether this control should be automatically resised to fit it's content.
		/// </summary>
		bool AutoSize
		{
			// When true the control sizes itself to content, which can override sizes set by a
			// parent layout.
			get;
			set;
		}

		/// <summary>
		/// Called to update this component when items in accociated managed menu item has been updated.
		/// </summary>
		/// <param name="presentationComponent">The presentation component this control has been created for.</param>
		void UpdatePresentation(IEddMenuPresentationComponent presentationComponent);

		/// <summary>
		/// Tells to the control that the parent control is layouting the items and we can ignore our layout controller.
		/// </summary>
		/// <param name="layoutController">The parent layout controller.</param>
		/// <remarks>
		/// This special activity is required for layouting the items.
		/// For example: the group box has the controller only for a space contained in the group boxes label.
		/// But children of the group box can be layouted according to the size of group box, hence the IEddMenuCotnrol 
		/// as a child of the group box will notify the parent group box layout controller in this maner.
		/// Group box in this case is the parent element, and the control is the child.
		/// </remarks>
		void SetParentLayoutController(IGuiLayoutController layoutController);
	}
}

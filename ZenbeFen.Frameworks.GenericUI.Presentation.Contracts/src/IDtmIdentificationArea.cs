using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of identification area control.
	/// </summary>
	public interface IDtmIdentificationArea : 
		IGuiDataControl,
		IGuiInteractionClient
	{
		/// <summary>
		/// Gets or sets content menu item for identification area.
		/// </summary>
		IEddManagedMenuItem Content
		{
			// Changing Content raises ContentChanged, so subscribers should not assign Content
			// from inside that handler.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the Content has been changed.
		/// </summary>
		event EventHandler ContentChanged;

		/// <summary>
		/// Sets content of identification area by menu name of content.
		/// </summary>
		/// <param name="contentMenuName">The name (not label) of Content as defined in DD.</param>
		/// <param name="accessType">Access restriction of operation to perform.</param>
		/// <remarks>
		/// This method uses DD.FindMenuByName implementation.
		/// That means that the only access restriction checks is done in DDS.
		/// </remarks>
		void SetContentByName(string contentMenuName, EddDataTypes.EddAccessType accessType);

		/// <summary>
		/// Gets logo picture box object from the left side of identification area.
		/// </summary>
		IDtmIdentificationAreaPictureBox LogoLeftSide
		{
			// Both logo boxes are get-only; callers change their image and dynamic visibility, not
			// the instance.
			get;
		}

		/// <summary>
		/// Gets logo picture box object from the right side of identification area.
		/// </summary>
		IDtmIdentificationAreaPictureBox LogoRightSide
		{
			get;
		}
	}
}

/*
 * Binds a bar button to a local EDD variable. The constructor builds an EddVariable for the given
 * name, subscribes to its value and validity events, initializes it through the DTM bridge, then
 * forces one value-changed notification so the caption is set before the button is first shown.
 * Value changes set the text, with an underlined font, and validity changes drive Visible. Dispose
 * unhooks both handlers and disposes the variable.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;

	using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
	using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
	using ZenbeFen.Frameworks.GenericUI.DtmBridge;
	using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
	using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
	using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

	using CoDIA.Infrastructure.DesignByContract;
	using CoDIA.Infrastructure.Logging;

	/// <summary>
	/// EDD aware ButtonItem.
	/// </summary>
	public class EddButtonBarItem : GuiBarButtonItem, IGuiBarButtonItem
	{
		private readonly string _EddVariableName;
		private EddVariable _Entity;
		private IDtmBridge _DtmBridge;

		/// <summary>
		/// Initializes a new instance of EddButtonBarItem.
		/// </summary>
		/// <param name="dtmBridge">Dtm bridge.</param>
		/// <param name="eddVariableName">Name of the EDD variable.</param>
		public EddButtonBarItem(IDtmBridge dtmBridge, string eddVariableName)
		{
			_EddVariableName = eddVariableName;
			_Entity = null;
			_DtmBridge = null;
			// Handlers are attached before Initialize and the forced PerformVariableValueChanged
			// call, so any notification raised during setup reaches this button.
			_Entity = new EddVariable(
				new EddEntityRef(_EddVariableName, EddEntityType.LocalVariable), EddMenuItemQualifiers.None);
			_Entity.VariableValueChanged += OnVariableValueChanged;
			_Entity.ValidityChanged += OnValidityChanged;
			_DtmBridge = dtmBridge;
			_Entity.Initialize(dtmBridge);
			_Entity.PerformVariableValueChanged();
			Visible = CheckIfVisible();
		}

		/// <summary>
		/// Check validity.
		/// </summary>
		private bool CheckIfVisible()
		{
			// Visibility mirrors the entity's current validity; an invalid variable keeps the
			// button hidden until ValidityChanged fires.
			bool visible = false;
			if( _Entity.Validity )
			{
				visible = true;
			}
			return visible;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Handlers are removed before the entity is disposed so it can no longer call back
			// into this button.
			if( disposing )
			{
				if( _Entity != null )
				{
					_Entity.VariableValueChanged -= OnVariableValueChanged;
					_Entity.ValidityChanged -= OnValidityChanged;
					_Entity.Dispose();
				}
				Visible = false;
			}
		}

		/// <summary>
		/// Handles new string value.
		/// </summary>
		private void OnVariableValueChanged(object sender, EventArgs e)
		{
			if( _Entity == null )
				return;

			// Get string value
			EddVariable lDdVariable = sender as EddVariable;
			// The value is read from the event sender, which must be an EddVariable; any other
			// sender fails the DbC precondition.
			DbC.Require(this, (lDdVariable != null), "Expected sender type of 'EddVariable'");
			IEddVariableValue lStringValue = lDdVariable.VariableValue;
			// Copy value to our entity
			_Entity.VariableValue = lStringValue;
			if( Log.IsEnabledFor.Debug(this) )
			{
				Log.Debug(this, "String value changed: " + lStringValue);
			}
			// Display value
			string lString = lStringValue.Convert.ToString();
			// Each change replaces the caption and sets an underlined copy of the current Font as
			// the button's own font.
			Text = lString;
			OwnFont = new Font(Font, FontStyle.Underline);
			UseOwnFont = true;
		}

		private void OnValidityChanged(object sender, EventArgs e)
		{
			Visible = _Entity.Validity;
		}

		#region Model implementation

		/// <summary>
		/// These explicit interface members forward to the inherited Name and Glyph, so IGuiBarItem
		/// callers see the same values.
		/// </summary>
		string IGuiBarItem.Name
		{
			get { return Name; }
			set { Name = value; }
		}

		Image IGuiBarItem.Glyph
		{
			get { return Glyph; }
			set { Glyph = value; }
		}

		#endregion
	}
}

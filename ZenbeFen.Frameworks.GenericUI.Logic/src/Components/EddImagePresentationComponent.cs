/*
 * Presents an image entity as a zoomable picture box with a tooltip built from label and help,
 * optionally clickable as a link to a menu or method. InitializeComponent creates the control,
 * asks the display area whether images may be shown, subscribes to the entity's events and then
 * calls each handler once so the control starts in step with the entity. Handlers mostly request a
 * layout, and OnPerformLayout then writes the image path and style visibility to the control.
 * Visibility is reported to the entity as a Valid signal that is true only while the
 * selected-parameter check and the display-area toggle both allow it. Dispose removes the
 * subscriptions and disposes the link copy, any running command and the control.
 */
using System;
using System.Drawing;

using ZenbeFen.Frameworks.Customstyles;
using ZenbeFen.Frameworks.GenericUI.Logic.Dialogs;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.LocalResources;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.Managers;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Panes;

using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;


namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	/// <summary>
	/// Component for <see cref="EddImage"/> entities.
	/// </summary>
	public class EddImagePresentationComponent : EddEntityPresentationComponentBase, IEddImagePresentationComponent
	{
		#region EddPictureBoxPresentationComponent

		/// <summary>
		/// Both visibility flags start true, so the image counts as shown until the display-area
		/// query or a parameter check says otherwise; _ElementVisible starts true, so
		/// OnPerformLayout writes Image.Visible only once the style helper reports a different
		/// value.
		/// </summary>
		public EddImagePresentationComponent(EddManagedImageItem managedItem)
			: base(managedItem)
		{
			_Image = null;
			_ImageLink = null;
			_ExecuteCommand = null;
			_ElementVisible = true;
            _VisibilityCorrectParametersSelected = true;
            _VisibilityImagesinDisplayAreaAllowed = true;
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Only on disposing: the observed variable is released first, then the pending command,
		/// then entity events; the link's state-machine handler is removed before the link is
		/// disposed so it cannot call back into this component afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopObservingValueChange();

				if (_ExecuteCommand is IDisposable)
				{
					((IDisposable)_ExecuteCommand).Dispose();
					_ExecuteCommand = null;
				}

				UnsubscribeEntityEvents();

				if (_ImageLink != null)
				{
					if (_ImageLink is IEddEntityStateMachineSupport)
					{
						((IEddEntityStateMachineSupport)_ImageLink).StateMachine.ParallelStatesChanged -= OnImageLinkParallelStatesChanged;
					}

					_ImageLink.Dispose();
					_ImageLink = null;
				}

				if (_Image != null)
				{
					_Image.Dispose();
					_Image = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Structs

		/// <summary>
		/// Element names are passed through GetPresentationElementQualifiedName to build the
		/// picture box name.
		/// </summary>
		private struct PresentationElementName
		{
			public static readonly string Image = "Image";
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// The control must exist before the handlers run, because each of them checks Image for
		/// null and would otherwise do nothing. The display-area answer is read right after
		/// SendMessage, so it relies on the receiver setting ImagesVisibile during that call. The
		/// final handler calls with EventArgs.Empty push the entity's current path, link, tooltip,
		/// parameter visibility and enabled state into the control.
		/// </summary>
		protected override void InitializeComponent()
		{
			_Image = CreateImagePictureBox();
			_Image.SizeMode = GuiPictureBoxSizeMode.Zoom;
			_Image.Disposed += OnImageDisposed;
			_Image.Click += OnImageClick;

			GuiDtmDisplayAreaGetImagesVisibilityMessage message = new GuiDtmDisplayAreaGetImagesVisibilityMessage(InteractionClient);
			SendMessage(message);
			_VisibilityImagesinDisplayAreaAllowed = message.ImagesVisibile;
			UpdateVisibility();

			Entity.ImagePathChanged += OnEntityImagePathChanged;
			Entity.ImageLinkChanged += OnEntityImageLinkChanged;
			Entity.LabelChanged += OnEntityLabelChanged;
			Entity.HelpChanged += OnEntityHelpChanged;
            Entity.ImageParameterSelectedForVisibilityChanged += OnEntityImageParameterSelectedForVisibilityChanged;

			Entity.StateMachine.ParallelStatesChanged += OnEntityStateMachineParallelStatesChanged;

			OnEntityImagePathChanged(Entity, EventArgs.Empty);
			OnEntityImageLinkChanged(Entity, EventArgs.Empty);
			OnEntityLabelChanged(Entity, EventArgs.Empty);
			OnEntityHelpChanged(Entity, EventArgs.Empty);
            OnEntityImageParameterSelectedForVisibilityChanged(Entity, EventArgs.Empty);
			OnEntityStateMachineParallelStatesChanged(Entity, EventArgs.Empty);
		}

		#endregion

		#region OnPerformLayout

		/// <summary>
		/// The control is written only when a value differs, so repeated layouts cost little;
		/// _ElementVisible caches the last visibility written so the state handler can compare it
		/// with the style helper and request a layout only on a change.
		/// </summary>
		protected override void OnPerformLayout()
		{
			if (Image != null)
			{
				if (Image.Image != Entity.ImagePath)
				{
					Image.Image = Entity.ImagePath;
				}

				bool styleVisible = ManagedItemInternal.GetStyleHelper().ItemVisible;

				if (_ElementVisible != styleVisible)
				{
					_ElementVisible = styleVisible;
					Image.Visible = styleVisible;
				}
			}
		}

		#endregion

		#region Messages

		/// <summary>
		/// Any message whose Source is this component's own InteractionClient is dropped, including
		/// ones the base would handle; image toggle messages are handled here and not passed to the
		/// base.
		/// </summary>
		public override void ReceiveMessage(IGuiMessage message)
		{
			if (message.Source != InteractionClient)
			{
				if (message is IGuiDtmDisplayAreaToggleImagesVisibilityMessage)
				{
					OnGuiDtmDisplayAreaToggleImagesVisibilityMessage(message as IGuiDtmDisplayAreaToggleImagesVisibilityMessage);
				}
				else
				{
					base.ReceiveMessage(message);
				}
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// The image control.
		/// </summary>
		public IEddImagePictureBox Image
		{
			get { return _Image; }
		}

		protected EddManagedImageItem ManagedItemInternal
		{
			get { return (EddManagedImageItem)ManagedItem; }
		}

		protected ZenbeFen.Frameworks.GenericUI.Logic.EddEntities.EddImage Entity
		{
			get { return ManagedItemInternal.Entity; }
		}

		#endregion

		#region CreateImagePictureBox

		/// <summary>
		/// Requires DtmBridge. Regular images take the border setting from the global presentation
		/// settings; for every other display option a border is drawn only for
		/// DisplayedImageButton.
		/// </summary>
		protected virtual IEddImagePictureBox CreateImagePictureBox()
		{
			DbC.RequireMemberNotNull(this, DtmBridge);

			IEddImagePictureBox image = DtmBridge.GuiControlFactory.CreateEddImagePictureBox();
			image.Name = GetPresentationElementQualifiedName(PresentationElementName.Image);
            if (Entity.DisplayOptions == DisplayOptions.RegularImage)
            {
                image.DrawBorder = DtmBridge.GuiConfiguration.PresentationSettings.DisplayAreaDrawImageBorder;
            }
            else
            {
                image.DrawBorder = (Entity.DisplayOptions == DisplayOptions.DisplayedImageButton);
            }
			return image;
		}

		#endregion

		#region Event handler

		/// <summary>
		/// Occurs if the path of the bitmap is changed. It is necessary to update the layout
		/// initiate repainting the bitmap image.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnEntityImagePathChanged(object sender, EventArgs e)
		{
			// The path is not assigned here; when it differs from what the control shows, a layout
			// is requested and OnPerformLayout assigns it.
			if (Image != null && Image.Image != Entity.ImagePath)
			{
				RequestLayoutUpdate();
			}
		}

        /// <summary>
        /// Occurs if the parameter to trigger the visibility of the image has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnEntityImageParameterSelectedForVisibilityChanged(object sender, EventArgs e)
        {
            // Passing null makes the range check read the variable's stored native value rather
            // than an unsaved editor value.
            this.CalculateVisibilityBecauseOfSelectedParameter(null);
        }

		protected virtual void OnEntityLabelChanged(object sender, EventArgs e)
		{
			SetTooltip();
		}

		protected virtual void OnEntityHelpChanged(object sender, EventArgs e)
		{
			SetTooltip();
		}

		/// <summary>
		/// Enabled is applied immediately, while a visibility change is deferred to the layout
		/// pass, which is requested only if the style helper's ItemVisible differs from the cached
		/// _ElementVisible.
		/// </summary>
		protected virtual void OnEntityStateMachineParallelStatesChanged(object sender, EventArgs e)
		{
			if (Image != null)
			{
				Image.Enabled = Entity.StateMachine.ParallelStates.Enabled;

				if (_ElementVisible != ManagedItemInternal.GetStyleHelper().ItemVisible)
				{
					this.RequestLayoutUpdate();
				}
			}
		}

		#endregion

		#region OnGuiDtmDisplayToggleMessage

        /// <summary>
        /// Stores the display-area toggle and resends the Valid signal combining it with the
        /// parameter-based flag.
        /// </summary>
        protected virtual void OnGuiDtmDisplayAreaToggleImagesVisibilityMessage(IGuiDtmDisplayAreaToggleImagesVisibilityMessage msg)
        {
            DbC.RequireParameterNotNull(this, msg);

            _VisibilityImagesinDisplayAreaAllowed = msg.Visible;

            UpdateVisibility();
        }

		#endregion

        /// <summary>
        /// Occurs if the choice to a parameter in the menu system was set.
        /// </summary>
        protected override void SelectedParameterChanged()
        {
            // Same recalculation as for an entity change, triggered when the selected parameter
            // changes in the menu system.
            this.CalculateVisibilityBecauseOfSelectedParameter(null);
        }

		#region Handling entity events

		private void UnsubscribeEntityEvents()
		{
			// Guarded because this runs from Dispose, where the managed item or its entity can
			// already be null.
			if (ManagedItemInternal != null && Entity != null)
			{
				Entity.ImagePathChanged -= OnEntityImagePathChanged;
				Entity.ImageLinkChanged -= OnEntityImageLinkChanged;
				Entity.LabelChanged -= OnEntityLabelChanged;
				Entity.HelpChanged -= OnEntityHelpChanged;
                Entity.ImageParameterSelectedForVisibilityChanged -= OnEntityImageParameterSelectedForVisibilityChanged;

				Entity.StateMachine.ParallelStatesChanged -= OnEntityStateMachineParallelStatesChanged;
			}
		}

		#endregion

		#region Handling of the image link

		/// <summary>
		/// Rebuilds the link copy from scratch: the old command, handler and link are torn down
		/// first. A new link is made only when the entity names one, the manager allows buttons on
		/// the display area and a parent EddMenu exists; menus and methods become Weak copies
		/// carrying the image label and initialized with DtmBridge, and any other entity type
		/// leaves _ImageLink null.
		/// </summary>
		private void OnEntityImageLinkChanged(object sender, EventArgs e)
		{
			// First removing the original image link
			if (_ImageLink != null)
			{
				if (_ExecuteCommand is IDisposable)
				{
					((IDisposable)_ExecuteCommand).Dispose();
					_ExecuteCommand = null;
				}

				if (_ImageLink is IEddEntityStateMachineSupport)
				{
					((IEddEntityStateMachineSupport)_ImageLink).StateMachine.ParallelStatesChanged -= OnImageLinkParallelStatesChanged;
				}

				_ImageLink.Dispose();
				_ImageLink = null;
			}

			// Create a copy of the image link if the image has one specified
			if (Entity.ImageLink != null && CanRenderButtonsOnDisplayArea)
			{
                // Get the menu of the parent entity.
                // Is OK, because an EddEntityRef is always contained in an EddImage, EddButton or EddManagedItems on Dialog level.
                EddMenu parentMenu = ((EddEntity)Entity).FilterParent(typeof(EddMenu)) as EddMenu;

                if (parentMenu != null)
                {
                    if (Entity.ImageLink.EntityType == EddEntityType.Menu)
                    {
                        _ImageLink = new EddMenu(Entity.ImageLink, EddMenuItemQualifiers.Weak, parentMenu);
                        ((EddMenu)_ImageLink).Label = Entity.Label;
                        ((EddMenu)_ImageLink).Style = "WINDOW"; // Setting style to WINDOW, to see _ImageLink at least as Window if something is wrong
                        _ImageLink.Initialize(DtmBridge);
                    }
                    else if (Entity.ImageLink.EntityType == EddEntityType.Method)
                    {
                        _ImageLink = new EddMethod(Entity.ImageLink, EddMenuItemQualifiers.Weak, parentMenu);
                        ((EddMethod)_ImageLink).Label = Entity.Label;
                        _ImageLink.Initialize(DtmBridge);
                    }
                }
			}

			// Subscribing and then calling the handler once sets the hand cursor to match the new
			// link's current state.
			if (_ImageLink is IEddEntityStateMachineSupport)
			{
				((IEddEntityStateMachineSupport)_ImageLink).StateMachine.ParallelStatesChanged += OnImageLinkParallelStatesChanged;
				OnImageLinkParallelStatesChanged((IEddEntityStateMachineSupport)_ImageLink, EventArgs.Empty);
			}
		}

		#endregion

		#region Handling GuiPictureBox events

		/// <summary>
		/// Unhooks the GuiPictureBox events if the Image is about to be disposed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnImageDisposed(object sender, EventArgs e)
		{
			if (_Image != null)
			{
				_Image.Disposed -= OnImageDisposed;
				_Image.Click -= OnImageClick;
			}
		}

		/// <summary>
		/// The image was clicked. The action will be executed if the image links parallel state Enabled is true.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnImageClick(object sender, EventArgs e)
		{
			// Menu links run through an execute command; while one is pending (_ExecuteCommand is
			// non-null) further clicks are ignored until OnMenuExecuteCommandFinished clears it.
			// Method links execute directly on every click.
			if (IsDisposed == false && IsImageLinkValidAndEnabled == true)
			{
				if (_ImageLink is EddMenu)
				{
                    if (_ExecuteCommand == null)
                    {
                        _ExecuteCommand = DtmBridge.EddCommandFactory.CreateEddExecuteCommand(_ImageLink);
                        _ExecuteCommand.Finished += OnMenuExecuteCommandFinished;
                        _ExecuteCommand.Execute();
                    }
				}
				else if(_ImageLink is EddMethod)
				{
					((EddMethod)_ImageLink).Execute();
				}
			}
		}

        /// <summary>
        /// Unhooks the finished command and disposes it, so the next click on a menu link can
        /// create a fresh one.
        /// </summary>
        private void OnMenuExecuteCommandFinished(object sender, GuiCommandFinishedEventArgs e)
        {
            if (_ExecuteCommand != null)
            {
                _ExecuteCommand.Finished -= OnMenuExecuteCommandFinished;
                if (_ExecuteCommand is IDisposable)
                {
                    ((IDisposable)_ExecuteCommand).Dispose();
                    _ExecuteCommand = null;
                }
            }
        }

		#endregion

		#region Image link parallel state machine changed handling

        /// <summary>
        /// Returns true when there is no managed item or no manager, so only a manager that
        /// explicitly refuses blocks links on the display area.
        /// </summary>
        private bool CanRenderButtonsOnDisplayArea
        {
            get
            {
                return (ManagedItemInternal == null || ManagedItemInternal.Manager == null || ManagedItemInternal.Manager.CanRenderButtonsOnDisplayArea);
            }
        }
		/// <summary>
		/// The image link has the right to control the images parallel state machine Enabled flag.
		/// If the image link is a method or a menu.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnImageLinkParallelStatesChanged(object sender, EventArgs e)
		{
			if (_Image != null)
			{
				_Image.UseHandCursor = IsImageLinkValidAndEnabled;
			}
		}

		/// <summary>
		/// True only if the link has a state machine, the image entity is enabled and the link is
		/// enabled, valid and visible. Method links additionally need both the link and the image
		/// to be writable: a method link in that state on a read-only image gives false, while a
		/// menu link would give true.
		/// </summary>
		private bool IsImageLinkValidAndEnabled
		{
			get
			{
				IEddEntityStateMachineSupport imageLink = (_ImageLink as IEddEntityStateMachineSupport);
				IEddEntityParallelStates parallelStates = (imageLink != null ? imageLink.StateMachine.ParallelStates : null);

				if (parallelStates != null)
				{
					bool retVal = (Entity.StateMachine.ParallelStates.Enabled == true && parallelStates.Enabled == true && parallelStates.Valid == true && parallelStates.Visible == true); 

					if (_ImageLink.EntityType == EddEntityType.Method)
					{
						retVal = (retVal == true && parallelStates.Readonly == false && Entity.StateMachine.ParallelStates.Readonly == false);
					}

					return (retVal);
				}
				return (false);
			}
		}
		#endregion

		/// <summary>
		/// A trailing colon is stripped from the label, and a newline separates label and help only
		/// when both are non-empty. Example: label "Pressure:" and help "Sensor" give "Pressure",
		/// newline, "Sensor"; with help null the tooltip is just "Pressure".
		/// </summary>
		private void SetTooltip()
		{
			string label = Entity.Label;
			string help = Entity.Help;

			bool N_E = false;
			if (Image != null)
			{
				if ((help == string.Empty) || (label == string.Empty) || (help == null) || (label == null))
				{
					N_E = true; //No end of line between the texts
				}

				if (label != null && label.EndsWith(":"))
				{
					label = label.Substring(0, label.Length - 1);
				}

				Image.ToolTip = label + ((N_E == false) ? Environment.NewLine : null) + help;
			}
		}

        #region Visibilitychange due to parameter change

        /// <summary>
        /// With no parameter references on the entity the image stays visible; otherwise it is
        /// hidden unless the selected parameter matches an entry. Each entry reads
        /// "Name:range:range"; a matching entry without ranges shows the image, one with ranges is
        /// tested and its variable is observed for edits. Every matching entry overwrites the
        /// result, so the last match wins. Example: entry "Temp:1-5:9" with Temp at 3 gives true.
        /// The log line and the Valid signal are sent only when the flag changes.
        /// </summary>
        private void CalculateVisibilityBecauseOfSelectedParameter(object editorValue)
        {
            bool visibilityAssumptions = true;

            if (Entity != null &&
                Entity.ImageParameterSelectedForVisibility != null &&
                Entity.ImageParameterSelectedForVisibility.Length > 0)
            {
                IEddManagedVariableItem selectedParameter = (FindItem(this.SelectedParameter) as IEddManagedVariableItem);
                visibilityAssumptions = false;

                if (selectedParameter != null && selectedParameter.Entity != null)
                {
                    string selectedParameterName = selectedParameter.Entity.EntityName;
                    if (Entity.ImageParameterSelectedForVisibility != null)
                    {
                        foreach (IEddEntityRef entityRef in Entity.ImageParameterSelectedForVisibility)
                        {
                            string entityRefEntityName = null;
                            string[] entityRefRanges = null;

                            if (entityRef.EntityName != null)
                            {
                                string[] split = entityRef.EntityName.Split(':');
                                entityRefEntityName = split[0];
                                // Split always returns at least one element, so the range array is
                                // always created, empty when the name has no colon.
                                if (split.Length > 0)
                                {
                                    entityRefRanges = new string[split.Length - 1];
                                    for (int ii = 1; ii < split.Length; ii++)
                                    {
                                        entityRefRanges[ii - 1] = split[ii];
                                    }
                                }
                            }

                            if (selectedParameterName == entityRefEntityName)
                            {
                                if (entityRefRanges == null || entityRefRanges.Length == 0)
                                {
                                    visibilityAssumptions = true;
                                }
                                else
                                {
                                    visibilityAssumptions = IsValueInRange(entityRefRanges, selectedParameter, editorValue);
                                    StartObservingValueChange(selectedParameter);
                                }
                            }
                        }
                    }
                }
            }

            if (_VisibilityCorrectParametersSelected != visibilityAssumptions)
            {
                _VisibilityCorrectParametersSelected = visibilityAssumptions;
                Log.Debug(this, "Set _VisibilityCorrectParametersSelected of " + Entity.Label +" to " + visibilityAssumptions);
                UpdateVisibility();
            }
        }

        /// <summary>
        /// Only one variable is observed at a time; the previous subscription is removed before the
        /// new one is added.
        /// </summary>
        private void StartObservingValueChange(IEddManagedVariableItem item)
        {
            if (_SelectedObservedVariable != null)
            {
                _SelectedObservedVariable.OnEditorValueChanged -= OnEditValueChanged;
            }
            item.OnEditorValueChanged += OnEditValueChanged;
            _SelectedObservedVariable = item;
        }

        private void StopObservingValueChange()
        {
            if (_SelectedObservedVariable != null)
            {
                _SelectedObservedVariable.OnEditorValueChanged -= OnEditValueChanged;
                _SelectedObservedVariable = null;
            }
        }

        /// <summary>
        /// Passes the current editor value so the check follows the value being edited, not yet
        /// stored.
        /// </summary>
        private void OnEditValueChanged(object sender, EventArgs e)
        {
            this.CalculateVisibilityBecauseOfSelectedParameter(_SelectedObservedVariable.EditorValue);
        }

        /// <summary>
        /// Each range is split at the first '-' after position 0, keeping a leading minus on the
        /// lower bound: "-5--1" gives min "-5" and max "-1". A range without such a '-' is used as
        /// both min and max. The loop stops at the first range that matches.
        /// </summary>
        private bool IsValueInRange(string[] ranges, IEddManagedVariableItem variable, object editorValue)
        {
            bool inRange = false;

            for (int ii = 0; ii < ranges.Length; ii++)
            {
                string rangeValue1 = ranges[ii];
                string rangeValue2 = ranges[ii];
                int indexOfMinus = ranges[ii].IndexOf('-', 1);
                if (indexOfMinus > 0)
                {
                    rangeValue1 = ranges[ii].Substring(0, indexOfMinus);
                    rangeValue2 = ranges[ii].Substring(indexOfMinus + 1);
                }

                inRange = IsValueInRange(rangeValue1, rangeValue2, variable, editorValue);
                if (inRange)
                {
                    break;
                }
            }

            return inRange;
        }
       
        /// <summary>
        /// Returns false unless the entity is an EddVariable with a native value. The comparison
        /// type is chosen from the texts: the current culture's decimal separator anywhere picks
        /// double, otherwise a leading minus picks Int64, otherwise UInt64. Example: value "7",
        /// range "1" to "10" compares as UInt64 and gives true.
        /// </summary>
        private bool IsValueInRange(string min, string max, IEddManagedVariableItem variable, object editorValaue)
        {
            bool result = false;

            EddVariable eddVariable = variable.Entity as EddVariable;
            if (eddVariable != null && 
                eddVariable.VariableValue != null && 
                eddVariable.VariableValue.NativeValue != null)
            {
                string val1 = (editorValaue == null ? eddVariable.VariableValue.NativeValue.ToString() : editorValaue.ToString());
                bool negativeValueFound = false;
                bool isDoubleValue = false;
                bool valueCheckWasSuccessful = true;

                if (val1.IndexOf("-") == 0 || 
                    min.IndexOf("-") == 0 || 
                    max.IndexOf("-") == 0)
                {
                    negativeValueFound = true;
                }
                char decimalPoint = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (val1.IndexOf(decimalPoint) >= 0 || 
                    min.IndexOf(decimalPoint) >= 0 || 
                    max.IndexOf(decimalPoint) >= 0)
                {
                    isDoubleValue = true;
                }

                if (isDoubleValue)
                {
                    try
                    {
                        double valD = Convert.ToDouble(val1);
                        double minD = Convert.ToDouble(min);
                        double maxD = Convert.ToDouble(max);
                        result = (valD >= minD && valD <= maxD);
                    }
                    catch
                    {
                        valueCheckWasSuccessful = false;
                    }
                }
                else if (negativeValueFound)
                {
                    try
                    {
                        long valL = Convert.ToInt64(val1);
                        long minL = Convert.ToInt64(min);
                        long maxL = Convert.ToInt64(max);
                        result = (valL >= minL && valL <= maxL);

                    }
                    catch
                    {
                        valueCheckWasSuccessful = false;
                    }
                }
                else
                {
                    try
                    {
                        ulong valL = Convert.ToUInt64(val1);
                        ulong minL = Convert.ToUInt64(min);
                        ulong maxL = Convert.ToUInt64(max);
                        result = (valL >= minL && valL <= maxL);
                    }
                    catch
                    {
                        valueCheckWasSuccessful = false;
                    }
                }
                // When conversion fails, a single-value range falls back to exact text equality,
                // so non-numeric values such as enumeration text can still match; a failing
                // two-value range raises a contract failure instead.
                if (!valueCheckWasSuccessful)
                {
                    if (min != max)
                    {
                        DbC.Fail(this, string.Format("Cannot check {0} if it is in range of {1}-{2}",val1,min,max));
                    }
                    else
                    {
                        result = (val1 == min);
                    }
                }
            }

            return result;
        }
        #endregion

        #region Visibility

        /// <summary>
        /// Sends the signal on every call, even when unchanged; both flags must be true for
        /// SetValidToTrue.
        /// </summary>
        private void UpdateVisibility()
        {
            if (Entity != null)
            {
                if (_VisibilityCorrectParametersSelected && _VisibilityImagesinDisplayAreaAllowed)
                {
                    Entity.SendSignal(EddEntitySignal.SetValidToTrue);
                }
                else
                {
                    Entity.SendSignal(EddEntitySignal.SetValidToFalse);
                }
            }
        }

        #endregion

        #region Data

        private IEddImagePictureBox _Image;

        /// <summary>
        /// A private copy of the entity's link, created and disposed by this component.
        /// </summary>
        private EddEntity _ImageLink;
        
        /// <summary>
        /// Non-null while a menu link's command is running.
        /// </summary>
        private IEddExecuteCommand _ExecuteCommand;
		/// <summary>
		/// The last visibility OnPerformLayout wrote to the control.
		/// </summary>
		private bool _ElementVisible;
        private bool _VisibilityCorrectParametersSelected;
        private bool _VisibilityImagesinDisplayAreaAllowed;
        /// <summary>
        /// The variable whose editor changes currently trigger the range check; released by
        /// StopObservingValueChange.
        /// </summary>
        private IEddManagedVariableItem _SelectedObservedVariable;

		#endregion
	}
}

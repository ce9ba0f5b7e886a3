/*
 * Presents one EDD variable as a set of GUI controls (label, status icon, optional source marker,
 * value editor and unit label) and turns user edits into entity edits. Entity, DtmInfo and editor
 * events and the property setters each set bits in _ComponentState and call
 * UpdatePresentationDirect or UpdatePresentationRequest. UpdatePresentation then consumes those
 * bits inside a BeginPresentationUpdate/EndPresentationUpdate lock, rebuilding controls only
 * during initialization or a layout pass. An edit runs from the editor's ValueChanged (BeginEdit,
 * parse, validate) to AcceptValueChanges (EndEdit plus a 5000 ms timer window) or to cancel and
 * focus loss (reset and escape). Selection with a navigation tree is kept in step through messages
 * that carry managed item IDs.
 */
using System;
using System.Text;
using System.Drawing;
using System.Timers;
using System.Collections;

using ZenbeFen.EddCustomStyle;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Frameworks.Configuration;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;

using Resources = ZenbeFen.Frameworks.GenericUI.Data.Resources;


namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    public class EddVariablePresentationComponent : EddEntityPresentationComponentBase,
                                                    IEddVariablePresentationComponent
    {
        #region Constructor / Destructor

        /// <summary>
        /// Builds a component whose entity is reached through ManagedItemInternal.Entity, because
        /// _Entity stays null. _ShouldDisposeEntity is false, so Dispose leaves that entity alone.
        /// The timer gets its Elapsed handler here but is not started until a value is accepted or
        /// a wrong value is shown.
        /// </summary>
        public EddVariablePresentationComponent(EddManagedVariableItem managedItem )
            : base( managedItem )
        {
            this._Entity = null;
            this._Label = null;
            this._StatusIcon = null;
            this._SourceIcon = null;
            this._Editor = null;
            this._Unit = null;
            this._UnitUsedAsDisplayFormat = false;
            this._UserEnteredValueRecentlyResetTimer = new Timer();
            this._UserEnteredValueRecentlyResetTimer.Elapsed += ValueResetTimerElapsed;
            this._UserEnteredValueRecently = false;
            this._PreviousEntityStatus = EddEntityStatus.Insecure;  // just a couple of invalid values to start off with
            this._EditorValueType = EddVariableTypeCode.None;
            this._ComponentState = EddVariableComponentStates.None;
            // The lock counter starts at _PresentationUpdateUnlocked (zero);
            // PresentationUpdateLocked is true only while it is above that.
            this._PresentationUpdateLock = _PresentationUpdateUnlocked;
            this._Settings = null;
            this._UsedByMethodGUI = false;
            this._BrowseOnly = false;
            this._NoBorder = false;
            this._AccepValueOnLostFocus = false;
            this._ShouldDisposeEntity = false;
            this._Disposing = false;
            this._ElementVisible = true;
            this._LastValidatedVariableValueFormat = null;
        }

        /// <summary>
        /// Builds a component around an entity passed in directly. The entity must not be null.
        /// With no managed item, naming falls back to GetHashCode, StyleHelper yields null so text
        /// values get a single-line editor, and GetItemVisibility reads the entity's parallel
        /// states. _ShouldDisposeEntity starts true, so Dispose also disposes the entity unless
        /// ShouldDisposeEntity is set to false first.
        /// </summary>
        public EddVariablePresentationComponent(EddVariable entity)
        {
            DbC.RequireParameterNotNull(this, entity);

            this._Entity = entity;
            this._Label = null;
            this._StatusIcon = null;
            this._SourceIcon = null;
            this._Editor = null;
            this._Unit = null;
            this._UserEnteredValueRecentlyResetTimer = new Timer();
            this._UserEnteredValueRecentlyResetTimer.Elapsed += ValueResetTimerElapsed;
            this._UserEnteredValueRecently = false;
            this._PreviousEntityStatus = EddEntityStatus.Insecure;  // just a couple of invalid values to start off with
            this._EditorValueType = EddVariableTypeCode.None;
            this._ComponentState = EddVariableComponentStates.None;
            this._PresentationUpdateLock = _PresentationUpdateUnlocked;
            this._Settings = null;
            this._UsedByMethodGUI = false;
            this._BrowseOnly = false;
            this._NoBorder = false;
            this._AccepValueOnLostFocus = false;
            this._ShouldDisposeEntity = true;
            this._Disposing = false;
            this._ElementVisible = true;
            this._LastValidatedVariableValueFormat = null;
        }

        /// <summary>
        /// _Disposing is set before any teardown. Handlers, UpdatePresentationRequest,
        /// UpdatePresentationDirect and CanAccessDtmBridge all check it, so events raised while
        /// controls are being disposed do no work. Managed resources are released only when
        /// disposing is true; base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            this._Disposing = true;

            if ( disposing )
            {
                // Handlers are removed before the controls are disposed, because
                // UnsubscribeEditorEvents skips an editor that already reports IsDisposed.
                this.UnsubscribeEntityEvents();
                this.UnsubscribeEditorEvents();

                if ( this._Label != null )
                {
                    // The label's LinkClicked handler is removed before disposal, the same way the
                    // label is dropped in UpdatePresentation when the entity label becomes empty.
                    this._Label.LinkClicked -= this.OnLinkClicked;

                    this._Label.Dispose();
                    this._Label = null;
                }

                if ( this._StatusIcon != null )
                {
                    this._StatusIcon.Dispose();
                    this._StatusIcon = null;
                }

                if ( this._SourceIcon != null )
                {
                    this._SourceIcon.Dispose();
                    this._SourceIcon = null;
                }

                if ( this._Editor != null )
                {
                    this._Editor.Dispose();
                    this._Editor = null;
                }

                if ( this._Unit != null )
                {
                    this._Unit.Dispose();
                    this._Unit = null;
                }

                // The entity is disposed only when this component owns it. That is the default for
                // the entity constructor and is off for the managed-item constructor.
                if( this._ShouldDisposeEntity && this._Entity != null )
                {
                    this._Entity.Dispose();
                    this._Entity = null;
                }
            }

            base.Dispose( disposing );
        }

        #endregion


        #region Base Methods

        /// <summary>
        /// Builds a control name as "element_type_name_suffix". With a managed item, the type and
        /// name come from MenuItemInternal.EntityRef and the suffix is ManagedItem.ItemID, so an
        /// editor for item 12 becomes "Editor_&lt;type&gt;_&lt;name&gt;_12". Without one, the
        /// entity's own EntityRef is used with this instance's hash code, which keeps the name
        /// apart from other instances but not fixed across runs.
        /// </summary>
        protected override string GetPresentationElementQualifiedName( string presentationElementName )
        {
            if( this.ManagedItem != null )
            {
                return string.Format( "{0}_{1}_{2}_{3}"
                    , presentationElementName
                    , this.MenuItemInternal.EntityRef.EntityType
                    , this.MenuItemInternal.EntityRef.EntityName
                    , this.ManagedItem.ItemID );
            }
            else
            {
                return string.Format( "{0}_{1}_{2}_{3}"
                    , presentationElementName
                    , this._Entity.EntityRef.EntityType
                    , this._Entity.EntityRef.EntityName
                    , this.GetHashCode() );
            }
        }


        /// <summary>
        /// Creates the status icon, and the source marker only when navigation synchronization is
        /// on, then subscribes to the entity, its state machine and DtmInfo. It then runs one
        /// direct update with PresentationInitialization set. That pass may build the editor (via
        /// the type-code bit), label and unit even though layoutChangesAllowed is false.
        /// LayoutChangedEventPending and PresentationInitialization stay set until a real layout
        /// pass raises the layout event. The source marker starts with the empty image;
        /// SelectComponent and HideNavigationSynchronizationMarker switch it later.
        /// </summary>
        protected override void InitializeComponent()
        {
            this._StatusIcon = this.CreateStatusIcon();
            if( this.NavigationDisplaySelectionSynchronization )
            {
                this._SourceIcon = this.CreateSourceIcon();
            }

            this.Entity.LabelChanged += this.OnEntityLabelChanged;
            this.Entity.HelpChanged += this.OnEntityHelpChanged;
            this.Entity.UnitChanged += this.OnEntityUnitChanged;

            this.Entity.StyleChanged += this.OnEntityStyleChanged;
            this.Entity.VariableValueTypeCodeChanged += this.OnEntityValueTypeCodeChanged;
            this.Entity.VariableValueChanged += this.OnEntityValueChanged;
            this.Entity.DisplayFormatChanged += this.OnEntityDisplayFormatChanged;
            this.Entity.EditFormatChanged += this.OnEntityEditFormatChanged;
            this.Entity.EnumItemsChanged += this.OnEntityEnumItemsChanged;

            this.Entity.EntityStatusChanged += this.OnEntityStatusChanged;

            this.Entity.StateMachine.ParallelStatesChanged += this.OnEntityStateMachineParallelStatesChanged;
            this.Entity.EntityStateTransitionCompleted += this.OnEntityStateMachineTransitionCompleted;
            this.Entity.StatusHelpChanged += this.OnEntityStatusHelpChanged;

            this.Entity.HelpLinkChanged += this.OnEntityHelpLinkChanged;

            this.DtmBridge.DtmInfo.DataSourceChanged += this.OnDtmInfoDataSourceChanged;
            this.DtmBridge.DtmInfo.UserChanged += this.OnDtmInfoUserChanged;

            this.UpdatePresentationDirect( EddVariableComponentStates.EntityParallelStatesChanged
                                         | EddVariableComponentStates.EntityStatusChanged
                                         | EddVariableComponentStates.EntityVariableTypeCodeChanged
                                         | EddVariableComponentStates.EntityLabelChanged
                                         | EddVariableComponentStates.EntityUnitChanged
                                         | EddVariableComponentStates.PresentationInitialization
                                         );

            if( this.NavigationDisplaySelectionSynchronization )
            {
                this.SourceIcon.Image = this.DtmBridge.ResourceManager.GetImage( Resources.GuiResources.Images.Common.EmptyParameterMarker );
            }
        }


        /// <summary>
        /// Layout passes are the only caller that passes layoutChangesAllowed as true, so control
        /// rebuilds outside initialization and RaiseLayoutChangedEvent happen only here.
        /// UpdatePresentationRequest and EndPresentationUpdate ask for such a pass through the base
        /// class's RequestLayoutUpdate.
        /// </summary>
        protected override void OnPerformLayout()
        {
            this.UpdatePresentation( true );
        }

        #endregion


        #region IEddEntityPresentationComponent Implementation

        /// <summary>
        /// Returns true only when this component's managed item has the given ID, so components
        /// built without a managed item never match. Marker changes and the outgoing message happen
        /// only when navigation synchronization is also on; the result does not depend on that
        /// setting.
        /// </summary>
        public override bool SelectComponent( int selectedComponentId )
        {
            bool itemFound = ( this.ManagedItem != null && this.ManagedItem.ItemID == selectedComponentId );

            if( itemFound && this.NavigationDisplaySelectionSynchronization )
            {
                this._showsNavigationSynchronizationMarker = true;
                this.SourceIcon.Image = this.DtmBridge.ResourceManager.GetImage( Resources.GuiResources.Images.Common.SelectedParameterMarker );

                // The ID path lists the item first and then each ancestor up to the root. For item
                // 12 under 5 under 1 the message carries [12, 5, 1]; ToArray(typeof(Int32)) turns
                // the boxed ArrayList entries into the Int32[] the message needs.
                var messageSyncItemIdList = new ArrayList();
                // Add the item's own id first
                messageSyncItemIdList.Add( this.ManagedItem.ItemID );
                // Now add the item's parents
                IEddManagedItem parentItem = this.ManagedItem.ParentItem;
                // The loop ends at the first item whose ParentItem is null, so a top-level item
                // sends a one-element path.
                while( parentItem != null )
                {
                    messageSyncItemIdList.Add( parentItem.ItemID );
                    parentItem = parentItem.ParentItem;
                }

                // The managed item is marked as its own selected item before the message goes out.
                this.ManagedItem.SelectedItem = this.ManagedItem;
                this.SendMessage( new GuiDtmDisplayNavigationSynchronizeVariableMessage( this.InteractionClient
                    , ( ( Int32[] ) messageSyncItemIdList.ToArray( typeof( System.Int32 ) ) ) ) );
            }

            return itemFound;
        }

        public IGuiLabel Label { get { return this._Label; } }

        public IGuiPictureBox StatusIcon { get { return this._StatusIcon; } }

        public IGuiPictureBox SourceIcon { get { return this._SourceIcon; } }

        public IEddVariableValueEditor Editor { get { return this._Editor; } }

        public IGuiLabel Unit { get { return this._Unit; } }

        #endregion


        #region IEddCustomPresentationComponent Implementation

        /// <summary>
        /// A null value is stored without a refresh. A non-null value flags
        /// EditorPresentationSettingsChanged. When no editor exists yet, UpdatePresentation clears
        /// the bit, and the next editor rebuild sets it again, so widths and alignment are applied
        /// to each new editor.
        /// </summary>
        public IParameterPresentationSettings Settings
        {
            get { return this._Settings; }
            set
            {
                this._Settings = value;

                if( this._Settings != null )
                {
                    this.UpdatePresentationDirect( EddVariableComponentStates.EditorPresentationSettingsChanged );
                }
            }
        }

        /// <summary>
        /// Only a real change triggers a refresh. The value reaches the editor when a pass sees
        /// LayoutChangedEventPending, and in UpdateStatusIcon it replaces the empty image with no
        /// image for Valid and non-device Dynamic states.
        /// </summary>
        public bool BrowseOnly
        {
            get { return this._BrowseOnly; }
            set
            {
                if( this._BrowseOnly != value )
                {
                    this._BrowseOnly = value;

                    this.UpdatePresentationDirect( EddVariableComponentStates.LayoutChangedEventPending );
                }
            }
        }

        /// <summary>
        /// Changes only matter while BrowseOnly is false, because UpdatePresentation copies
        /// NoBorder to the editor only in that case.
        /// </summary>
        public bool NoBorder
        {
            get { return this._NoBorder; }
            set
            {
                if( this._NoBorder != value )
                {
                    this._NoBorder = value;

                    this.UpdatePresentationDirect( EddVariableComponentStates.LayoutChangedEventPending );
                }
            }
        }


        /// <summary>
        /// Stored and passed to the current editor at once; SubscribeEditorEvents copies it to each
        /// new editor. While true, CanShowStaticHint is false and a rejected accept is handled as a
        /// cancel.
        /// </summary>
        public bool AccepValueOnLostFocus
        {
            get { return this._AccepValueOnLostFocus; }
            set
            {
                this._AccepValueOnLostFocus = value;

                if( this.Editor != null )
                {
                    this.Editor.AccepValueOnLostFocus = value;
                }
            }
        }

        #endregion


        #region IEddVariablePresentationComponent Implementation

        /// <summary>
        /// Settings are assigned before base.Initialize. If the bridge is not accessible yet,
        /// UpdatePresentation returns early but leaves the EditorPresentationSettingsChanged bit
        /// set, so a later pass applies the settings.
        /// </summary>
        public void InitializeWithDtmBridgeFromEntity()
        {
            this.Settings = this.Entity.GetDtmBridge().GuiConfiguration.ParameterPresentationSettings;
            base.Initialize( this.Entity.GetDtmBridge() );
        }


        /// <summary>
        /// Controls whether Dispose also disposes _Entity. It has no effect when the entity comes
        /// from a managed item, since _Entity is then null.
        /// </summary>
        public bool ShouldDisposeEntity
        {
            get { return this._ShouldDisposeEntity; }
            set { this._ShouldDisposeEntity = value; }
        }


        /// <summary>
        /// Selects MinimumWidthOnMethodGUI instead of MinimumWidth in
        /// ApplyPresentationSettingsToEditor. The editor is refreshed only on a real change and
        /// only when settings exist.
        /// </summary>
        public bool UsedByMethodGUI
        {
            get { return this._UsedByMethodGUI; }
            set
            {
                if( this._UsedByMethodGUI != value )
                {
                    this._UsedByMethodGUI = value;

                    if ( this._Settings != null )
                    {
                        this.UpdatePresentationDirect( EddVariableComponentStates.EditorPresentationSettingsChanged );
                    }
                }
            }
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// A direct cast: null stays null, and a managed item of another type throws
        /// InvalidCastException.
        /// </summary>
        protected EddManagedVariableItem ManagedItemInternal { get { return ( EddManagedVariableItem ) this.ManagedItem; } }


        /// <summary>
        /// The entity passed to the constructor wins. Otherwise the managed item's entity is used,
        /// so this throws when neither is present.
        /// </summary>
        protected EddVariable Entity
        {
            get { return ( ( this._Entity == null ) ? this.ManagedItemInternal.Entity : this._Entity ); }
        }


        /// <summary>
        /// Null without a managed item. Callers then fall back to the single-line editor and to
        /// parsing the entity's Style XML.
        /// </summary>
        protected EddManagedVariableItemStyleHelper StyleHelper
        {
            get { return this.ManagedItemInternal == null ? null : this.ManagedItemInternal.StyleHelper; }
        }


        /// <summary>
        /// True only when every requested bit is set. None is handled on its own and means "no bits
        /// at all", because x &amp; 0 == 0 would always be true. For example, asking for 0x81 with
        /// _ComponentState at 0x80 gives false.
        /// </summary>
        protected bool GetState( EddVariableComponentStates state )
        {
            bool retval = ( state == EddVariableComponentStates.None ) ? ( this._ComponentState == EddVariableComponentStates.None )
                        : ( (this._ComponentState & state) == state );

            return retval;
        }


        /// <summary>
        /// True when at least one requested bit is set. Asking for 0x81 with _ComponentState at
        /// 0x80 gives true; None again means "nothing is set".
        /// </summary>
        protected bool GetAnyState( EddVariableComponentStates states )
        {
            bool retval = ( states == EddVariableComponentStates.None ) ? ( this._ComponentState == EddVariableComponentStates.None )
                        : ( (this._ComponentState & states) != 0 );

            return retval;
        }


        /// <summary>
        /// Setting None to true clears every bit, while setting None to false does nothing.
        /// Otherwise bits are OR-ed in or masked out. For example, setting 0x21 to true on 0x80
        /// gives 0xA1, and setting it to false afterwards gives 0x80 again.
        /// </summary>
        protected void SetState( EddVariableComponentStates state, bool value )
        {
            if( value )
            {
                if( state == EddVariableComponentStates.None )
                {
                    this._ComponentState = EddVariableComponentStates.None;
                }
                else
                {
                    this._ComponentState |= state;
                }
            }
            else
            {
                if( state != EddVariableComponentStates.None )
                {
                    this._ComponentState &= ~state;
                }
            }
        }


        /// <summary>
        /// Calls nest; each one must be paired with EndPresentationUpdate, which UpdatePresentation
        /// does in a finally block.
        /// </summary>
        protected void BeginPresentationUpdate()
        {
            this._PresentationUpdateLock++;
        }


        /// <summary>
        /// When the last nested lock is released and bits are still pending, another layout pass is
        /// requested. This lets direct updates that left layout-only work, such as a type-code or
        /// label change outside initialization, finish later with layout allowed.
        /// </summary>
        protected void EndPresentationUpdate()
        {
            this._PresentationUpdateLock--;

            if( this._PresentationUpdateLock == _PresentationUpdateUnlocked
             && this.GetState( EddVariableComponentStates.None ) == false )
            {
                this.RequestLayoutUpdate();
            }
        }


        protected bool PresentationUpdateLocked { get { return this._PresentationUpdateLock > _PresentationUpdateUnlocked; } }


        /// <summary>
        /// Defers the work: the bit is stored and a layout pass is requested, so the update runs
        /// with layoutChangesAllowed true. Does nothing while disposing or for None.
        /// </summary>
        protected void UpdatePresentationRequest( EddVariableComponentStates state )
        {
            if( this._Disposing == false && state != EddVariableComponentStates.None )
            {
                this.SetState( state, true );
                this.RequestLayoutUpdate();
            }
        }


        /// <summary>
        /// Runs the update at once without layout changes. Bits whose work needs a layout pass stay
        /// set, and EndPresentationUpdate then requests one. Does nothing while disposing or for
        /// None.
        /// </summary>
        protected void UpdatePresentationDirect( EddVariableComponentStates state )
        {
            if( this._Disposing == false && state != EddVariableComponentStates.None )
            {
                this.SetState( state, true );
                this.UpdatePresentation( false );
            }
        }


        /// <summary>
        /// Consumes pending _ComponentState bits in a fixed order: editing bookkeeping, editor
        /// rebuild and settings, label and unit, help, read-only and visibility, wrong-value
        /// handling, value and status icon, and finally visibility and the layout event. Each bit
        /// is cleared as its work is done, so a bit that is skipped here stays for the next pass.
        /// Structural work (editor, label, unit, visibility, layout event) runs only when layout is
        /// allowed or during initialization.
        /// </summary>
        protected virtual void UpdatePresentation( bool layoutChangesAllowed )
        {
            // Without an accessible bridge nothing is done, and the pending bits stay in
            // _ComponentState for a later call.
            if( this.CanAccessDtmBridge == false )
            {
                Log.Debug( this, "Ignore UpdatePresentation call for Variable as DtmBridge isn't accessible: " + this.Entity.EntityName );
                return;
            }

            //------------------

            bool canUpdateEditorLayout = false;

            // UserChangedEditorValue marks the end of an edit, set from
            // OnEntityStateMachineTransitionCompleted. All editing and validation bits are
            // dropped, editor layout may resume, and EntityStatusChanged is forced so the status
            // icon shows the entity's status again instead of a user-value state.
            if( this.GetState( EddVariableComponentStates.UserChangedEditorValue ) )
            {
                this.SetState( EddVariableComponentStates.UserChangingEditorValue
                             | EddVariableComponentStates.UserChangedEditorValue
                             | EddVariableComponentStates.UserValueOutOfRange
                             | EddVariableComponentStates.UserValueTooLong
                             | EddVariableComponentStates.UserValueWrong
                             | EddVariableComponentStates.UserValueValid
                             | EddVariableComponentStates.UserValueWriteFailed
                             | EddVariableComponentStates.UserValueInvalidFormat
                             , false );
                canUpdateEditorLayout = true;
                this.SetState( EddVariableComponentStates.EntityStatusChanged, true );
            }

            // By default the main block runs; an ongoing edit can turn this off below.
            bool canUpdateEditorValue = true;

            // While the user is typing, the editor's text is not overwritten and its layout is
            // frozen. Only a new value, new enum items or a new type code can force an update, and
            // even those wait while the entity is in DisplayFormattedEdit_1 or
            // SendValue_DisplayEdit.
            if( this.GetState( EddVariableComponentStates.UserChangingEditorValue ) )
            {
                canUpdateEditorValue = false;

                if( this.Editor != null )
                {
                    canUpdateEditorLayout = false;
                    this.Editor.CanUpdateLayout = canUpdateEditorLayout;
                }

                if( this.GetAnyState( EddVariableComponentStates.EntityValueChanged
                                    | EddVariableComponentStates.EntityEnumItemsChanged
                                    | EddVariableComponentStates.EntityVariableTypeCodeChanged
                                    ) == true )
                {
                    canUpdateEditorValue = true;

                    if( this.Entity.EntityState == EddEntityState.DisplayFormattedEdit_1
                     || this.Entity.EntityState == EddEntityState.SendValue_DisplayEdit )
                    {
                        canUpdateEditorValue = false;
                    }
                }

                // The status icon is refreshed here for validation results, because the main block
                // below may be skipped while the edit is in progress.
                if( this.GetAnyState( EddVariableComponentStates.UserValueOutOfRange
                                    | EddVariableComponentStates.UserValueTooLong
                                    | EddVariableComponentStates.UserValueWrong
                                    | EddVariableComponentStates.UserValueValid
                                    | EddVariableComponentStates.UserValueWriteFailed
                                    | EddVariableComponentStates.UserValueInvalidFormat
                                    ) == true )
                {
                    this.UpdateStatusIcon();
                }
            }

            // Records whether the editor may lay itself out again. UpdateEditorValue clears this
            // bit and sets Editor.CanUpdateLayout to true.
            this.SetState( EddVariableComponentStates.EditorCanUpdateLayout, canUpdateEditorLayout );

            //------------------

            if( canUpdateEditorValue == true && this.GetState( EddVariableComponentStates.None ) == false
             && this.PresentationUpdateLocked == false )
            {
                // The lock marks this section as inside an update. Nested UpdatePresentation calls
                // then skip the main block, and OnEditorValueChanged does not treat value changes
                // raised during it as user input.
                this.BeginPresentationUpdate();

                try
                {
                    // PresentationInitialization lets the first pass from InitializeComponent
                    // create controls even though it runs without layout permission.
                    bool initialization = this.GetState( EddVariableComponentStates.PresentationInitialization );

                    if( layoutChangesAllowed || initialization )
                    {
                        if( this.GetState( EddVariableComponentStates.EntityVariableTypeCodeChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.EntityVariableTypeCodeChanged, false );
                            // The new type code is cached in _EditorValueType before the rebuild,
                            // because UpdateEditorControl and CreateEditor choose the editor kind
                            // from this field.
                            this._EditorValueType = this.Entity.VariableValue.VariableTypeCode;

                            bool editorRecreated = this.UpdateEditorControl();

                            // After a rebuild, the new editor gets read-only state and visibility
                            // at once and is flagged for presentation settings. If no editor
                            // remains, only the layout change is flagged.
                            if( editorRecreated == true )
                            {
                                if( this.Editor != null )
                                {
                                    this.UpdateEditorReadOnlyState();
                                    this.Editor.Visible = this.GetItemVisibility();
                                    this.SetState( EddVariableComponentStates.LayoutChangedEventPending
                                                 | EddVariableComponentStates.EditorPresentationSettingsChanged , true );
                                }
                                else
                                {
                                    this.SetState( EddVariableComponentStates.LayoutChangedEventPending, true );
                                }
                            }
                        }

                        // Settings are applied only when their bit is set, and that bit is set
                        // whenever an editor is rebuilt.
                        if( this.Editor != null )
                        {
                            if( this.GetState( EddVariableComponentStates.EditorPresentationSettingsChanged ) )
                            {
                                this.SetState( EddVariableComponentStates.EditorPresentationSettingsChanged, false );
                                this.ApplyPresentationSettingsToEditor();
                            }

                            // Browse and border modes are copied only on passes that also have a
                            // pending layout change, which is the bit the BrowseOnly and NoBorder
                            // setters raise.
                            if( this.GetState( EddVariableComponentStates.LayoutChangedEventPending ) )
                            {
                                this.Editor.BrowseOnly = this.BrowseOnly;

                                if( this.BrowseOnly == false )  this.Editor.NoBorder = this.NoBorder;
                            }
                        }
                        else
                        {
                            // so that whenever the editor is recreated, the settings will be applied
                            this.SetState( EddVariableComponentStates.EditorPresentationSettingsChanged, false );
                        }

                        // An empty or null label removes the label control and its link handler. A
                        // non-empty label creates the control on first use.
                        if( this.GetState( EddVariableComponentStates.EntityLabelChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.EntityLabelChanged, false );

                            string entityLabel = this.Entity.Label;
                            bool emptyLabel = entityLabel.IsNullOrEmptyString();

                            if( emptyLabel )
                            {
                                if( this._Label != null )
                                {
                                    this._Label.LinkClicked -= this.OnLinkClicked;

                                    this._Label.Dispose();
                                    this._Label = null;
                                }
                            }
                            else
                            {
                                if( this._Label == null )
                                {
                                    this._Label = this.CreateLabel();
                                    this._Label.Visible = this.GetItemVisibility();
                                    this._Label.LinkClicked += this.OnLinkClicked;
                                    // A new label has no tooltip or link state yet, so help and
                                    // help link are flagged to be applied further down this pass.
                                    this.SetState( EddVariableComponentStates.EntityHelpChanged | EddVariableComponentStates.EntityHelpLinkChanged | EddVariableComponentStates.LayoutChangedEventPending, true );
                                }

                                this._Label.Text = entityLabel;
                            }
                        }

                        // The unit label follows the same create-or-dispose rule as the entity
                        // label.
                        if( this.GetState( EddVariableComponentStates.EntityUnitChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.EntityUnitChanged, false );

                            string entityUnit = this.Entity.Unit;
                            bool emptyUnit = entityUnit.IsNullOrEmptyString();

                            if( emptyUnit )
                            {
                                if( this._Unit != null )
                                {
                                    this._Unit.Dispose();
                                    this._Unit = null;
                                }
                            }
                            else
                            {
                                if( this._Unit == null )
                                {
                                    this._Unit = this.CreateUnit();
                                    this._Unit.Visible = this.GetItemVisibility();
                                    this.SetState( EddVariableComponentStates.LayoutChangedEventPending, true );
                                }

                                // When the unit matches either UnitForDisplay setting, the unit
                                // label shows empty text; OnEntityUnitChanged and
                                // OnEditorValueChanged treat such a unit as a display format.
                                if( entityUnit == this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_16 ||
                                    entityUnit == this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_8 )
                                {
                                    entityUnit = String.Empty;
                                }
                                this._Unit.Text = entityUnit;
                            }
                        }
                    }

                    // Tooltip and link state need a label. Without one, the help bits are dropped
                    // so they do not keep a pass pending.
                    if( this.Label != null )
                    {
                        if( this.GetState( EddVariableComponentStates.EntityHelpChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.EntityHelpChanged, false );
                            this.Label.ToolTip = this.Entity.Help;
                        }

                        if( this.GetState( EddVariableComponentStates.EntityHelpLinkChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.EntityHelpLinkChanged, false );

                            // The link is active only when help context mode is not None and the
                            // entity has a non-empty help link.
                            bool helpContextEnabled = this.DtmBridge.GuiConfiguration.DtmHelpSettings.HelpContextMode != HelpContextMode.None;

                            this.Label.LinkEnabled = helpContextEnabled && ! this.Entity.HelpLink.IsNullOrEmptyString();
                        }
                    }
                    else
                    {
                        this.SetState( EddVariableComponentStates.EntityHelpChanged | EddVariableComponentStates.EntityHelpLinkChanged, false );
                    }

                    // Parallel-state changes, which also come from data-source and user changes,
                    // recompute read-only state. Visibility is only compared here and flagged; it
                    // is applied further down when layout is allowed.
                    if( this.GetState( EddVariableComponentStates.EntityParallelStatesChanged ) )
                    {
                        this.SetState( EddVariableComponentStates.EntityParallelStatesChanged, false );
                        this.UpdateEditorReadOnlyState();
                        bool elementVisible = this.GetItemVisibility();
                        if( this._ElementVisible != elementVisible )
                        {
                            this.SetState( EddVariableComponentStates.ElementVisibleChanged, true );
                        }
                    }

                    // Runs only within the window after an accepted value. If the entity status
                    // turns Invalid, the editor is asked to show the wrong value, the user's last
                    // entered value is put back, value updates are suppressed, and the timer
                    // restarts for another 5000 ms.
                    if( this.GetState( EddVariableComponentStates.EntityStatusChanged ) && this._UserEnteredValueRecently )
                    {
                        // Make sure we have finished the transition to Send Value, else the timer trigger
                        // will be wrong, and the value will alternate between the local display and an
                        // invalid value.
                        if( this.Entity.EntityStatus == EddEntityStatus.Invalid && !this.Editor.ShowingWrongValue )
                        {
                            this.Editor.ShowingWrongValue = true;
                            // The property is read back after being set, so the entered value is
                            // restored and suppression started only if the editor actually entered
                            // wrong-value mode.
                            if( this.Editor.ShowingWrongValue )
                            {
                                this.Editor.Value = this._LastEnteredValue;
                                // With SuppressValueUpdates set, UpdateEditorValue below and any
                                // later pass leave the restored text alone until the timer or
                                // ResetValueAndStatus clears the bit.
                                this.SetState( EddVariableComponentStates.SuppressValueUpdates, true);

                                this._UserEnteredValueRecentlyResetTimer.Stop();
                                this._UserEnteredValueRecentlyResetTimer.Interval = _DefaultUserEnteredValueRecentlyResetTime;
                                this._UserEnteredValueRecentlyResetTimer.Start();
                            }

                            // Show the error dialog when the status has just become invalid
                            // and the settings ask for an error message on write
                            if( this._PreviousEntityStatus != EddEntityStatus.Invalid
                             && this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.ShowFDTErrorMessageOnWrite == true )
                            {
                                // The error dialog appears only on the change into Invalid and
                                // only when ShowFDTErrorMessageOnWrite is set, so repeated Invalid
                                // status events during one window show it once.
                                IDtmShowErrorMessageCommand showErrorMessageCommand = this.DtmBridge.DtmCommandFactory.CreateDtmShowErrorMessageCommand( "It was not possible to write the value to the device." );
                                showErrorMessageCommand.Execute();
                            }
                        }
                        // _PreviousEntityStatus is updated only inside the post-accept window, so
                        // it holds the last status seen while a written value was being confirmed.
                        this._PreviousEntityStatus = this.Entity.EntityStatus;
                    }

                    // The value goes to the editor before the status icon is drawn, because
                    // UpdateEditorValue can still set EntityValueChanged from new enum items in
                    // the same call.
                    this.UpdateEditorValue();
                    this.UpdateStatusIcon();

                    if( layoutChangesAllowed || initialization )
                    {
                        // Visibility is written to all five controls that exist. _ElementVisible
                        // keeps the applied value so the next parallel-state change can tell
                        // whether it differs.
                        if( this.GetState( EddVariableComponentStates.ElementVisibleChanged ) )
                        {
                            this.SetState( EddVariableComponentStates.ElementVisibleChanged, false );
                            Boolean elementVisible = this.GetItemVisibility();
                            this._ElementVisible = elementVisible;
                            foreach( IGuiControl guiControl in new IGuiControl[] { 
                                this.Label, this.StatusIcon, this.SourceIcon, this.Editor, this.Unit } )
                            {
                                if (guiControl != null)
                                {
                                    guiControl.Visible = elementVisible;
                                }
                            }
                        }

                        // The layout event is raised only in a real layout pass. An initialization
                        // pass keeps LayoutChangedEventPending and PresentationInitialization set,
                        // and EndPresentationUpdate then asks for that pass.
                        if( layoutChangesAllowed && this.GetState( EddVariableComponentStates.LayoutChangedEventPending ) )
                        {
                            this.SetState( EddVariableComponentStates.LayoutChangedEventPending
                                         | EddVariableComponentStates.PresentationInitialization, false );
                            this.RaiseLayoutChangedEvent();
                        }
                    }
                }
                finally
                {
                    // The lock is released even if a step throws. Any bits still pending then lead
                    // to a layout request.
                    this.EndPresentationUpdate();
                }
            }
        }


        /// <summary>
        /// Enabled follows the entity's Enabled parallel state. ReadOnly is true when the entity is
        /// read-only, when the data source is not Online, or when the user role is Operator. When
        /// ReadOnly flips and edit-format validation is off, the matching format bit is set: the
        /// display format for read-only and the edit format for editable. UpdateEditorValue then
        /// redraws the text in that format.
        /// </summary>
        protected void UpdateEditorReadOnlyState()
        {
            if( this._Disposing == false && this.Editor != null )
            {
                // do not change 'Enabled' to 'ReadOnly'
                this.Editor.Enabled = this.Entity.StateMachine.ParallelStates.Enabled;

                // do not try to make the editor to use transparent background style
                bool readOnly = this.Entity.StateMachine.ParallelStates.Readonly
                             || this.DtmBridge.DtmInfo.DataSource.DataSourceState != ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmDataSourceState.Online;
                readOnly |= ( this.DtmBridge.DtmInfo.User.UserRole == ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmUserRole.Operator );

                if( this.Editor.ReadOnly != readOnly )
                {
                    this.Editor.ReadOnly = readOnly;

                    if( this.Settings.UseEditFormatValidation == false )
                    {
                        this.SetState( readOnly
                                       ? EddVariableComponentStates.EntityDisplayFormatChanged
                                       : EddVariableComponentStates.EntityEdidFormatChanged
                                      , true );
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when the editor was replaced or removed, so the caller can set read-only
        /// state, visibility and settings on the new one. It must run inside the presentation lock,
        /// which is asserted. A plugin style always replaces the editor; otherwise the existing
        /// editor is kept when it already has the kind the type code needs.
        /// </summary>
        protected virtual bool UpdateEditorControl()
        {
            bool editorRecreated = false;

            if( this._Disposing == false )
            {
                DbC.Assert(this, this.PresentationUpdateLocked, "The BeginPresentationUpdate method should be called before call the UpdateEditorControl method.");

                // The style comes from the managed item's StyleHelper when there is one; otherwise
                // it is parsed from the entity's Style XML.
                TopLevelObjectStyle style = null;
                if( this.StyleHelper != null )
                {
                    style = this.StyleHelper.GetPluginStyle();
                }
                else
                {
                    style = TopLevelObjectStyle.FromXml( this.Entity.Style );
                }

                bool isPluginDefined = style.IsPluginDefined;
                if( isPluginDefined == true )
                {
                    // A plugin editor is torn down and created again on every call. The call still
                    // reports true when the bridge is not accessible and no plugin could be made.
                    this.SafeDisposeEditorControl();

                    if( this.CanAccessDtmBridge )
                    {
                        IEddVariableValueEditorPlugin plugin = this.DtmBridge.GuiControlFactory.CreateEddVariableValueEditorPlugin();
                        DbC.Assert( this, plugin != null, "Failed to create an IEddVariableValueEditorPlugin control." );

                        plugin.Initialize( this.DtmBridge, style, this.Entity.EntityName );
                        this._Editor = plugin;

                        // Editor events are wired only when the plugin reports editor-interface
                        // support, so other plugins never start or accept edits here.
                        if( plugin.PluginControlSupportsEditorInterface )
                        {
                            this.SubscribeEditorEvents();
                        }
                    }

                    editorRecreated = true;
                }
                else
                {
                    // Each branch follows the same pattern: keep an editor of the right kind, or
                    // dispose it, create a new one, subscribe, and flag the data the new editor
                    // needs to be filled.
                    switch( this._EditorValueType )
                    {
                        case EddVariableTypeCode.VTC_String:
                        case EddVariableTypeCode.VTC_Integer:
                        case EddVariableTypeCode.VTC_Float:
                        case EddVariableTypeCode.VTC_DoublePrecisionFloat:
                        case EddVariableTypeCode.VTC_Date:
                        case EddVariableTypeCode.VTC_Time:
                        case EddVariableTypeCode.VTC_SignedInteger:
                        case EddVariableTypeCode.VTC_UnsignedInteger:
                        case EddVariableTypeCode.VTC_FloatAsFixedDecimalPoint:
                        case EddVariableTypeCode.VTC_FixedLengthUnsignedInteger:
                        case EddVariableTypeCode.VTC_FixedLengthSignedInteger:
                        case EddVariableTypeCode.VTC_SignedNormalized:
                        case EddVariableTypeCode.VTC_UnsignedNormalized:
                        case EddVariableTypeCode.VTC_Unknown:
                        case EddVariableTypeCode.VTC_Language:
                        case EddVariableTypeCode.VTC_Password:
                        {
                            // The multiline choice repeats CreateEditor's test, so an editor is
                            // rebuilt exactly when its kind would change. UsePasswordChar is reset
                            // on every pass, recreated or not, so a switch between VTC_Password
                            // and another text type updates the existing editor.
                            bool needsUpdate;
                            // StyleHelper is null when there is no managed item, and then the
                            // single-line style is used.
                            if (this.StyleHelper != null && this.StyleHelper.IsMultilineStyle)
                            {
                                needsUpdate = !(this._Editor is IEddVariableMemoValueEditor);
                            }
                            else
                            {
                                needsUpdate = !(this._Editor is IEddVariableTextValueEditor);
                            }

                            if (needsUpdate)
                            {
                                this.SafeDisposeEditorControl();

                                this._Editor = this.CreateEditor();
                                DbC.Assert( this, this._Editor != null, "Failed to create an IEddVariableTextValueEditor control." );

                                this.SubscribeEditorEvents();
                                // A fresh text editor is empty, so EntityValueChanged makes
                                // UpdateEditorValue fill it in the same pass.
                                this.SetState( EddVariableComponentStates.EntityValueChanged, true );
                                editorRecreated = true;
                            }

                            ( ( IEddVariableTextValueEditor ) this._Editor ).UsePasswordChar = ( this._EditorValueType == EddVariableTypeCode.VTC_Password );
                            break;
                        }

                        case EddVariableTypeCode.VTC_BitEnumerated:
                        {
                            if( !( this.Editor is IEddVariableBitEnumeratedValueEditor ) )
                            {
                                this.SafeDisposeEditorControl();

                                this._Editor = this.CreateEditor();
                                DbC.Assert( this, this._Editor != null, "Failed to create an IEddVariableTextValueEditor control." );

                                this.SubscribeEditorEvents();
                                // Flagging the enum items makes UpdateEditorValue load the
                                // DataSource first and then set EntityValueChanged, so the value
                                // is mapped onto the new items.
                                this.SetState( EddVariableComponentStates.EntityEnumItemsChanged, true );
                                editorRecreated = true;
                            }
                            break;
                        }

                        case EddVariableTypeCode.VTC_Enumerated:
                        case EddVariableTypeCode.VTC_Index:
                        {
                            if( !( this.Editor is IEddVariableEnumeratedValueEditor ) )
                            {
                                this.SafeDisposeEditorControl();

                                this._Editor = this.CreateEditor();
                                DbC.Assert( this, this._Editor != null, "Failed to create an IEddVariableTextValueEditor control." );

                                this.SubscribeEditorEvents();
                                // Enumerated and index values share the combo-box editor and get
                                // the same item-then-value fill as bit-enumerated ones.
                                this.SetState( EddVariableComponentStates.EntityEnumItemsChanged, true );
                                editorRecreated = true;
                            }
                            break;
                        }

                        case EddVariableTypeCode.VTC_Binary:
                        {
                            if( !( this.Editor is IEddVariableUnknownValuePresenter ) )
                            {
                                this.SafeDisposeEditorControl();

                                this._Editor = this.CreateEditor();
                                DbC.Assert( this, this._Editor != null, "Failed to create an IEddVariableUnknownValuePresenter control." );

                                this.SubscribeEditorEvents();
                                // A binary value is shown through the unknown-value presenter,
                                // which UpdateEditorValue fills with the plain ToString
                                // conversion.
                                this.SetState( EddVariableComponentStates.EntityValueChanged, true );
                                editorRecreated = true;
                            }
                            break;
                        }

                        default:
                        {
                            // None is the starting type code and is not logged; any other unlisted
                            // code is logged as Critical. Either way an existing editor is removed
                            // and reported as a rebuild.
                            if( this._EditorValueType != EddVariableTypeCode.None )
                            {
                                Log.Critical( this, string.Format( "The EDD Variable type '{0}' is unknown.", this._EditorValueType ) );
                            }

                            if( this._Editor != null )
                            {
                                this.SafeDisposeEditorControl();
                                editorRecreated = true;
                                break;
                            }
                            break;
                        }
                    }
                }
            }

            return editorRecreated;
        }


        /// <summary>
        /// Writes the entity's value into the editor. It does nothing without an editor or while
        /// SuppressValueUpdates keeps a restored wrong value on screen, and it must run inside the
        /// presentation lock. Enum items are loaded before the value so the value can be matched to
        /// them. A value change also clears pending format changes, because the value is drawn with
        /// the current format anyway.
        /// </summary>
        protected virtual void UpdateEditorValue()
        {
            if( this._Disposing == false && this.Editor != null
              && this.GetState( EddVariableComponentStates.SuppressValueUpdates ) == false )
            {
                DbC.Assert(this, this.PresentationUpdateLocked, "The BeginPresentationUpdate method should be called before call the UpdateEditorValue method.");

                // A normal value refresh ends wrong-value mode so the entity's value replaces the
                // user's rejected text.
                if(this._Editor.ShowingWrongValue)
                {
                    this._Editor.ShowingWrongValue = false;
                }

                // The enum bit is cleared only for the two enumerated editor kinds; with any other
                // editor it stays set.
                if (this.GetState(EddVariableComponentStates.EntityEnumItemsChanged))
                {
                    if ( this.Editor is IEddVariableBitEnumeratedValueEditor )
                    {
                        this.SetState( EddVariableComponentStates.EntityEnumItemsChanged, false );
                        ( ( IEddVariableBitEnumeratedValueEditor ) this.Editor ).DataSource = this.Entity.EnumItems;
                        this.SetState( EddVariableComponentStates.EntityValueChanged, true );
                    }
                    else if ( this.Editor is IEddVariableEnumeratedValueEditor )
                    {
                        this.SetState( EddVariableComponentStates.EntityEnumItemsChanged, false );
                        ( ( IEddVariableEnumeratedValueEditor ) this.Editor ).DataSource = this.Entity.EnumItems;
                        this.SetState( EddVariableComponentStates.EntityValueChanged, true );
                    }
                }

                // Each editor kind gets the value in its own form: formatted text, a value matched
                // to the enum items, the native value for plugins, or the plain string for the
                // unknown-value presenter.
                if(this.GetState(EddVariableComponentStates.EntityValueChanged))
                {
                    this.SetState( EddVariableComponentStates.EntityValueChanged
                                 | EddVariableComponentStates.EntityDisplayFormatChanged
                                 | EddVariableComponentStates.EntityEdidFormatChanged
                                 , false );

                    if( this.Editor is IEddVariableTextValueEditor )
                    {
                        // Read-only editors always show the display format. Editable ones show it
                        // only when edit-format validation is on, and the edit format otherwise.
                        bool preferDisplayFormat = this.Editor.ReadOnly || this.Settings.UseEditFormatValidation;
                        // The format picked by EddVariableFormat.Select is passed to
                        // Convert.ToString, so the same value shows differently when ReadOnly
                        // changes while edit-format validation is off.
                        string variableValueFormat = EddVariableFormat.Select( this.Entity, preferDisplayFormat, this.DtmBridge.GuiConfiguration.ParameterPresentationSettings );

                        this.Editor.Value = this.Entity.VariableValue.Convert.ToString( variableValueFormat );
                    }
                    else if( this.Editor is IEddVariableBitEnumeratedValueEditor
                          || this.Editor is IEddVariableEnumeratedValueEditor )
                    {
                        // Bit-enumerated and enumerated editors receive the value converted
                        // against the same EnumItems list that was just given to them as
                        // DataSource.
                        this.Editor.Value = this.Entity.VariableValue.Convert.ToCompatibleValue( this.Entity.EnumItems );
                    }
                    else if( this.Editor is IEddVariableValueEditorPlugin )
                    {
                        this.Editor.Value = this.Entity.VariableValue.NativeValue;
                    }
                    else if( this.Editor is IEddVariableUnknownValuePresenter )
                    {
                        this.Editor.Value = this.Entity.VariableValue.Convert.ToString();
                    }
                    else
                    {
                        // An unrecognised editor kind leaves its text unchanged and is logged as
                        // Critical.
                        Log.Critical(this, string.Format("Failed to update editor's value. The Editor control is of unknown type: {0}.", this.Editor.GetType()));
                    }
                }
                else if( this.GetState( EddVariableComponentStates.EntityDisplayFormatChanged )
                      || this.GetState( EddVariableComponentStates.EntityEdidFormatChanged ) )
                {
                    // A format-only change redraws only text editors. Enumerated, plugin and
                    // unknown-value editors do not depend on the display or edit format.
                    this.SetState( EddVariableComponentStates.EntityDisplayFormatChanged
                                 | EddVariableComponentStates.EntityEdidFormatChanged, false );

                    if( this.Editor is IEddVariableTextValueEditor )
                    {
                        this.SetState( EddVariableComponentStates.EntityValueChanged, false );
                        bool preferDisplayFormat = this.Editor.ReadOnly || this.Settings.UseEditFormatValidation;
                        string variableValueFormat =  EddVariableFormat.Select( this.Entity, preferDisplayFormat, this.DtmBridge.GuiConfiguration.ParameterPresentationSettings );

                        this.Editor.Value = this.Entity.VariableValue.Convert.ToString( variableValueFormat );
                    }
                }

                // This is the point where an editor frozen during typing may lay itself out again,
                // once the edit has ended in UpdatePresentation.
                if(this.GetState(EddVariableComponentStates.EditorCanUpdateLayout))
                {
                    this.SetState(EddVariableComponentStates.EditorCanUpdateLayout, false);

                    this.Editor.CanUpdateLayout = true;
                }
            }
        }


        /// <summary>
        /// User validation results take priority over the entity status, checked in this order:
        /// valid, out of range, invalid format, too long, wrong, write failed. Only the valid
        /// result clears the validation bits; error bits stay and keep their icon until the edit
        /// ends. For example, typing an out-of-range value and then a valid one first shows
        /// ModifiedOutOfRange; the valid entry then clears that bit and shows Modified.
        /// </summary>
        protected virtual void UpdateStatusIcon()
        {
            if( this.CanAccessDtmBridge )
            {
                IResourceManager resourceManager = this.DtmBridge.ResourceManager;

                Bitmap image = null;
                string tooltip = string.Empty;
                VariableStatus status;

                if( this.GetState( EddVariableComponentStates.UserValueValid ) == true )
                {
                    this.SetState( EddVariableComponentStates.UserValueOutOfRange
                                 | EddVariableComponentStates.UserValueTooLong
                                 | EddVariableComponentStates.UserValueWrong
                                 | EddVariableComponentStates.UserValueValid
                                 | EddVariableComponentStates.UserValueWriteFailed
                                 | EddVariableComponentStates.UserValueInvalidFormat
                                 , false );

                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Modified );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Modified );
                    status = VariableStatus.Modified;
                }
                else if( this.GetState( EddVariableComponentStates.UserValueOutOfRange ) == true )
                {
                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.ModifiedOutOfRange );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.ModifiedOutOfRange );
                    status = VariableStatus.ModifiedOutOfRange;
                    // The allowed ranges are added on a new line, for example the tooltip followed
                    // by "Ranges: [0..100]", and only when the entity defines ranges.
                    string rangesInfo = this.GetRangesInfo();
                    if (!rangesInfo.IsNullOrEmptyString())
                    {
                        tooltip = tooltip + Environment.NewLine + rangesInfo;
                    }
                }
                else if( this.GetState( EddVariableComponentStates.UserValueInvalidFormat ) == true )
                {
                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.ModifiedInvalidFormat );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.ModifiedInvalidFormat );
                    status = VariableStatus.ModifiedInvalidFormat;

                    // if the resource string is not translated or not localized the string doesn't
                    // contain the formatter so we shouldn't call string.format.
                    if( tooltip.IndexOf( "{0}" ) >= 0 )
                    {
                        // _LastValidatedVariableValueFormat is the format that CheckFormat
                        // reported for the last checked entry in OnEditorValueChanged.
                        tooltip = string.Format( tooltip, this._LastValidatedVariableValueFormat );
                    }
                }
                else if( this.GetState( EddVariableComponentStates.UserValueTooLong ) == true )
                {
                    // A value that is too long uses the out-of-range image and status, but its own
                    // tooltip, which carries the maximum length.
                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.ModifiedOutOfRange );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.ModifiedTooLong );
                    status = VariableStatus.ModifiedOutOfRange;

                    // if the resource string is not translated or not localized the string doesn't
                    // contain the formatter so we shouldn't call string.format.
                    if( tooltip.IndexOf( "{0}" ) >= 0 )
                    {
                        tooltip = string.Format( tooltip, this.GetVariableValueMaxLength() );
                    }
                }
                else if( this.GetState( EddVariableComponentStates.UserValueWrong ) == true )
                {
                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.ModifiedWrong );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.ModifiedWrong );
                    status = VariableStatus.ModifiedWrong;
                }
                else if( this.GetState( EddVariableComponentStates.UserValueWriteFailed ) == true )
                {
                    image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.WriteFailed );
                    tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.WriteFailed );
                    status = VariableStatus.WriteFailed;
                }
                else
                {
                    // The entity-status branch consumes the status and status-help bits, since the
                    // icon and tooltip are rebuilt from the current entity values here.
                    if( this.GetState( EddVariableComponentStates.EntityStatusChanged ) == true )
                    {
                        this.SetState( EddVariableComponentStates.EntityStatusChanged, false );
                    }

                    if( this.GetState( EddVariableComponentStates.EntityStatusHelpChanged ) == true )
                    {
                        this.SetState( EddVariableComponentStates.EntityStatusHelpChanged, false );
                    }

                    // Built every time but appended only for Insecure and Invalid: two line
                    // breaks, then the entity's status help.
                    string helpExtension = string.Format("{0}{0}{1}" , Environment.NewLine, this.Entity.StatusHelp);

                    switch( this.Entity.EntityStatus )
                    {
                        case EddEntityStatus.Insecure:
                            image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Insecure );
                            status = VariableStatus.Insecure;
                            tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Insecure );
                            tooltip += helpExtension;
                            break;

                        case EddEntityStatus.Invalid:
                            image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Invalid );
                            status = VariableStatus.Invalid;
                            tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Invalid );
                            tooltip += helpExtension;
                            break;

                        case EddEntityStatus.Valid:
                            // Valid shows the empty image so the column keeps its width, or no
                            // image at all in browse mode, and no tooltip.
                            if( this.BrowseOnly )
                            {
                                image = null;
                            }
                            else
                            {
                                image = resourceManager.GetImage( Resources.GuiResources.Images.Common.Empty );
                            }
                            status = VariableStatus.Valid;
                            tooltip = string.Empty;
                            break;

                        case EddEntityStatus.Modified:
                            image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Modified );
                            status = VariableStatus.Modified;
                            tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Modified );
                            break;

                        case EddEntityStatus.Dynamic1:
                            status = VariableStatus.Dynamic1;
                            // Dynamic states get an icon only when the data source type is Device;
                            // otherwise they look like Valid.
                            if( this.DtmBridge.DtmInfo.DataSource.DataSourceType == ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmDataSourceType.Device )
                            {
                                image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Dynamic1 );
                                tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Dynamic );
                            }
                            else
                            {
                                if( this.BrowseOnly )
                                {
                                    image = null;
                                }
                                else
                                {
                                    image = resourceManager.GetImage( Resources.GuiResources.Images.Common.Empty );
                                }
                                tooltip = string.Empty;
                            }
                            break;

                        case EddEntityStatus.Dynamic2:
                            status = VariableStatus.Dynamic2;
                            if( this.DtmBridge.DtmInfo.DataSource.DataSourceType == ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmDataSourceType.Device )
                            {
                                image = resourceManager.GetImage( Resources.GuiResources.Images.DtmParameterState.Dynamic2 );
                                tooltip = resourceManager.GetString( Resources.GuiResources.DtmParameterState.Dynamic );
                            }
                            else
                            {
                                if( this.BrowseOnly )
                                {
                                    image = null;
                                }
                                else
                                {
                                    image = resourceManager.GetImage( Resources.GuiResources.Images.Common.Empty );
                                }
                                tooltip = string.Empty;
                            }
                            break;

                        default:
                            // An unknown status fails the contract check. If execution goes on,
                            // the icon is cleared and the status is reported as ModifiedWrong.
                            DbC.Fail( this, string.Format( "The '{0}' Entity Status is unknown.", this.Entity.EntityStatus ) );
                            status = VariableStatus.ModifiedWrong;
                            break;
                    }
                }

                // The overload writes the image, the element name, the status name as
                // AccessibleDescription, and the tooltip.
                this.UpdateStatusIcon( image, tooltip, status );
            }
        }


        /// <summary>
        /// Static hints appear only while the user is editing and the entity is in
        /// DisplayFormattedEdit_1. Any error bit shows the Escape hint; otherwise, including after
        /// a valid entry, the Enter hint is shown. In every other situation the hint is cleared by
        /// passing null.
        /// </summary>
        private void DisplayEditorHint()
        {
            if( this.CanShowStaticHint && this.Editor != null )
            {
                if( this.GetState( EddVariableComponentStates.UserChangingEditorValue )
                 && this.Entity.EntityState == EddEntityState.DisplayFormattedEdit_1 )
                {
                    if( this.GetAnyState( EddVariableComponentStates.UserValueOutOfRange
                                        | EddVariableComponentStates.UserValueTooLong
                                        | EddVariableComponentStates.UserValueWrong
                                        | EddVariableComponentStates.UserValueWriteFailed
                                        | EddVariableComponentStates.UserValueInvalidFormat ) )
                    {
                        this.Editor.ShowStaticHint( this.DtmBridge.ResourceManager.GetString( Resources.GuiResources.DtmParameterInfo.PressEscapeMessage ) );
                    }
                    else
                    {
                        this.Editor.ShowStaticHint( this.DtmBridge.ResourceManager.GetString( Resources.GuiResources.DtmParameterInfo.PressEnterMessage ) );
                    }
                }
                else
                {
                    this.Editor.ShowStaticHint( null );
                }
            }
        }


        /// <summary>
        /// Creates an auto-sized label named through GetPresentationElementQualifiedName.
        /// CreateUnit builds the unit label the same way.
        /// </summary>
        protected virtual IGuiLabel CreateLabel()
        {
            DbC.RequireMemberNotNull( this, this.DtmBridge );

            IGuiLabel label = this.DtmBridge.GuiControlFactory.CreateLabel();

            label.Name = this.GetPresentationElementQualifiedName( PresentationElementName.Label );
            label.AutoSize = true;

            return label;
        }


        /// <summary>
        /// The new icon starts with Insecure as its accessible description until the first
        /// UpdateStatusIcon call replaces it.
        /// </summary>
        protected virtual IGuiPictureBox CreateStatusIcon()
        {
            DbC.RequireMemberNotNull( this, this.DtmBridge );

            IGuiPictureBox pictureBox = this.DtmBridge.GuiControlFactory.CreatePictureBox();

            pictureBox.Name = this.GetPresentationElementQualifiedName( PresentationElementName.StatusIcon );
            pictureBox.AccessibleDescription = EddEntityStatus.Insecure.ToString();
            pictureBox.SizeMode = GuiPictureBoxSizeMode.CenterImage;

            return pictureBox;
        }


        /// <summary>
        /// The source marker comes from its own factory method; its image is switched between the
        /// empty and selected markers elsewhere.
        /// </summary>
        protected virtual IGuiPictureBox CreateSourceIcon()
        {
            DbC.RequireMemberNotNull( this, this.DtmBridge );

            IGuiPictureBox pictureBox = this.DtmBridge.GuiControlFactory.CreateSelectedParameterMarker();

            pictureBox.Name = this.GetPresentationElementQualifiedName( PresentationElementName.SourceIcon );
            pictureBox.SizeMode = GuiPictureBoxSizeMode.CenterImage;

            return pictureBox;
        }


        /// <summary>
        /// Maps _EditorValueType to an editor kind: text or memo box for scalar and text types,
        /// check list box for bit-enumerated values, combo box for enumerated and index values, and
        /// the unknown-value presenter for everything else. Text, memo and combo editors take their
        /// options from ParameterPresentationSettings. A null result from the factory is returned
        /// without a name.
        /// </summary>
        protected virtual IEddVariableValueEditor CreateEditor()
        {
            DbC.RequireMemberNotNull( this, this.DtmBridge );

            IEddVariableValueEditor editor;

            switch ( this._EditorValueType )
            {
                case EddVariableTypeCode.VTC_String:
                case EddVariableTypeCode.VTC_Integer:
                case EddVariableTypeCode.VTC_Float:
                case EddVariableTypeCode.VTC_DoublePrecisionFloat:
                case EddVariableTypeCode.VTC_Date:
                case EddVariableTypeCode.VTC_Time:
                case EddVariableTypeCode.VTC_SignedInteger:
                case EddVariableTypeCode.VTC_UnsignedInteger:
                case EddVariableTypeCode.VTC_FloatAsFixedDecimalPoint:
                case EddVariableTypeCode.VTC_FixedLengthUnsignedInteger:
                case EddVariableTypeCode.VTC_FixedLengthSignedInteger:
                case EddVariableTypeCode.VTC_SignedNormalized:
                case EddVariableTypeCode.VTC_UnsignedNormalized:
                case EddVariableTypeCode.VTC_Unknown:
                case EddVariableTypeCode.VTC_Language:
                case EddVariableTypeCode.VTC_Password:
                    // A component without a managed item has no StyleHelper and gets a single-line
                    // editor.
                    if ( this.StyleHelper != null && this.StyleHelper.IsMultilineStyle )
                    {
                        editor = this.DtmBridge.GuiControlFactory.CreateEddMemoBox();
                        (editor as IEddVariableMemoValueEditor).AllowAcceptOutOfRangeValues = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.AllowAcceptOutOfRangeValues;
                        (editor as IEddVariableMemoValueEditor).SetPreferredSize(this.StyleHelper.MultilineSize);
                    }
                    else
                    {
                        editor = this.DtmBridge.GuiControlFactory.CreateEddTextBox();
                        (editor as IEddVariableTextValueEditor).AllowAcceptOutOfRangeValues = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.AllowAcceptOutOfRangeValues;
                    }
                    break;

                case EddVariableTypeCode.VTC_BitEnumerated:
                    editor = this.DtmBridge.GuiControlFactory.CreateEddCheckListBox();
                    break;

                case EddVariableTypeCode.VTC_Enumerated:
                case EddVariableTypeCode.VTC_Index:
                    editor = this.DtmBridge.GuiControlFactory.CreateEddComboBox();
                    (editor as IEddVariableEnumeratedValueEditor).BestFitPopupForm = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.BestFitComboBoxPopup;
                    (editor as IEddVariableEnumeratedValueEditor).BestFitControl = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.BestFitComboBoxControl;
                    break;

                case EddVariableTypeCode.VTC_Binary:
                case EddVariableTypeCode.None:
                default:
                    editor = this.DtmBridge.GuiControlFactory.CreateEddUnknownValuePresenter();
                    break;
            }

            if( editor != null )
            {
                editor.Name = this.GetPresentationElementQualifiedName( PresentationElementName.Editor );
            }

            return editor;
        }


        protected virtual IGuiLabel CreateUnit()
        {
            DbC.RequireMemberNotNull( this, this.DtmBridge );

            IGuiLabel unit = this.DtmBridge.GuiControlFactory.CreateLabel();

            unit.Name = this.GetPresentationElementQualifiedName( PresentationElementName.Unit );
            unit.AutoSize = true;

            return unit;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Most entity handlers below set one bit and run a direct update. Work they cannot finish
        /// without layout permission is left pending for the next layout pass.
        /// </summary>
        private void OnEntityLabelChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityLabelChanged );
        }


        private void OnEntityHelpLinkChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityHelpLinkChanged );
        }


        private void OnEntityHelpChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityHelpChanged );
        }


        private void OnEntityStatusHelpChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityStatusHelpChanged );
        }


        /// <summary>
        /// The unit label is updated first. If the new unit equals either UnitForDisplay setting,
        /// the unit is treated as a display format and the editor text is redrawn. A redraw also
        /// happens once when such a unit is replaced by another. For example, going from the
        /// ft_in_16 setting to "m" redraws the text and then clears _UnitUsedAsDisplayFormat.
        /// </summary>
        private void OnEntityUnitChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityUnitChanged );

            string unitUsedForFeetAndInch16 = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_16;
            string unitUsedForFeetAndInch8 = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_8;
            if (Entity.Unit == unitUsedForFeetAndInch16 ||
                Entity.Unit == unitUsedForFeetAndInch8)
            {
                _UnitUsedAsDisplayFormat = true;
                UpdatePresentationDirect( EddVariableComponentStates.EntityDisplayFormatChanged ); 
                return;
            }
            if (_UnitUsedAsDisplayFormat)
            {
                UpdatePresentationDirect( EddVariableComponentStates.EntityDisplayFormatChanged ); 
            }
            _UnitUsedAsDisplayFormat = false;
        }


        /// <summary>
        /// Only a type code that differs from the current editor's leads to a rebuild. The request
        /// is deferred, because a rebuild needs layout permission.
        /// </summary>
        private void OnEntityValueTypeCodeChanged( object sender, EventArgs e )
        {
            if( this._EditorValueType != this.Entity.VariableValue.VariableTypeCode )
            {
                this.UpdatePresentationRequest( EddVariableComponentStates.EntityVariableTypeCodeChanged );
            }
        }


        /// <summary>
        /// A style change reuses the type-code bit so UpdateEditorControl reads the style again and
        /// can switch between plugin, memo and single-line editors.
        /// </summary>
        private void OnEntityStyleChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityVariableTypeCodeChanged );
        }


        private void OnEntityValueChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityValueChanged );
        }


        private void OnEntityDisplayFormatChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityDisplayFormatChanged );
        }


        private void OnEntityEditFormatChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityEdidFormatChanged );
        }


        private void OnEntityEnumItemsChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityEnumItemsChanged );
        }


        /// <summary>
        /// EntityStatusChanged also drives the wrong-value handling in UpdatePresentation during
        /// the window after an accepted value.
        /// </summary>
        private void OnEntityStatusChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityStatusChanged );
        }


        private void OnEntityStateMachineParallelStatesChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityParallelStatesChanged );
        }


        /// <summary>
        /// Reacts only while the user is editing. In DisplayFormattedEdit_1, the DeviceSucceeded
        /// signal sets UserValueWriteFailed, and any other signal runs OnEditorValueChanged again
        /// to validate the current text. DisplayStart with one of the range-checked key-down
        /// signals, or DisplayUnformattedEdit, marks the edit as finished through
        /// UserChangedEditorValue. The hint is refreshed in all of these cases.
        /// </summary>
        private void OnEntityStateMachineTransitionCompleted( object sender, EddEntityStateMachineTransitionCompletedEventArgs e )
        {
            if( this._Disposing == false )
            {
                if( Log.IsEnabledFor.Trace( this ) )
                {
                    Log.Trace( this, string.Format( "EddVariableComponent({0}) - OnEntityStateMachineTransitionCompleted - State: {1}; Signal: {2}."
                        , this.Entity.EntityRef
                        , e.EntityState
                        , e.EntitySignal
                        ));
                }

                if( this.GetState( EddVariableComponentStates.UserChangingEditorValue ) == true )
                {
                    if( e.EntityState == EddEntityState.DisplayFormattedEdit_1 )
                    {
                        if( e.EntitySignal == EddEntitySignal.DeviceSucceeded )
                        {
                            this.UpdatePresentationDirect( EddVariableComponentStates.UserValueWriteFailed );
                        }
                        else
                        {
                            this.OnEditorValueChanged( this.Editor, EventArgs.Empty );
                        }
                    }
                    else if( ( e.EntityState == EddEntityState.DisplayStart && ( e.EntitySignal == EddEntitySignal.KeyDown_RangeChecked
                                                                                 || e.EntitySignal == EddEntitySignal.KeyDown_Length_RangeChecked
                                                                                 || e.EntitySignal == EddEntitySignal.KeyDown_Length_RangeChecked_NoDataAvailable ) )
                          || e.EntityState == EddEntityState.DisplayUnformattedEdit )
                    {
                        this.UpdatePresentationDirect( EddVariableComponentStates.UserChangedEditorValue );
                    }

                    this.DisplayEditorHint();
                }
            }
        }


        /// <summary>
        /// The managed item gets every value change first. Changes raised while the presentation
        /// lock is held, as when UpdateEditorValue writes the editor, are not treated as user
        /// input. The first user change starts an edit with BeginEdit. In DisplayFormattedEdit_1
        /// each change is parsed, stored in the entity and validated, and the result becomes a
        /// single validation bit.
        /// </summary>
        private void OnEditorValueChanged( object sender, EventArgs e )
        {
            if(this._Disposing == false && this.Editor != null)
            {
                this.ManagedItemInternal.EditorValueChanged( this.Editor.Value );

                if(this.PresentationUpdateLocked == false)
                {
                    // Typing ends any post-accept window and any wrong-value display, so the
                    // user's new text is not replaced by the timer logic.
                    this._UserEnteredValueRecentlyResetTimer.Stop();
                    this._UserEnteredValueRecently = false;
                    if( this.Editor.ShowingWrongValue )
                    {
                        this.Editor.ShowingWrongValue = false;
                    }

                    // The editing bit is set before BeginEdit, so state-machine events raised by
                    // BeginEdit already find UserChangingEditorValue set.
                    if( this.GetState( EddVariableComponentStates.UserChangingEditorValue ) == false )
                    {
                        this.UpdatePresentationDirect( EddVariableComponentStates.UserChangingEditorValue );
                        this.Entity.BeginEdit();
                    }

                    if( this.Entity.EntityState == EddEntityState.DisplayFormattedEdit_1 )
                    {
                        EddVariableComponentStates userValueStatus = EddVariableComponentStates.UserValueValid;

                        try
                        {
                            string formatType = this.Entity.EditFormat;
                            string unitUsedForFeetAndInch16 = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_16;
                            string unitUsedForFeetAndInch8 = this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_8;
                            // When the unit matches one of the UnitForDisplay settings, the text
                            // is parsed with the fixed format names "ft_in_16" or "ft_in_8"
                            // instead of the entity's EditFormat.
                            if (this.Entity.Unit == unitUsedForFeetAndInch16)
                            {
                                formatType = "ft_in_16";
                            }
                            else if (this.Entity.Unit == unitUsedForFeetAndInch8)
                            {
                                formatType = "ft_in_8";
                            }

                            // convert and update local value
                            IEddVariableValue userValue = this.Entity.VariableValue.Convert.ToNativeValue( this.Editor.Value, formatType );
                            // The converted value is written to the entity on every keystroke that
                            // parses, before any validation. Validation only decides which status
                            // bit is shown.
                            this.Entity.VariableValue = userValue;

                            bool isValid;
                            // check the format of the value the user enter to make sure that
                            // the correct number of leading zeroes are filled.
                            if( this.Settings.UseEditFormatValidation )
                            {
                                string validatedFormat;
                                isValid = this.Entity.VariableValue.CheckFormat( this.Entity.EditFormat, this.Editor.Value, out validatedFormat );
                                // A failed format check sets UserValueInvalidFormat, but the range
                                // check below can still replace it.
                                userValueStatus = isValid ? userValueStatus : EddVariableComponentStates.UserValueInvalidFormat;

                                // we need to keep the format caused invalid status tooltip
                                this._LastValidatedVariableValueFormat = validatedFormat;
                            }

                            // check range
                            if( userValue.VariableTypeCode == EddVariableTypeCode.VTC_String
                             || userValue.VariableTypeCode == EddVariableTypeCode.VTC_Password )
                            {
                                bool valueTooLong;
                                isValid = userValue.VariableType.TypeRange.IsValueInRange( userValue.Convert.ToString(), out valueTooLong );

                                if( isValid == false )
                                {
                                    userValueStatus =  valueTooLong ? EddVariableComponentStates.UserValueTooLong : EddVariableComponentStates.UserValueOutOfRange;
                                }
                            }
                            else
                            {
                                isValid  = this.Entity.VariableValue.CheckRanges( this.Entity.Ranges );
                                userValueStatus = isValid ? userValueStatus : EddVariableComponentStates.UserValueOutOfRange;
                            }
                        }
                        catch( Exception ex )
                        {
                            // A parse failure becomes UserValueWrong. For password variables the
                            // logged text is masked as "***".
                            Log.Notice(this, string.Format("Failed to parse Editor's value: {0}."
                                , this._EditorValueType == EddVariableTypeCode.VTC_Password ? "***" : this.Editor.Value), ex);
                            userValueStatus = EddVariableComponentStates.UserValueWrong;
                        }
                        finally
                        {
                            // For an error result the old error bits are cleared first, so exactly
                            // one is set afterwards. UserValueWriteFailed is kept. A valid result
                            // leaves the clearing to UpdateStatusIcon.
                            if( userValueStatus != EddVariableComponentStates.UserValueValid )
                            {
                                this.SetState( EddVariableComponentStates.UserValueOutOfRange
                                             | EddVariableComponentStates.UserValueTooLong
                                             | EddVariableComponentStates.UserValueWrong
                                             | EddVariableComponentStates.UserValueInvalidFormat
                                             , false );
                            }
                            this.UpdatePresentationDirect( userValueStatus );
                        }
                    }

                    this.DisplayEditorHint();
                }
            }
        }


        /// <summary>
        /// Acceptance is allowed only in DisplayFormattedEdit_1 and never after a parse failure or
        /// a write failure. Text editors also need the value in range, well formatted and not too
        /// long, unless AllowAcceptOutOfRangeValues is set, which skips all three checks. Other
        /// editors need nothing more. For example, an out-of-range entry in a text box is rejected
        /// unless that setting is on.
        /// </summary>
        private void OnEditorAcceptValueChanges( object sender, EventArgs e )
        {
            if( this._Disposing == false && this.Editor != null
             && this.Entity.EntityState == EddEntityState.DisplayFormattedEdit_1 )
            {
                bool logicallyWrong = this.GetState( EddVariableComponentStates.UserValueWrong );
                bool writingFailed = this.GetState( EddVariableComponentStates.UserValueWriteFailed );
                bool valueInRange = !this.GetState( EddVariableComponentStates.UserValueOutOfRange );
                bool valueFormatValid = !this.GetState( EddVariableComponentStates.UserValueInvalidFormat );
                bool lengthValid = !this.GetState( EddVariableComponentStates.UserValueTooLong );
                bool valueStringEditor = ( this.Editor is IEddVariableTextValueEditor );
                bool allowOutOfRange = valueStringEditor && ( this.Editor as IEddVariableTextValueEditor ).AllowAcceptOutOfRangeValues;

                bool acceptValues = !logicallyWrong && !writingFailed;

                acceptValues = acceptValues && ( !valueStringEditor || ( allowOutOfRange || ( valueInRange && valueFormatValid && lengthValid ) ) );

                if( acceptValues )
                {
                    if( this.CanShowStaticHint )
                    {
                        this.Editor.ShowStaticHint( null );
                    }

                    // After EndEdit the value refresh is deferred. The accepted text is remembered
                    // and the 5000 ms window starts, during which an Invalid status puts the text
                    // back in the editor.
                    this.Entity.EndEdit();
                    this.UpdatePresentationRequest( EddVariableComponentStates.EntityValueChanged );

                    this._LastEnteredValue = this.Editor.Value;
                    this._UserEnteredValueRecently = true;
                    this._UserEnteredValueRecentlyResetTimer.Interval = _DefaultUserEnteredValueRecentlyResetTime;
                    this._UserEnteredValueRecentlyResetTimer.Start();
                }
                else
                {
                    // A rejected accept is turned into a cancel only when AccepValueOnLostFocus is
                    // set; otherwise the edit stays open with its hint.
                    if(this.AccepValueOnLostFocus)
                        this.OnEditorCancelValueChanges(sender, e);
                }
            }
        }


        private void OnEditorCancelValueChanges( object sender, EventArgs e )
        {
            if( this._Disposing == false && this.Editor != null )
            {
                if( this.CanShowStaticHint )
                {
                    this.Editor.ShowStaticHint( null );
                }

                // The entity is read before ResetValueAndStatus, which can run a presentation
                // update, and is checked for disposal before any edit call. A formatted edit is
                // cancelled and the value refreshed; an edit in any other state is escaped through
                // the state machine.
                EddVariable entity = this.Entity;

                this.ResetValueAndStatus();

                if( entity != null && entity.IsDisposed == false)
                {
                    if( this.Entity.EntityState == EddEntityState.DisplayFormattedEdit_1 )
                    {
                        this.Entity.CancelEdit();
                        this.UpdatePresentationRequest( EddVariableComponentStates.EntityValueChanged );
                    }
                    else if( this.GetState( EddVariableComponentStates.UserChangingEditorValue ) )
                    {
                        this.Entity.SendSignal( EddEntitySignal.KeyDown_Escape );
                    }
                }
            }
        }

        /// <summary>
        /// Method for receiving a message sent between presentation components
        /// </summary>
        /// <param name="message">The received message</param>
        public override void ReceiveMessage(IGuiMessage message)
        {
            // Messages sent by this component are ignored. A sync message naming this item selects
            // it, which sends the full ID path on. Any other sync message hides the marker if this
            // component is showing it.
            if( message.Source != this.InteractionClient
             && message is IGuiDtmNavigationDisplaySynchronizeVariableMessage)
            {
                IGuiDtmNavigationDisplaySynchronizeVariableMessage msg = message as IGuiDtmNavigationDisplaySynchronizeVariableMessage;
                if( msg != null)
                {
                    if( msg.SelectedItem == this.ManagedItem.ItemID )
                    {
                        this.SelectComponent( this.ManagedItem.ItemID );
                    }
                    else if( this._showsNavigationSynchronizationMarker )
                    {
                        this.HideNavigationSynchronizationMarker();
                    }
                }
            }
        }


        /// <summary>
        /// Gaining focus sends only this item's ID to the navigation side. Losing focus ends any
        /// wrong-value display, clears the hint, sends KeyDown_Escape to the entity even when no
        /// edit is open, and hides the selection marker.
        /// </summary>
        private void OnEditorFocusedChanged( object sender, EventArgs e )
        {
            if(this._Disposing == false && this.Editor != null)
            {
                if(this.Editor.EditorFocused)
                {
                    if( this.ManagedItem != null && this.NavigationDisplaySelectionSynchronization )
                    {
                        // send message to the device tree about a focus change..
                        this.SendMessage( new GuiDtmNavigationDisplaySynchronizeVariableMessage( this.InteractionClient, this.ManagedItem.ItemID ) );
                    }
                }
                else
                {
                    this.ResetValueAndStatus();

                    if(this.CanShowStaticHint)
                    {
                        this.Editor.ShowStaticHint( null );
                    }

                    EddVariable entity = this.Entity;

                    if( entity != null && entity.IsDisposed == false )
                    {
                        this.Entity.SendSignal( EddEntitySignal.KeyDown_Escape );
                    }

                    if( this._showsNavigationSynchronizationMarker )
                    {
                        this.HideNavigationSynchronizationMarker();
                    }
                }
            }
        }


        /// <summary>
        /// Entering or leaving wrong-value mode refreshes both the value and the status icon.
        /// Inside a locked pass this only adds bits for later.
        /// </summary>
        private void EditorShowingWrongValueChanged(object sender, EventArgs e)
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityValueChanged | EddVariableComponentStates.EntityStatusChanged );
        }


        /// <summary>
        /// Requires an editor. Every editor replacement goes through SafeDisposeEditorControl,
        /// which unsubscribes first, so handlers are never attached twice. The lost-focus setting
        /// is copied here so a rebuilt editor keeps it.
        /// </summary>
        private void SubscribeEditorEvents()
        {
            DbC.RequireMemberNotNull( this, this.Editor );

            this.Editor.ValueChanged += this.OnEditorValueChanged;
            this.Editor.AcceptValueChanges += this.OnEditorAcceptValueChanges;
            this.Editor.CancelValueChanges += this.OnEditorCancelValueChanges;
            this.Editor.EditorFocusedChanged += this.OnEditorFocusedChanged;
            this.Editor.ShowingWrongValueChanged += this.EditorShowingWrongValueChanged;
            this.Editor.AccepValueOnLostFocus = this.AccepValueOnLostFocus;
        }


        private void UnsubscribeEditorEvents()
        {
            // An editor that is already disposed is skipped.
            if( this.Editor != null
             && this.Editor.IsDisposed == false )
            {
                this.Editor.ValueChanged -= this.OnEditorValueChanged;
                this.Editor.AcceptValueChanges -= this.OnEditorAcceptValueChanges;
                this.Editor.CancelValueChanges -= this.OnEditorCancelValueChanges;
                this.Editor.EditorFocusedChanged -= this.OnEditorFocusedChanged;
                this.Editor.ShowingWrongValueChanged -= this.EditorShowingWrongValueChanged;
            }
        }


        /// <summary>
        /// Entity handlers are removed only when ManagedItemInternal and Entity are both non-null.
        /// DtmInfo handlers are removed only while the bridge is still usable.
        /// </summary>
        private void UnsubscribeEntityEvents()
        {
            if( this.ManagedItemInternal != null && this.Entity != null )
            {
                this.Entity.LabelChanged -= this.OnEntityLabelChanged;
                this.Entity.HelpChanged -= this.OnEntityHelpChanged;
                this.Entity.HelpLinkChanged -= this.OnEntityHelpLinkChanged;
                this.Entity.StatusHelpChanged -= this.OnEntityStatusHelpChanged;
                this.Entity.UnitChanged -= this.OnEntityUnitChanged;

                this.Entity.StyleChanged -= this.OnEntityStyleChanged;
                this.Entity.VariableValueTypeCodeChanged -= this.OnEntityValueTypeCodeChanged;
                this.Entity.VariableValueChanged -= this.OnEntityValueChanged;
                this.Entity.DisplayFormatChanged -= this.OnEntityDisplayFormatChanged;
                this.Entity.EditFormatChanged -= this.OnEntityEditFormatChanged;
                this.Entity.EnumItemsChanged -= this.OnEntityEnumItemsChanged;

                this.Entity.EntityStatusChanged -= this.OnEntityStatusChanged;

                this.Entity.StateMachine.ParallelStatesChanged -= this.OnEntityStateMachineParallelStatesChanged;
                this.Entity.EntityStateTransitionCompleted -= this.OnEntityStateMachineTransitionCompleted;

                if( this.DtmBridge != null && this.DtmBridge.IsDisposed == false )
                {
                    this.DtmBridge.DtmInfo.DataSourceChanged -= this.OnDtmInfoDataSourceChanged;
                    this.DtmBridge.DtmInfo.UserChanged -= this.OnDtmInfoUserChanged;
                }
            }
        }


        private void UpdateStatusIcon(Image icon, string tooltip, VariableStatus status)
        {
            if(this.StatusIcon != null)
            {
                this.StatusIcon.Image = icon;
                // The name is applied again on each update, using the same qualified element name
                // as when the icon was created.
                this.StatusIcon.Name = this.GetPresentationElementQualifiedName( PresentationElementName.StatusIcon );
                this.StatusIcon.AccessibleDescription = status.ToString();
                this.StatusIcon.ToolTip = tooltip;
            }
        }


        /// <summary>
        /// Lists every range of the entity as "[min..max]", separated by commas; a null bound
        /// prints as a space. For example, ranges 0 to 10 and 20 with no maximum give "[0..10],
        /// [20.. ]", prefixed with the localized Ranges label and ": ". The result is empty without
        /// ranges or an accessible bridge.
        /// </summary>
        private string GetRangesInfo()
        {
            string retval = string.Empty;

            if( this.CanAccessDtmBridge )
            {
                var builder = new StringBuilder();

                foreach( IEddRangeInterval range in this.Entity.Ranges )
                {
                    if( builder.Length > 0 ) builder.Append( ", " );
                    builder.AppendFormat( "[{0}..{1}]", ( range.Min != null ? range.Min : " " ), ( range.Max != null ? range.Max : " " ) );
                }

                if( builder.Length > 0 )
                {
                    retval = string.Format( "{0}: {1}"
                        , this.DtmBridge.ResourceManager.GetString( Resources.GuiResources.DtmParameterInfo.Ranges )
                        , builder.ToString() );
                }
            }

            return retval;
        }

        /// <summary>
        /// The maximum of the value's type range, as an int, is used as the length limit in the
        /// too-long tooltip. Convert.ToInt32 turns a null Max into 0.
        /// </summary>
        private int GetVariableValueMaxLength()
        {
            return Convert.ToInt32
            ( this.Entity.VariableValue.VariableType.TypeRange.Max );
        }


        /// <summary>
        /// Applies the width limits to any editor, picking the method-GUI minimum when
        /// UsedByMethodGUI is set. Text editors for the eight numeric type codes are aligned right
        /// (Far) when AlingNumericValues is set and left (Near) otherwise; other types keep their
        /// alignment. The type code is read from the entity's current value, not from
        /// _EditorValueType.
        /// </summary>
        private void ApplyPresentationSettingsToEditor()
        {
            if( this.Settings != null && this.Editor != null )
            {
                this.Editor.PreferredMaxWidth = this._Settings.MaximumWidth;
                this.Editor.PreferredMinWidth = this._UsedByMethodGUI
                                              ? this._Settings.MinimumWidthOnMethodGUI
                                              : this._Settings.MinimumWidth;

                if( this.Editor is IEddVariableTextValueEditor )
                {
                    switch( this.Entity.VariableValue.VariableTypeCode )
                    {
                        case EddVariableTypeCode.VTC_Float:
                        case EddVariableTypeCode.VTC_DoublePrecisionFloat:
                        case EddVariableTypeCode.VTC_Integer:
                        case EddVariableTypeCode.VTC_UnsignedInteger:
                        case EddVariableTypeCode.VTC_SignedInteger:
                        case EddVariableTypeCode.VTC_FloatAsFixedDecimalPoint:
                        case EddVariableTypeCode.VTC_SignedNormalized:
                        case EddVariableTypeCode.VTC_UnsignedNormalized:
                        {
                            ( this.Editor as IEddVariableTextValueEditor ).TextAlign = this.Settings.AlingNumericValues ? StringAlignment.Far : StringAlignment.Near;
                            break;
                        }
                        default:
                        {
                            // no need for align settings..
                            break;
                        }
                    }
                }
            }
        }


        private bool CanShowStaticHint
        {
            // Hints need AccepValueOnLostFocus off, an accessible bridge and ShowStaticHintOnEdit
            // on.
            get { return this.AccepValueOnLostFocus == false && this.CanAccessDtmBridge && this.DtmBridge.GuiConfiguration.ParameterPresentationSettings.ShowStaticHintOnEdit; }
        }


        private bool CanAccessDtmBridge
        {
            // False while disposing or when the bridge is missing or disposed. Most work in this
            // class is skipped in that case.
            get { return ( this._Disposing == false && this.DtmBridge != null && this.DtmBridge.IsDisposed == false ); }
        }


        private bool NavigationDisplaySelectionSynchronization
        {
            // Reads the synchronization setting only through an accessible bridge, so the marker
            // is left alone during teardown.
            get { return this.CanAccessDtmBridge && this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization; }
        }


        private void HideNavigationSynchronizationMarker()
        {
            if( this.NavigationDisplaySelectionSynchronization )
            {
                // The flag is cleared together with the image, so later messages do not try to
                // hide the marker again.
                this._showsNavigationSynchronizationMarker = false;
                this.SourceIcon.Image = this.DtmBridge.ResourceManager.GetImage( Resources.GuiResources.Images.Common.EmptyParameterMarker );
            }
        }


        private bool GetItemVisibility()
        {
            // A directly given entity is visible only when its parallel states are both Visible
            // and Valid. A managed item takes its visibility from its style helper.
            bool elementVisible = _Entity != null
                ? _Entity.StateMachine.ParallelStates.Visible && _Entity.StateMachine.ParallelStates.Valid
                : ManagedItemInternal.StyleHelper.ItemVisible;

            return elementVisible;
        }


        /// <summary>
        /// A data-source change affects the read-only result, so it reuses the parallel-states bit,
        /// which recomputes read-only state and visibility.
        /// </summary>
        private void OnDtmInfoDataSourceChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityParallelStatesChanged );
        }


        /// <summary>
        /// The user role takes part in the read-only result (Operator forces read-only), so user
        /// changes run the same refresh.
        /// </summary>
        private void OnDtmInfoUserChanged( object sender, EventArgs e )
        {
            this.UpdatePresentationDirect( EddVariableComponentStates.EntityParallelStatesChanged );
        }


        private void OnLinkClicked( object sender, EventArgs e )
        {
            if( this.CanAccessDtmBridge )
            {
                // The link opens help for the entity's HelpLink with Variable as the origin, and
                // only while the bridge is accessible.
                IDtmShowHelpCommand command = this.DtmBridge.DtmCommandFactory.CreateDtmShowHelpCommand( HelpOrigin.Variable, this.Entity.HelpLink );
                command.Execute();
            }
        }


        /// <summary>
        /// Ends the post-accept window: the timer stops, value updates may overwrite the editor
        /// again, and the recently-entered flag clears. Any exception is passed to
        /// ErrorHelper.UnrecoverableError instead of being thrown from the timer callback.
        /// </summary>
        private void ValueResetTimerElapsed( object sender, ElapsedEventArgs e )
        {
            try
            {
                this._UserEnteredValueRecentlyResetTimer.Stop();
                this.SetState( EddVariableComponentStates.SuppressValueUpdates, false );
                this._UserEnteredValueRecently = false;
            }
            catch( Exception ex )
            {
                ErrorHelper.UnrecoverableError( this, ex );
            }
        }


        /// <summary>
        /// Handlers are removed before disposal because UnsubscribeEditorEvents skips disposed
        /// editors. The field is nulled so the type checks in UpdateEditorControl create a new
        /// editor.
        /// </summary>
        private void SafeDisposeEditorControl()
        {
            if( this._Editor != null )
            {
                this.UnsubscribeEditorEvents();

                this._Editor.Dispose();
                this._Editor = null;
            }
        }


        /// <summary>
        /// Stops the post-accept window and lifts value suppression. If the editor was showing a
        /// rejected value, wrong-value mode is switched off and the value and status are refreshed,
        /// so the entity's value replaces the user's text.
        /// </summary>
        private void ResetValueAndStatus()
        {
            this._UserEnteredValueRecentlyResetTimer.Stop();
            this.SetState( EddVariableComponentStates.SuppressValueUpdates, false );
            this._UserEnteredValueRecently = false;

            if( this.Editor != null )
            {
                if( this.Editor.ShowingWrongValue )
                {
                    this.Editor.ShowingWrongValue = false;
                    this.UpdatePresentationDirect( EddVariableComponentStates.EntityValueChanged | EddVariableComponentStates.EntityStatusChanged );
                }
            }
        }

        #endregion

        /// <summary>
        /// Lock counter value meaning no BeginPresentationUpdate is active.
        /// </summary>
        private static readonly int _PresentationUpdateUnlocked = 0;
        /// <summary>
        /// Length of the post-accept window in timer interval units; System.Timers.Timer reads it
        /// as 5000 milliseconds.
        /// </summary>
        private static readonly UInt16 _DefaultUserEnteredValueRecentlyResetTime = 5000;

        #region Private/Protected Enumerations

        /// <summary>
        /// Element names used as the first part of GetPresentationElementQualifiedName.
        /// </summary>
        private struct PresentationElementName
        {
            public static readonly string Label = "Label";
            public static readonly string StatusIcon = "StatusIcon";
            public static readonly string SourceIcon = "SourceIcon";
            public static readonly string Editor = "Editor";
            public static readonly string Unit = "Unit";
        }


        /// <summary>
        /// The status name, through ToString, is what the status icon exposes as
        /// AccessibleDescription. Some entity statuses map onto these values by name, and the
        /// Modified* values come from user validation.
        /// </summary>
        private enum VariableStatus
        {
            Insecure = 0,
            Invalid = 1,
            Valid = 2,
            Modified = 3,
            Dynamic1 = 4,
            Dynamic2 = 5,
            ModifiedOutOfRange = 6,
            ModifiedInvalidFormat = 7,
            ModifiedWrong = 8,
            WriteFailed = 9
        }


        /// <summary>
        /// Pending-work and edit-state bits held in _ComponentState. Each member is a single bit so
        /// several can be combined. Entity* bits ask for a refresh of one aspect, User* bits track
        /// the edit and its validation result, and the rest control layout, visibility and value
        /// suppression.
        /// </summary>
        [Flags()]
        protected enum EddVariableComponentStates
        {
            None                       = 0x00000000,
            EntityValueChanged         = 0x00000001,
            EntityDisplayFormatChanged = 0x00000002,
            EntityEdidFormatChanged    = 0x00000004,
            EntityEnumItemsChanged     = 0x00000008,
            EntityParallelStatesChanged= 0x00000010,
            EntityStatusChanged        = 0x00000020,
            EntityVariableTypeCodeChanged= 0x00000040,
            UserChangingEditorValue    = 0x00000080,
            UserChangedEditorValue     = 0x00000100,
            UserValueOutOfRange        = 0x00000200,
            UserValueTooLong           = 0x00000400,
            UserValueWrong             = 0x00000800,
            UserValueValid             = 0x00001000,
            UserValueWriteFailed       = 0x00002000,
            EntityLabelChanged         = 0x00004000,
            EntityUnitChanged          = 0x00008000,
            EntityHelpChanged          = 0x00010000,
            EntityHelpLinkChanged      = 0x00020000,
            EntityStatusHelpChanged    = 0x00040000,
            LayoutChangedEventPending  = 0x00080000,
            EditorPresentationSettingsChanged = 0x00100000,
            EditorCanUpdateLayout      = 0x00200000,
            ElementVisibleChanged      = 0x00400000,
            PresentationInitialization = 0x00800000,
            SuppressValueUpdates       = 0x01000000,
            UserValueInvalidFormat     = 0x02000000
        }

        #endregion

        #region Private Fields

        private IGuiLabel _Label;
        private IGuiPictureBox _StatusIcon;
        private IGuiPictureBox _SourceIcon;
        private IEddVariableValueEditor _Editor;
        private IGuiLabel _Unit;
        private EddVariableTypeCode _EditorValueType;
        /// <summary>
        /// Bits still waiting to be handled by UpdatePresentation. Any bit left set makes
        /// EndPresentationUpdate request another layout pass.
        /// </summary>
        private EddVariableComponentStates _ComponentState;

        private bool _Disposing;
        /// <summary>
        /// Nesting depth of BeginPresentationUpdate calls; above zero means an update is in
        /// progress.
        /// </summary>
        private int _PresentationUpdateLock;

        private IParameterPresentationSettings _Settings;

        /// <summary>
        /// Set only by the entity constructor. When null, Entity reads the managed item's entity.
        /// </summary>
        private EddVariable _Entity;
        private bool _ShouldDisposeEntity;
        private bool _BrowseOnly;
        private bool _NoBorder;
        private bool _AccepValueOnLostFocus;
        private bool _UsedByMethodGUI;
        /// <summary>
        /// Visibility last applied to the controls. UpdatePresentation compares against it to
        /// decide whether ElementVisibleChanged is needed.
        /// </summary>
        private bool _ElementVisible;

        /// <summary>
        /// Drives the post-accept window. Accepting a value or showing a wrong value starts it, and
        /// typing, cancel or focus loss stops it.
        /// </summary>
        private Timer _UserEnteredValueRecentlyResetTimer;
        /// <summary>
        /// True from an accepted value until the timer fires or the user edits or cancels; only
        /// then are Invalid statuses treated as a failed write.
        /// </summary>
        private bool _UserEnteredValueRecently;
        private EddEntityStatus _PreviousEntityStatus;
        /// <summary>
        /// Text from the last accepted entry, put back into the editor when the entity later
        /// reports Invalid.
        /// </summary>
        private object _LastEnteredValue;
        /// <summary>
        /// Format reported by the last CheckFormat call, used in the invalid-format tooltip.
        /// </summary>
        private string _LastValidatedVariableValueFormat;
        /// <summary>
        /// Remembers that the current unit matched a UnitForDisplay setting, so leaving such a unit
        /// triggers one more display-format redraw.
        /// </summary>
        private bool _UnitUsedAsDisplayFormat;
        /// <summary>
        /// True while the source marker shows the selected image after SelectComponent; cleared by
        /// HideNavigationSynchronizationMarker.
        /// </summary>
        private bool _showsNavigationSynchronizationMarker = false;


        #endregion
    }
}

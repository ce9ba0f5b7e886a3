/*
 * Shows an EDD method as a button that runs the method's Execute when it is clicked, and keeps the
 * button's text, tooltip, image, enabled state and validity in step with the entity, the DTM data
 * source and user, and an optional DTM function. InitializeComponent builds the button, subscribes
 * to entity and DtmInfo events, and pushes the current values once. Separately, the Initialized
 * event binds MethodValueChanged, which may attach the DTM function held in _OpenModule.
 * CalculateEnabledProperty and CalculateValidityProperty both read _OpenModule, so every change to
 * it is followed by a recalculation. Dispose detaches all of these subscriptions before the base
 * class is disposed.
 */
#region

using System;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using CoDIA.Infrastructure.DesignByContract;

#endregion

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    public class EddMethodPresentationComponent : EddEntityPresentationComponentBase, IEddMethodPresentationComponent, IGuiInteractionClient
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EddMethodPresentationComponent"/> class.
        /// </summary>
        /// <param name="managedItem">The managed item.</param>
        public EddMethodPresentationComponent(EddManagedMethodItem managedItem)
            : base(managedItem)
        {
            // The fields stay null until InitializeComponent and the Initialized handler fill
            // them, so the handlers and Dispose check them for null.
            _Button = null;
            _OpenModule = null;
            _EntitiyForDispose = null;
            // The entity binding waits for the base class's Initialized event instead of running
            // in the constructor.
            Initialized += EddMethodPresentationComponent_Initialized;
        }

        private void EddMethodPresentationComponent_Initialized(object sender, EventArgs e)
        {
            // The handler removes itself, so the binding below happens once even if Initialized is
            // raised again.
            Initialized -= EddMethodPresentationComponent_Initialized;
            // The entity is kept in a field so that Dispose can remove MethodValueChanged from
            // this same instance.
            _EntitiyForDispose = ManagedItemInternal.Entity;
            _EntitiyForDispose.MethodValueChanged += Entity_MethodValueChanged;
            // Runs the handler once with null arguments, so a method result that already asks for
            // CreateNew attaches its DTM function straight away.
            Entity_MethodValueChanged(this, null);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Entity and DtmInfo handlers are removed first, so no event can reach this
                // component while its fields are being cleared.
                UnsubscribeEntityEvents();
                if (_EntitiyForDispose != null)
                {
                    _EntitiyForDispose.MethodValueChanged -= Entity_MethodValueChanged;
                    _EntitiyForDispose = null;
                }
                if (_OpenModule != null)
                {
                    _OpenModule.FunctionChanged -= OpenModule_FunctionChanged;
                    _OpenModule = null;
                }
                if (_Button != null)
                {
                    // The button is owned by this component because it was created through
                    // CreateEddMethodButton, so it is disposed here.
                    _Button.Dispose();
                    _Button = null;
                }
            }
            // The base class is disposed last, after all of this class's subscriptions are gone.
            base.Dispose(disposing);
        }

        #endregion Constructors and Destructor

        #region Initialization & Layout

        /// <summary>
        /// Creates, initializes and adds the controls of the presentation component to the root control <see cref="EddPresentationComponentBase.Element" />.
        /// </summary>
        protected override void InitializeComponent()
        {
            _Button = CreateEddMethodButton();
            _Button.Click += OnButtonClick;
            _Button.AutoSize = true;

            Entity.LabelChanged += OnEntityLabelChanged;
            Entity.HelpChanged += OnEntityHelpChanged;
            Entity.StateMachine.ParallelStatesChanged += OnEntityStateMachineParallelStatesChanged;
            Entity.ParameterImageChanged += OnEntityParameterImageChanged;
            Entity.MethodResultChanged += OnEntityMethodResultChanged;
            Entity.ValidityChanged += OnEntityValidityChanged;
            Entity.HandlingChanged += OnEntityHandlingChanged;
            DtmBridge.DtmInfo.DataSourceChanged += OnDtmInfoDataSourceChanged;
            DtmBridge.DtmInfo.UserChanged += OnDtmInfoUserChanged;


            // Initially update the controls
            OnEntityLabelChanged(Entity, EventArgs.Empty);
            OnEntityHelpChanged(Entity, EventArgs.Empty);
            OnEntityStateMachineParallelStatesChanged(Entity, EventArgs.Empty);
            OnEntityValidityChanged(Entity, EventArgs.Empty);
            OnEntityHandlingChanged(Entity, EventArgs.Empty);
        }

        /// <summary>
        /// Performs the layout. 
        /// </summary>
        protected override void OnPerformLayout()
        {
        }
        #endregion Initialization & Layout

        #region Properties

        /// <summary>
        /// the method button as IEddMethodButton.
        /// </summary>
        public IEddMethodButton Button
        {
            get
            {
                return _Button;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Determines weather the component with id <paramref name="selectedComponentId"/> is the current EDD component.
        /// </summary>
        /// <param name="selectedComponentId">Identifier of the component to be tested.</param>
        /// <returns><c>true</c>, if the <paramref name="selectedComponentId"/> is correct, <c>false</c> otherwise.</returns>
        /// <remarks>
        /// Forwards the synchronization to the navigation display if necessary.
        /// </remarks>
        public override bool SelectComponent(int selectedComponentId)
        {
            // The component is selected only when its managed item's ItemID equals the given id. A
            // null ManagedItem gives false.
            var selected = ManagedItem != null && ManagedItem.ItemID == selectedComponentId;
            if (selected && NavigationDisplaySelectionSynchronization)
            {
                // Collects ids from this item up to the root. For example, item 7 under parent 3
                // under root 1 gives the path [7, 3, 1].
                var path = new System.Collections.ArrayList();
                path.Add(ManagedItem.ItemID);
                IEddManagedItem current = ManagedItem.ParentItem;
                while (current != null)
                {
                    path.Add(current.ItemID);
                    current = current.ParentItem;
                }
                // Marks this item as the selected item before the navigation display is told about
                // the path.
                ManagedItem.SelectedItem = ManagedItem;
                // The ArrayList holds boxed ints, so ToArray(typeof(int)) converts them into the
                // int[] that the message needs.
                SendMessage(new GuiDtmDisplayNavigationSynchronizeVariableMessage(InteractionClient, (int[])path.ToArray(typeof(int))));
            }
            return selected;
        }

        private bool NavigationDisplaySelectionSynchronization
        {
            get
            {
                // The setting is read only while CanAccessDtmBridge holds, so a disposed component
                // or bridge turns synchronization off.
                return CanAccessDtmBridge && DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization;
            }
        }

        /// <summary>
        /// Gets the managed item internal. Overrides base implementation to fit the actual type.
        /// </summary>
        /// <value>
        /// The managed item internal.
        /// </value>
        protected EddManagedMethodItem ManagedItemInternal
        {
            get
            {
                // This is a hard cast, so a ManagedItem of any other type throws
                // InvalidCastException.
                return (EddManagedMethodItem)ManagedItem;
            }
        }

        /// <summary>
        /// Gets the entity of the managed item internal.
        /// </summary>
        protected EddMethod Entity
        {
            get
            {
                return ManagedItemInternal.Entity;
            }
        }

        /// <summary>
        /// Creates a method button control.
        /// </summary>
        /// <returns>The input button instance.</returns>
        protected virtual IEddMethodButton CreateEddMethodButton()
        {
            // The button comes from the bridge's control factory, so DtmBridge must be set before
            // InitializeComponent runs.
            DbC.RequireMemberNotNull(this, DtmBridge);
            IEddMethodButton result = DtmBridge.GuiControlFactory.CreateEddMethodButton();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.Button);
            // The minimum size comes from the managed item's Width and Heigth. AutoSize, set by
            // the caller, can still make the button larger.
            result.MinimumSize = new System.Drawing.Size(ManagedItemInternal.Width, ManagedItemInternal.Heigth);
            if (ManagedItemInternal.Entity != null)
            {
                // A null ParameterImage is skipped, so the factory's default image stays in place.
                if (ManagedItemInternal.Entity.ParameterImage != null)
                {
                    result.Image = ManagedItemInternal.Entity.ParameterImage;
                }
                result.Text = ManagedItemInternal.Entity.Label;
            }
            return result;
        }

        /// <summary>
        /// Called when <see cref="Entity.Label" /> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnEntityLabelChanged(object sender, EventArgs e)
        {
            // Layout is requested only when the text really changes, which avoids extra layout
            // passes on repeated events.
            if (Button != null && Button.Text != Entity.Label)
            {
                Button.Text = Entity.Label;
                RequestLayoutUpdate();
            }
        }

        /// <summary>
        /// Called when <see cref="Entity.Help" /> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnEntityHelpChanged(object sender, EventArgs e)
        {
            if (Button != null)
            {
                Button.ToolTip = Entity.Help;
            }
        }

        /// <summary>
        /// Called when <see cref="Entity.StateMachine" />.<see cref="EddItemStateMachineProxy.ParallelStates" /> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnEntityStateMachineParallelStatesChanged(object sender, EventArgs e)
        {
            if (Button != null)
            {
                // Enabled state and validity are both recalculated here.
                CalculateEnabledProperty();
                CalculateValidityProperty();
            }
        }

        /// <summary>
        /// The button is enabled only when the parallel states say Enabled and none of these hold:
        /// read-only state, a data source that is not Editable, the hand_held user role, a disabled
        /// open DTM function, or Handling without the Writeable flag. The method returns true when
        /// Button.Enabled changed.
        /// </summary>
        private bool CalculateEnabledProperty()
        {
            bool opModeDisableDueToLod = false;
            opModeDisableDueToLod |= Entity.StateMachine.ParallelStates.Readonly;
            // The || operators skip the DtmInfo reads once an earlier condition has already
            // disabled the button.
            opModeDisableDueToLod = opModeDisableDueToLod || DtmBridge.DtmInfo.DataSource.DataSourceState != DtmDataSourceState.Editable;
            opModeDisableDueToLod = opModeDisableDueToLod || DtmBridge.DtmInfo.User.UserRole == DtmUserRole.hand_held;
            if (_OpenModule != null)
            {
                opModeDisableDueToLod = opModeDisableDueToLod || !_OpenModule.IsEnabled;
            }
            // This is a bit-flag test. Any Handling value that lacks the Writeable bit disables
            // the button.
            opModeDisableDueToLod = opModeDisableDueToLod || ((Entity.Handling & eDDEntityHandling.Writeable) == 0);

            var old = Button.Enabled;
            Button.Enabled = Entity.StateMachine.ParallelStates.Enabled && !opModeDisableDueToLod;

            return old != Button.Enabled;
        }

        /// <summary>
        /// Any current DTM function is detached first. A new one is attached only when the new
        /// result's PostAction is CreateNew.
        /// </summary>
        private void OnEntityMethodResultChanged(object sender, EventArgs e)
        {
            if (_OpenModule != null)
            {
                _OpenModule.FunctionChanged -= OpenModule_FunctionChanged;
                _OpenModule = null;
            }

            if (ManagedItemInternal.Entity.MethodResult.PostAction == eMethodPostAction.CreateNew)
            {
                _OpenModule = DtmBridge.DtmFunction(ManagedItemInternal.Entity.MethodResult.Result);
                _OpenModule.FunctionChanged += OpenModule_FunctionChanged;
                // Calls the handler at once so that enabled state and validity reflect the newly
                // attached function.
                OpenModule_FunctionChanged(this, null);
            }
        }

        private void OnEntityParameterImageChanged(object sender, EventArgs e)
        {
            if (Button != null)
            {
                Button.Image = Entity.ParameterImage;
            }
        }

        private void UnsubscribeEntityEvents()
        {
            // Both null checks guard the case where Dispose runs before the managed item or its
            // entity was set.
            if (ManagedItemInternal != null && Entity != null)
            {
                Entity.LabelChanged -= OnEntityLabelChanged;
                Entity.HelpChanged -= OnEntityHelpChanged;
                Entity.StateMachine.ParallelStatesChanged -= OnEntityStateMachineParallelStatesChanged;
                Entity.ParameterImageChanged -= OnEntityParameterImageChanged;
                Entity.MethodResultChanged -= OnEntityMethodResultChanged;
                Entity.ValidityChanged -= OnEntityValidityChanged;
                Entity.HandlingChanged -= OnEntityHandlingChanged;
            }

            // The DtmInfo handlers are removed only while the bridge is still usable.
            if (CanAccessDtmBridge)
            {
                DtmBridge.DtmInfo.DataSourceChanged -= OnDtmInfoDataSourceChanged;
                DtmBridge.DtmInfo.UserChanged -= OnDtmInfoUserChanged;
            }
        }

        /// <summary>
        /// Handling affects the Writeable check, so only the enabled state is recalculated here.
        /// </summary>
        private void OnEntityHandlingChanged(object sender, EventArgs e)
        {
            CalculateEnabledProperty();
        }

        private void OnEntityValidityChanged(object sender, EventArgs e)
        {
            CalculateValidityProperty();
        }

        /// <summary>
        /// Validity is the style helper's ItemVisible, ANDed with Entity.Validity when there is an
        /// entity and with _OpenModule.IsVisible when a function is attached. A layout update is
        /// requested every time.
        /// </summary>
        private void CalculateValidityProperty()
        {
            bool result = ManagedItemInternal.GetStyleHelper().ItemVisible;
            if (Entity != null)
            {
                result &= Entity.Validity;
            }

            if (_OpenModule != null)
            {
                result &= _OpenModule.IsVisible;
            }

            Button.Validity = result;
            RequestLayoutUpdate();
        }


        private void OnButtonClick(object sender, EventArgs e)
        {
            // Guards against clicks that arrive after disposal or without a managed item.
            if (IsDisposed == false && ManagedItemInternal != null)
            {
                Entity.Execute();
            }
        }

        /// <summary>
        /// The data source state is part of the enabled calculation, so the shared recalculation
        /// path is reused.
        /// </summary>
        private void OnDtmInfoDataSourceChanged(object sender, EventArgs e)
        {
            OnEntityStateMachineParallelStatesChanged(Entity, EventArgs.Empty);
        }

        /// <summary>
        /// The user role (hand_held) is part of the enabled calculation, so this also reuses the
        /// shared recalculation path.
        /// </summary>
        private void OnDtmInfoUserChanged(object sender, EventArgs e)
        {
            OnEntityStateMachineParallelStatesChanged(Entity, EventArgs.Empty);
        }

        private bool CanAccessDtmBridge
        {
            get
            {
                // DtmBridge is read only while both this component and the bridge are not
                // disposed.
                return IsDisposed == false && DtmBridge != null && DtmBridge.IsDisposed == false;
            }
        }

        /// <summary>
        /// A null managed item, entity or MethodResult leaves _OpenModule unchanged. A PostAction
        /// other than CreateNew detaches any current function.
        /// </summary>
        private void Entity_MethodValueChanged(object sender, EventArgs e)
        {
            if (ManagedItemInternal != null && ManagedItemInternal.Entity != null && ManagedItemInternal.Entity.MethodResult != null)
            {
                if (ManagedItemInternal.Entity.MethodResult.PostAction == eMethodPostAction.CreateNew)
                {
                    // Looks up the DTM function by the method result's Result value and subscribes
                    // to it, so its changes update the button.
                    _OpenModule = DtmBridge.DtmFunction(ManagedItemInternal.Entity.MethodResult.Result);
                    _OpenModule.FunctionChanged += OpenModule_FunctionChanged;
                    OpenModule_FunctionChanged(this, null);
                }
                else
                {
                    if (_OpenModule != null)
                    {
                        _OpenModule.FunctionChanged -= OpenModule_FunctionChanged;
                        _OpenModule = null;
                    }
                }
            }
        }

        private void OpenModule_FunctionChanged(object sender, EventArgs e)
        {
            // The button may not exist yet if the function is attached before InitializeComponent
            // runs.
            if (Button != null)
            {
                CalculateEnabledProperty();
                CalculateValidityProperty();
            }
        }
        #endregion Methods

        #region Members
        private IEddMethodButton _Button;
        /// <summary>
        /// This is the DTM function tied to a CreateNew method result. It feeds both the enabled
        /// and validity calculations.
        /// </summary>
        private ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common.IDtmFunction _OpenModule;
        /// <summary>
        /// Holds the entity that MethodValueChanged was bound to, so the same instance can be
        /// unbound in Dispose.
        /// </summary>
        private ZenbeFen.Frameworks.GenericUI.Logic.EddEntities.EddMethod _EntitiyForDispose;

        #endregion Members

        #region Enums

        private struct PresentationElementName
        {
            #region Constants and Fields

            /// <summary>
            /// Passed to GetPresentationElementQualifiedName to build the button control's name.
            /// </summary>
            public static readonly string Button = "Button";
            #endregion Constants and Fields
        }

        #endregion Enums


    }
}

/*
 * Hosts the parameter display for a DTM menu tree as a panel that hands most state and messaging
 * to a DtmDisplayAreaLogic instance and keeps only the visual work itself. Events from the logic
 * drive layout: the root menu control and the pages navigator are moved into this panel, or the
 * local layout controller is passed down to them. Incoming GUI messages are either handled here
 * (placing embedded forms, aligning column widths, selecting the first parameter) or passed on to
 * the logic. Parameter selection asks for the current menu by sending a query message and reading
 * its answer fields back, then finds a visible variable or method item by a depth-first walk.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenbeFen.Frameworks.GenericUI.Core;
    using ZenbeFen.Frameworks.GenericUI.DtmBridge;
    using ZenbeFen.Frameworks.GenericUI.Logic;
    using ZenbeFen.Frameworks.Configuration;
    using ZenbeFen.Frameworks.GenericUI.Data;
    using ZenbeFen.Frameworks.GenericUI.Logic.Components;
    using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
    using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
    using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Components;
    using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
    using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
    using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
    using CoDIA.Infrastructure.DesignByContract;
    using CoDIA.Infrastructure.Logging;

    /// <summary>
    /// Represents the GUI data control responsible for displaying of <see cref="IEddManagedMenuItem"/>.
    /// </summary>
    public class DtmDisplayArea : GuiPanel, IDtmDisplayArea
    {
        #region Private Data Members

        /// <summary>
        /// Owns all non-visual state; its Initialized and LayoutChanged events are subscribed in
        /// the constructor and unsubscribed and disposed in Dispose.
        /// </summary>
        private readonly DtmDisplayAreaLogic _ControlLogic;
        /// <summary>
        /// Serves as the layout controller for this panel; GetLayoutController returns it and
        /// OnLayoutChanged hands it to the root menu control.
        /// </summary>
        private readonly LayoutController _LayoutController;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDisplayArea"/> class.
        /// </summary>
        public DtmDisplayArea()
        {
            this.Text = "DtmDisplayArea";

            // The logic gets a reference back to this control, so it must be created before any
            // interface member is used, because nearly all of them read ControlLogic.
            _ControlLogic = new DtmDisplayAreaLogic(this);
            _ControlLogic.Initialized += new EventHandler(OnControlLogicInitialized);
            _ControlLogic.LayoutChanged += new EventHandler(OnLayoutChanged);

            // Created after the event subscriptions, so a handler that ran during the logic's
            // construction would see a null _LayoutController.
            _LayoutController = new LayoutController(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="DtmDisplayArea"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>false</c> to release only unmanaged resources when called from the runtime finalizer;
        ///     otherwise, <c>true</c> to release both unmanaged and managed resources.</param>
        /// <review>
        /// This override is a must.
        /// </review>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on an explicit dispose; the logic component is detached
            // from this control's handlers before it is disposed.
            if (disposing)
            {
                // Unregister to .Net events.
                _ControlLogic.Initialized -= new EventHandler(OnControlLogicInitialized);
                // Removal works with a new delegate instance because delegates compare equal by
                // target and method.
                _ControlLogic.LayoutChanged -= new EventHandler(OnLayoutChanged);

                // Disposes the logic component.
                _ControlLogic.Dispose();
            }

            // Disposes standard resources.
            base.Dispose(disposing);
        }

        #region IGuiDataControl Support

        /// <inheritdoc/>
        public IDtmBridge DtmBridge
        {
            // Every member in this region forwards to the logic, so bridge state and
            // initialization live only there.
            get { return this.ControlLogic.DtmBridge; }
        }

        /// <inheritdoc/>
        public void Initialize(IDtmBridge dtmBridge)
        {
            this.ControlLogic.Initialize(dtmBridge);
        }

        /// <inheritdoc/>
        public bool IsInitialized
        {
            get { return this.ControlLogic.IsInitialized; }
        }

        /// <inheritdoc/>
        public event EventHandler Initialized
        {
            // Handlers are attached directly to the logic's event rather than to a field here, so
            // subscribers are notified when the logic raises it.
            add { this.ControlLogic.Initialized += value; }
            remove { this.ControlLogic.Initialized -= value; }
        }

        #endregion

        #region IGuiInteractionClient Support

        /// <inheritdoc/>
        public void SendMessage(IGuiMessage message)
        {
            this.ControlLogic.SendMessage(message);
        }

        /// <inheritdoc/>
        public void ReceiveMessage(IGuiMessage message)
        {
            // Only three message types are handled by the panel itself; everything else, including
            // the synchronize messages that SelectFirstParameter builds, falls through to the
            // logic.
            if (message is GuiDtmShowEmbeddedFormMessage)
            {
                OnGuiDtmShowEmbeddedFormMessage(message as GuiDtmShowEmbeddedFormMessage);
            }
            else if (message is EddColumnSizeChangedMessage)
            {
                OnEddColumnSizeChangedMessage(message as EddColumnSizeChangedMessage);
            }
            else if (message is GuiDtmDisplayAreaSelectFirstParameter)
            {
                // The message carries nothing that is used; selection always targets the display
                // only, not the navigation area.
                OnSelectFirstParameter();
            }
            else
            {
                this.ControlLogic.ReceiveMessage(message);
            }
        }

        /// <inheritdoc/>
        public void Initialize(IGuiInteractionManager manager)
        {
            this.ControlLogic.Initialize(manager);
        }

        #endregion

        #region IDtmDisplayArea Support

        /// <inheritdoc/>
        public IEddManagedMenuItem RootItem
        {
            // Setting the root item goes to the logic, which later raises LayoutChanged so that
            // OnLayoutChanged can place the new menu control.
            get { return this.ControlLogic.RootItem; }
            set { this.ControlLogic.RootItem = value; }
        }

        /// <inheritdoc/>
        public bool ImagesVisible
        {
            get { return this.ControlLogic.ImagesVisible; }
        }

        /// <inheritdoc/>
        public bool UseTabPagesNavigator
        {
            get { return this.ControlLogic.UseTabPagesNavigator; }
            set { this.ControlLogic.UseTabPagesNavigator = value; }
        }

        #endregion

        #region IGuiControl Support

        /// <inheritdoc/>
        string IGuiControl.Name
        {
            // These explicit interface members forward to the inherited Control members, so the
            // interface and the WinForms view of the control never differ.
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <inheritdoc/>
        bool IGuiControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <inheritdoc/>
        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        /// <inheritdoc/>
        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        /// <inheritdoc/>
        event EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        /// <inheritdoc/>
        event EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        /// <inheritdoc/>
        public IGuiLayoutController GetLayoutController()
        {
            // Always returns the same controller instance created in the constructor.
            return _LayoutController;
        }

        #endregion

        #region IDisposedProperty Support

        /// <inheritdoc/>
        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        #endregion

        #region Protected Properties and Methods

        /// <summary>
        /// Gets the logic control.
        /// </summary>
        protected DtmDisplayAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        /// <summary>
        /// Called when the GUI message of the <see cref="GuiDtmShowEmbeddedFormMessage"/> type is received..
        /// </summary>
        /// <param name="msg">The GUI message.</param>
        protected virtual void OnGuiDtmShowEmbeddedFormMessage(GuiDtmShowEmbeddedFormMessage msg)
        {
            // The contract check runs before any other work, so a null message or a form of
            // another type fails before anything is added to the panel.
            DbC.Require(
                this,
                msg != null && msg.EmbeddedForm is GuiEmbeddedForm,
                "The 'msg' is not initialised or the 'msg.EmbeddedForm' cannot be casted to the GuiEmbeddedForm type.");

            // The form is hosted by the display area by default; a nearer host is looked for only
            // for non-modal forms that give a location context.
            Control control = this;

            if (!msg.Modal && msg.LocationContext != null)
            {
                Control context = msg.LocationContext as Control;
                // Walks up the parents of the context control and stops at this display area, so
                // only a tab page between the context and this panel can become the host; if the
                // context lies outside this panel the walk stops at the first tab page above it,
                // or at the top of the chain.
                while (context != null && context != control)
                {
                    if (context is IGuiTabPage)
                    {
                        control = context;
                        break;
                    }
                    context = context.Parent;
                }
            }

            // DesiredLocation is taken as a screen point and converted into the host's client
            // coordinates; an empty point means no preference and gives a fixed 16,16 offset.
            Point locationInDisplayArea = msg.DesiredLocation == Point.Empty ? new Point(16, 16) : control.PointToClient(msg.DesiredLocation);

            int xposition = locationInDisplayArea.X;
            int yposition = locationInDisplayArea.Y;

            // Clamping uses this panel's size even when a tab page hosts the form. With Width 200,
            // x = 250 becomes 168; with Width 20 it becomes 0, since Max keeps it from going
            // negative.
            if (xposition >= this.Width)
            {
                xposition = Math.Max(0, this.Width - 32);
            }
            else if (xposition < 0)
            {
                // A negative x is moved to 16, or to Width - 8 if that is smaller: Width 200 gives
                // 16, Width 10 gives 2, and Width 5 gives 0.
                xposition = Math.Max(0, Math.Min(16, this.Width - 8));
            }

            // The vertical position uses the same rule as the horizontal one, with Height in place
            // of Width.
            if (yposition >= this.Height)
            {
                yposition = Math.Max(0, this.Height - 32);
            }
            else if (yposition < 0)
            {
                yposition = Math.Max(0, Math.Min(16, this.Height - 8));
            }

            GuiEmbeddedForm form = msg.EmbeddedForm as GuiEmbeddedForm;

            // The form must stop being a top-level window before it can be added to a control's
            // Controls collection as a child.
            form.TopLevel = false;

            form.Location = new Point(xposition, yposition);
            // The location is set before the form is added to its host, so it first appears at the
            // clamped point.
            control.Controls.Add(form);

            form.Show();
            // Brings the form above sibling controls such as the docked menu panel.
            form.BringToFront();
        }

        /// <summary>
        /// Method which reposition panel inside container with pages to align names and edit boxes.
        /// </summary>
        /// <param name="sender">The message sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            // The root menu control is fetched for both branches, but the cast to Control is
            // needed only for the reparenting branch.
            IEddMenuControl menuControl = this.ControlLogic.GetRootItemControl();
            Control visualMenuControl = menuControl as Control;
            // A layout-controller change only passes this panel's controller to the root menu
            // control; no control is moved.
            if (e is DtmDisplayAreaLogic.LayoutControllerChangedEventArgs)
            {
                menuControl.SetParentLayoutController(_LayoutController);
            }
            else
            {
                Control visualPagesNavigator = this.ControlLogic.GetRootItemPagesNavigator() as Control;
                // These flags mean the control exists and is not yet a child of this panel, so a
                // repeated LayoutChanged does not add or redock the same control again.
                bool isMenuControlExists = visualMenuControl != null && visualMenuControl.Parent != this;
                bool isPagesNavigatorExists = visualPagesNavigator != null && visualPagesNavigator.Parent != this;

                if (isMenuControlExists || isPagesNavigatorExists)
                {
                    // Layout is suspended while both controls are docked and added, and it is
                    // resumed in the finally block even if an add throws, so it is never left
                    // suspended.
                    this.ArrangedElementImpl.SuspendLayout();
                    try
                    {
                        if (isMenuControlExists)
                        {
                            // The dock style is set through the ArrangedElement wrapper of the
                            // control rather than on the control itself.
                            ArrangedElement.FromControl(visualMenuControl).Dock = DockStyle.Fill;
                            // EddMenuPanel gets its bounds through its own SetBounds method; other
                            // controls have Bounds assigned directly.
                            if (visualMenuControl is EddMenuPanel)
                            {
                                ((EddMenuPanel)visualMenuControl).SetBounds(this.ClientRectangle);
                            }
                            else
                            {
                                visualMenuControl.Bounds = this.ClientRectangle;
                            }
                            this.Controls.Add(visualMenuControl);
                            visualMenuControl.BringToFront();
                            // An auto-sizing display area makes the menu control auto-size as
                            // well; otherwise the menu control's AutoSize is left unchanged.
                            if (this.ArrangedElementImpl.AutoSize)
                            {
                                menuControl.AutoSize = true;
                            }
                        }

                        if (isPagesNavigatorExists)
                        {
                            // The navigator is docked to the bottom and placed at the back of the
                            // z-order, below the menu control that was brought to the front.
                            ArrangedElement.FromControl(visualPagesNavigator).Dock = DockStyle.Bottom;
                            this.Controls.Add(visualPagesNavigator);
                            visualPagesNavigator.SendToBack();

                            // Once a navigator is attached, the first parameter of the current
                            // menu is selected in the display only.
                            this.SelectFirstParameter (true, false);
                        }
                    }
                    finally
                    {
                        this.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Method called when the control logic is initialized.
        /// </summary>
        /// <param name="sender">The method sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        /// <remarks>Actions focused on the additional initialization of this class should be executed here.</remarks>
        private void OnControlLogicInitialized(object sender, EventArgs e)
        {
            // The synchronizing object is taken from the bridge's observer manager only while the
            // bridge exists and is not disposed; otherwise the layout controller is left
            // unchanged.
            if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
            {
                _LayoutController.SetConsumerSynchronizingObject(this.DtmBridge.ObserverManager.GetObserverUpdatesConsumerSynchronizingObject());
            }
        }

        /// <summary>
        /// Aligns columns across the selected tab page in two passes: first the widest label and
        /// editor of every nested single-column panel are found, then every panel is given both
        /// widths. With panels of labels 80 and 120 and editors 150 and 100, both panels receive
        /// 120 and 150.
        /// </summary>
        private void OnEddColumnSizeChangedMessage(EddColumnSizeChangedMessage msg)
        {
            DbC.RequireParameterNotNull (this, msg);
            DbC.RequireParameterNotNull (this, msg.SelectedTabPage);
            // The selected page is only required to be non-null; if it is not an EddMenuTabPage
            // the cast gives null.
            EddMenuTabPage selectedPage = msg.SelectedTabPage as EddMenuTabPage;
            int maxLabelsWidth;
            int maxEditorsWidth;
            RecursivelyFindMaxWidth (selectedPage.Controls, out maxLabelsWidth, out maxEditorsWidth);
            RecursivelyUpdatePanels (selectedPage.Controls, maxLabelsWidth, maxEditorsWidth);
        }

        private void OnSelectFirstParameter()
        {
            this.SelectFirstParameter (true, false);
        }

        /// <summary>
        /// Searches the whole subtree, including the children of panels, and returns zeros for an
        /// empty collection.
        /// </summary>
        private void RecursivelyFindMaxWidth (Control.ControlCollection controls, out int maxLabelWidth, out int maxEditorWidth)
        {
            maxLabelWidth = 0;
            maxEditorWidth = 0;
            foreach (Control control in controls)
            {
                EddSingleColumnLayoutPanel panel = control as EddSingleColumnLayoutPanel;
                if (panel != null)
                {
                    maxLabelWidth = Math.Max (maxLabelWidth, panel.MaxVariableLabelWidth);
                    maxEditorWidth = Math.Max (maxEditorWidth, panel.MaxVariableEditorWidth);
                }
                int groupLabelWidth, groupEditorWidth;
                // Each child's subtree is searched separately and merged with Max, so the outputs
                // are the maxima over every nested panel at any depth.
                RecursivelyFindMaxWidth (control.Controls, out groupLabelWidth, out groupEditorWidth);
                maxLabelWidth = Math.Max (maxLabelWidth, groupLabelWidth);
                maxEditorWidth = Math.Max (maxEditorWidth, groupEditorWidth);
            }
        }

        /// <summary>
        /// Applies the same widths to every single-column panel at any depth, including panels
        /// nested inside other panels.
        /// </summary>
        private void RecursivelyUpdatePanels (Control.ControlCollection controls, int labelWidth, int editorWidth)
        {
            foreach (Control control in controls)
            {
                EddSingleColumnLayoutPanel panel = control as EddSingleColumnLayoutPanel;
                if (panel != null)
                {
                    panel.IncreaseEddColumnsSize(labelWidth, editorWidth);
                }
                RecursivelyUpdatePanels (control.Controls, labelWidth, editorWidth);
            }
        }
        #region SelectFirstParameter

        /// <summary>
        /// Does nothing while the logic reports a navigation-area update. Otherwise it finds the
        /// first visible parameter of the current menu, keeps an already selected visible sibling
        /// in its place when there is one, and sends the resulting item to the display or the path
        /// to the navigation area.
        /// </summary>
        public void SelectFirstParameter(bool inDisplay, bool inNavigationArea)
        {
            if (!_ControlLogic.IsNavigationAreaUpdate)
            {
                IEddManagedMenuItem menu = this.GetCurrentMenu();

                // A menu with no child array has nothing to search; FindFirstParameter also
                // returns null when no visible variable or method item exists.
                if (menu != null && menu.ChildItems != null)
                {
                    int[] pathToItem = this.FindFirstParameter (menu);
                    if (pathToItem != null)
                    {
                        int itemToSelect = this.GetAlreadySelectedParameterInSameMenu (menu, pathToItem);
                        if (inDisplay)
                        {
                            // This message reaches the logic through the fall-through branch of
                            // ReceiveMessage.
                            this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, itemToSelect));
                        }
                        if (inNavigationArea)
                        {
                            // The navigation area receives the full path, running from the
                            // parameter's ID at index 0 up to the topmost ancestor.
                            this.SendMessage(new GuiDtmDisplayNavigationSynchronizeVariableMessage(null, pathToItem));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a query message and reads its SelectedTab and CurrentMenu from the same object
        /// afterwards, so the answer must be filled in during SendMessage.
        /// </summary>
        private IEddManagedMenuItem GetCurrentMenu()
        {
            GuiDtmDisplayAreaGetCurrentMenuMessage gdaMsg = new GuiDtmDisplayAreaGetCurrentMenuMessage();
            SendMessage(gdaMsg);

            IEddManagedMenuItem currentMenu = gdaMsg.SelectedTab;
            // The selected tab is preferred only when it has a child array; otherwise the current
            // menu is used, which may also be null.
            if (currentMenu == null || currentMenu.ChildItems == null)
            {
                currentMenu = gdaMsg.CurrentMenu;
            }
            return currentMenu;
        }

        /// <summary>
        /// Keeps the current parameter when it lies in the same enclosing menu as the first
        /// parameter, otherwise selects the first one; if only one of them exists, that one is
        /// selected, and if neither exists nothing is sent.
        /// </summary>
        public void SelectCurrentOrFirstParameter()
        {
            IEddManagedItem currentParameter = GetCurrentParameter();
            IEddManagedItem firstParameter = null;
            IEddManagedMenuItem currentMenu = GetCurrentMenu();
            if (currentMenu != null)
            {
                firstParameter = GetFirstParameter(currentMenu);
            }
            if (currentParameter != null)
            {
                if (firstParameter != null)
                {
                    IEddManagedMenuItem firstGroup = firstParameter.ParentItem as IEddManagedMenuItem;
                    // Climbs past group-styled and page-styled menus, so the comparison is made at
                    // the nearest ancestor that is an ordinary menu, or at null.
                    while ((firstGroup != null) && (firstGroup.StyleInfo.IsGroupStyle || firstGroup.StyleInfo.IsPageStyle))
                    {
                        firstGroup = firstGroup.ParentItem as IEddManagedMenuItem;
                    }
                    IEddManagedMenuItem parameterGroup = currentParameter.ParentItem as IEddManagedMenuItem;
                    while ((parameterGroup != null) && (parameterGroup.StyleInfo.IsGroupStyle || parameterGroup.StyleInfo.IsPageStyle))
                    {
                        parameterGroup = parameterGroup.ParentItem as IEddManagedMenuItem;
                    }
                    // Reference comparison: two parameters on different pages of the same menu
                    // count as the same group, so the current selection is kept.
                    if (firstGroup == parameterGroup)
                    {
                        this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, currentParameter.ItemID));
                    }
                    else
                    {
                        this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, firstParameter.ItemID));
                    }
                }
                else
                {
                    this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, currentParameter.ItemID));
                }
            }
            else if (firstParameter != null)
            {
                this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, firstParameter.ItemID));
            }
        }

        /// <summary>
        /// Returns the selected item of the current menu, or null when there is no menu or no
        /// selection.
        /// </summary>
        public IEddManagedItem GetCurrentParameter()
        {
            IEddManagedItem parameter = null;
            IEddManagedMenuItem menu = this.GetCurrentMenu();
            if (menu != null && menu.SelectedItem != null)
            {
                parameter = menu.SelectedItem;
            }
            return parameter;
        }

        /// <summary>
        /// Starts with path[0], the first visible parameter, and walks the path downwards from
        /// index Length - 2, matching each ID among the current menu's children; the foreach does
        /// not break, so the last matching child wins.
        /// </summary>
        private int GetAlreadySelectedParameterInSameMenu (IEddManagedMenuItem menu, int[] path)
        {
            int result = path[0];
            IEddManagedItem controlItem = menu;
            for (int index = path.Length - 2; index >=0; index--)
            {
                int itemId = path[index];
                // Once a matched child is not a menu item, menu becomes null and the remaining
                // indexes match nothing, leaving controlItem at the last match.
                if (menu != null)
                {
                    foreach (IEddManagedItem item in menu.ChildItems)
                    {
                        if (item.ItemID == itemId)
                        {
                            controlItem = item;
                            menu = item as IEddManagedMenuItem;
                        }
                    }
                }
            }
            // The first parameter is replaced only by a visible selected item that has the same
            // parent as controlItem.
            if ((controlItem != null) && (controlItem.SelectedItem != null) && controlItem.SelectedItem.IsVisible)
            {
                int itemId = controlItem.SelectedItem.ItemID;
                if (this.AreInSameDisplay(controlItem, controlItem.SelectedItem))
                {
                    result = itemId;
                }
            }
            return result;
        }

        private bool AreInSameDisplay(IEddManagedItem param1, IEddManagedItem param2)
        {
            bool result = false;
            // A null parent never counts as shared, so two root-level items are never treated as
            // being in the same display.
            if ((param1 != null) && (param2 != null) && (param1.ParentItem != null) && (param1.ParentItem == param2.ParentItem))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Here page is a zero-based index that counts only the menu-item children of the current
        /// menu. With children [variable, menuA, variable, menuB], page 1 chooses menuB; if the
        /// index is out of range, nothing is selected.
        /// </summary>
        public void SelectFirstParameter(int page, bool inDisplay, bool inNavigationArea)
        {
            if (!_ControlLogic.IsNavigationAreaUpdate)
            {
                // Unlike the other overload, this one uses CurrentMenu directly and ignores
                // SelectedTab.
                GuiDtmDisplayAreaGetCurrentMenuMessage gdaMsg = new GuiDtmDisplayAreaGetCurrentMenuMessage();
                SendMessage(gdaMsg);
                if (gdaMsg.CurrentMenu != null && gdaMsg.CurrentMenu.ChildItems != null)
                {
                    int[] pathToItem = null;
                    int pageCount = 0;
                    for (int i = 0; i < gdaMsg.CurrentMenu.ChildItems.Length; i++)
                    {
                        IEddManagedMenuItem em = gdaMsg.CurrentMenu.ChildItems[i] as IEddManagedMenuItem;
                        if (em != null)
                        {
                            if (pageCount == page)
                            {
                                pathToItem = this.FindFirstParameter(em);
                                break;
                            }
                            pageCount++;
                        }
                    }
                    if (pathToItem != null)
                    {
                        if (inDisplay)
                        {
                            // Only the leaf ID is sent to the display, and no previously selected
                            // sibling is kept.
                            this.ReceiveMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, pathToItem[0]));
                        }
                        if (inNavigationArea)
                        {
                            this.SendMessage(new GuiDtmDisplayNavigationSynchronizeVariableMessage(null, pathToItem));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first and in child order: a submenu is searched fully before later siblings, and
        /// the loop stops at the first path found. Submenus are entered without checking their
        /// visibility; only leaf items are checked.
        /// </summary>
        private int[] FindFirstParameter(IEddManagedMenuItem menu)
        {
            int[] pathToItem = null;
            if (menu.ChildItems != null)
            {
                for (int i = 0; i < menu.ChildItems.Length; i++)
                {
                    IEddManagedItem iem = menu.ChildItems[i];

                    if (iem is IEddManagedMenuItem)
                    {
                        pathToItem = this.FindFirstParameter(iem as IEddManagedMenuItem);
                    }
                    else if (iem is IEddManagedVariableItem || iem is IEddManagedMethodItem)
                    {
                        if (iem.IsVisible)
                        {
                            ArrayList temp = new ArrayList();
                            if (Log.IsEnabledFor.Debug(this))
                            {
                                Log.Debug(this, "FindFirstParameter: " + iem);
                            }
                            // The path is built from the leaf upwards through ParentItem until it
                            // reaches null, so for item 7 under menu 3 under root 1 it is [7, 3,
                            // 1].
                            while (iem != null)
                            {
                                temp.Add(iem.ItemID);
                                iem = iem.ParentItem;
                            }
                            pathToItem = (int[])temp.ToArray(typeof(int));
                        }
                    }
                    if (pathToItem != null)
                    {
                        break;
                    }
                }
            }
            return pathToItem;
        }

        /// <summary>
        /// Uses the same traversal order as FindFirstParameter but returns the item itself instead
        /// of its ID path.
        /// </summary>
        private IEddManagedItem GetFirstParameter(IEddManagedMenuItem menu)
        {
            IEddManagedItem parameter = null;
            if (menu.ChildItems != null)
            {
                for (int i = 0; i < menu.ChildItems.Length; i++)
                {
                    IEddManagedItem iem = menu.ChildItems[i];

                    if (iem is IEddManagedMenuItem)
                    {
                        parameter = this.GetFirstParameter(iem as IEddManagedMenuItem);
                    }
                    else if (iem is IEddManagedVariableItem || iem is IEddManagedMethodItem)
                    {
                        if (iem.IsVisible)
                        {
                            parameter = iem;
                        }
                    }
                    if (parameter != null)
                    {
                        break;
                    }
                }
            }
            return parameter;
        }

        #endregion SelectFirstParameter

        #endregion
    }
}

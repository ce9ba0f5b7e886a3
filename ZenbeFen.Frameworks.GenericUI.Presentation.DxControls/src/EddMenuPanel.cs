/*
 * Lays out a menu's presentation elements in a grid, or replaces that grid with a plugin control.
 * Elements arrive through the PresentationComponent setter, UpdatePresentation or
 * UpdatePresentationEmbedded. A LayoutChanged event from the component, or the layout controller's
 * PerformLayout event when the panel is embedded, runs PerformPresentationUpdate. That pass first
 * assigns the elements to reusable LayoutCells with grid positions, then clears the table and
 * renders them: inline cells go into SpanLayoutPanels, full-width cells go straight into the
 * table, and any mixed content goes into the rows reserved at the bottom. When the computed column
 * count changes, the parent layout container is asked to update, so the change reaches enclosing
 * panels.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Resources;
using DxControlsLayout = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using RowStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.RowStyle;
using ColumnStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.ColumnStyle;
using SizeType = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.SizeType;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls.Plugins;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {
    /// <summary>
    /// Generic implementation of EddMenuPanel
    /// </summary>
    public class EddMenuPanel : GuiPanel, IEddMenuPanel {
        #region Members
        /// <summary>
        /// Owning menu component; while assigned, its LayoutChanged event drives every relayout. It
        /// stays null in embedded or mixed-content use, where the layout controller drives relayout
        /// instead.
        /// </summary>
        IEddMenuPresentationComponent _PresentationComponent;

        /// <summary>
        /// Fills the panel and hosts the table. It is disposed and set to null when a plugin
        /// replaces the grid, and AutoScroll and AutoSize then fall back to the base panel.
        /// </summary>
        GuiScrollableControl _ScrollContainer;
        /// <summary>
        /// Root grid. Even columns hold content and odd columns are spacers, and the last rows are
        /// reserved for mixed content. It is null after a plugin takes over, which makes
        /// PerformPresentationUpdate skip all layout work.
        /// </summary>
        TableLayoutPanel _ZeroLayoutContainer;
        /// <summary>
        /// Cells are reused between passes by index through GetOrCreateCell and trimmed to the
        /// number used, so the list only grows when a pass needs more cells than any earlier one.
        /// </summary>
        ArrayList _LayoutCells;
        /// <summary>
        /// Every SpanLayoutPanel created in the current pass; all of them are disposed at the start
        /// of the next render and on Dispose.
        /// </summary>
        ArrayList _SpanLayoutPanels;
        /// <summary>
        /// The span panel still collecting inline cells, or null when none is open;
        /// RenderSpanLayoutPanel places it into the table and resets this.
        /// </summary>
        SpanLayoutPanel _CurrentSpanLayoutPanel;
        Control _MixedContent;
        /// <summary>
        /// Table row that receives the mixed content, computed by each layout pass as two rows
        /// below the last element row.
        /// </summary>
        int _MixedContentRow;

        string _ToolTip;
        /// <summary>
        /// Used only while no presentation component is assigned; otherwise the component's own
        /// setting wins.
        /// </summary>
        bool _UseLabelOverEditorLayout;

        /// <summary>
        /// Logical column count from the last layout pass; it stays 0 until a pass has run with
        /// elements.
        /// </summary>
        int _ColumnCount;
        IEddMenuLayout _ParentLayoutContainer;
        /// <summary>
        /// Holds the caller's array; PerformPresentationUpdate iterates over a copy so that a
        /// replacement during the pass does not disturb the loop.
        /// </summary>
        IEddPresentationComponent[] _PresentationElements;
        /// <summary>
        /// Set first in Dispose so that a layout pass still in progress stops adding cells and
        /// controls.
        /// </summary>
        bool _Disposing = false;

        /// <summary>
        /// Coordinates layout requests with parent and child controllers. It may be replaced by a
        /// clone when a plugin style is found, so do not cache it elsewhere.
        /// </summary>
        LayoutController _LayoutController;
        #endregion

        #region Constructors
        public EddMenuPanel() : base() {
            this.Text = "EddMenuPanel";
            _PresentationComponent = null;
            _UseLabelOverEditorLayout = false;
            _ToolTip = string.Empty;
            _Disposing = false;
            _ScrollContainer = null;
            _ZeroLayoutContainer = null;
            _MixedContent = null;
            _MixedContentRow = 0;
            
            _ColumnCount = 0;
            _ParentLayoutContainer = null;
            _PresentationElements = null;
            _LayoutCells = new ArrayList();
            _SpanLayoutPanels = new ArrayList();
            _CurrentSpanLayoutPanel = null;

            // This must run before the LayoutController is created, because the controller
            // receives the table and scroll container that it creates; in the other order both
            // would be null.
            InitializeComponentLayout();
            _LayoutController = new LayoutController(_ZeroLayoutContainer, _ScrollContainer, this);
        } // EddMenuPanel

        /// <summary>
        /// Releases the unmanaged resources used by the GuiPanel and optionally 
        /// releases the managed resources
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The flag makes any PerformPresentationUpdate that is still running stop early
                // while the parts below are torn down.
                _Disposing = true;
                this.UnsubscribePresentationComponentEvents();

                _LayoutController.PerformLayout -= this.OnLayoutControllerPerformLayout;
                // Child menu controls were linked to this panel's controller; unlinking stops them
                // from sending layout requests to a controller that is going away.
                if (this._MixedContent is IEddMenuControl) {
                    ((IEddMenuControl) this._MixedContent).SetParentLayoutController(null);
                }
                // Passing null unhooks SizeChanged from every current element, so the elements no
                // longer call back into this panel.
                this.SetPresentationElements(null);
                this._ParentLayoutContainer = null;

                // Layout stays suspended while children are removed, so no intermediate relayout
                // runs.
                this.ArrangedElementImpl.SuspendLayout();
                if (this._ScrollContainer != null) {
                    this._ScrollContainer.ArrangedElementImpl.SuspendLayout();
                }
                if (this._ZeroLayoutContainer != null) {
                    this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
                    // Removes the cells' controls from the table before the cell presentations are
                    // disposed below.
                    this._ZeroLayoutContainer.ArrangedElementImpl.ClearChildren();
                }
                this._MixedContent = null;

                this.ClearSpanLayoutPanels();

                // Only EddSingleColumnLayoutPanel presentations are disposed by
                // DisposePresentation; element controls such as grids or charts are only dropped
                // from the cell.
                if (this._LayoutCells != null) {
                    foreach (LayoutCell lcell in this._LayoutCells) {
                        lcell.DisposePresentation();
                    }
                    this._LayoutCells = null;
                }

                // shutdown plugin host
                if (this._ZeroLayoutContainer == null) {
                    // A null table means UpdatePresentationPlugin replaced the grid, so any plugin
                    // host among the direct children has its connector released.
                    foreach (Control control in base.Controls) {
                        IGuiPluginHost pluginHost = control as IGuiPluginHost;
                        if (pluginHost != null && pluginHost.PluginConnector != null) {
                            pluginHost.PluginConnector.Release();
                        }
                    }
                }
            }
            base.Dispose(disposing);
        } // Dispose
        #endregion

        #region Properties
        #region public:

        [DefaultValue(true)]
        public override bool AutoScroll {
            get {
                // With no scroll container, as in plugin mode, the base panel's scrolling is used.
                return (_ScrollContainer != null) ? _ScrollContainer.AutoScroll : base.AutoScroll;
            }
            set {
                this.ArrangedElementImpl.SuspendLayout();
                if (this._ScrollContainer != null) {
                    this._ScrollContainer.ArrangedElementImpl.SuspendLayout();
                    this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
                }
                // Scrolling and auto-sizing exclude each other: turning scrolling on switches
                // AutoSize off. The AutoSize setter does the reverse only for true, so the two
                // setters never call each other in a loop.
                if (value) {
                    this.AutoSize = false;
                }

                if (this._ScrollContainer != null) {
                    this._ScrollContainer.AutoScroll = value;
                } else {
                    base.AutoScroll = value;
                }

                if (this._ScrollContainer != null) {
                    this._ZeroLayoutContainer.ArrangedElementImpl.ResumeLayout();
                    this._ScrollContainer.ArrangedElementImpl.ResumeLayout();
                }
                this.ArrangedElementImpl.ResumeLayout();
            }
        } // AutoScroll

        public string ToolTip {
            get { return _ToolTip; }
            set {
                // The event is raised only on a real change, so assigning the same text twice
                // raises it once.
                if (_ToolTip != value) {
                    _ToolTip = value;
                    OnToolTipChanged();
                }
            }
        } // ToolTip
        public event EventHandler ToolTipChanged;

        public bool AutoSize {
            get {
                return this.ArrangedElementImpl.AutoSize;
            }
            set {
                this.ArrangedElementImpl.SuspendLayout();
                if (this._ScrollContainer != null) {
                    this._ScrollContainer.ArrangedElementImpl.SuspendLayout();
                    this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
                }

                // Turning auto-size on switches scrolling off; setting AutoScroll to false does
                // not call back here.
                if (value) {
                    this.AutoScroll = false;
                }
                this.ArrangedElementImpl.AutoSize = value;
                
                if (this._ScrollContainer != null) {
                    this._ScrollContainer.ArrangedElementImpl.AutoSize = value;
                    // When auto-sizing, the table fills the scroll container; otherwise it keeps
                    // its own top-left anchored size, which scrolling can expose.
                    this._ZeroLayoutContainer.ArrangedElementImpl.Dock = (value ? DockStyle.Fill : DockStyle.None);
                    this._ZeroLayoutContainer.ArrangedElementImpl.ResumeLayout();
                    this._ScrollContainer.ArrangedElementImpl.ResumeLayout();
                }
                this.ArrangedElementImpl.ResumeLayout();
            }
        } // AutoSize
        
        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent) {
            // The component must belong to this control. The refresh afterwards goes through the
            // assigned _PresentationComponent field, so the PresentationComponent setter must have
            // run first or the call fails on a null reference.
            DbC.RequireParameterNotNull(this, presentationComponent);
            DbC.Require(this, presentationComponent.MenuControl == this, "The 'presentationComponent' doesn't relates to this control.");

            SetPresentationElements(presentationComponent.PresentationElements);
            // Raising LayoutChanged reaches OnPresentationComponentLayoutChanged through the
            // subscription, which runs the actual layout pass.
            _PresentationComponent.RequestLayoutChangedEvent();
        } // UpdatePresentation

        public void SetParentLayoutController(IGuiLayoutController layoutController) {
            // Passing null detaches this panel's controller from its parent; any other controller
            // type is rejected by the contract check.
            DbC.Require(this, (layoutController == null || layoutController is LayoutController), "Cannot cast 'layoutController' argument to LayoutController type.");
            this._LayoutController.SetParent(layoutController as LayoutController);

        } // SetParentLayoutController

        public IEddPresentationComponent PresentationComponent {
            get {
                return _PresentationComponent;
            }
            set {
                // The value must be a menu presentation component whose MenuControl is this panel.
                DbC.Require(
                    this, 
                    (value is IEddMenuPresentationComponent) &&
                        ((value as IEddMenuPresentationComponent).MenuControl == this), 
                    "The 'value' doesn't owns this control.");

                // The old component is unsubscribed before replacing it, so a stale component can
                // no longer trigger layout passes here.
                this.UnsubscribePresentationComponentEvents();
                _PresentationComponent = (IEddMenuPresentationComponent) value;

                _PresentationComponent.AssignLayoutController(_LayoutController);

                this.SubscribePresentationComponentEvents();

                // GetPluginStyle returns an empty style when the item has no menu style helper, so
                // the plugin branch runs only for items whose style defines a plugin.
                TopLevelObjectStyle style = this.GetPluginStyle(value);
                if (style.IsPluginDefined) {
                    // In plugin mode the panel gets its own cloned controller that is embedded and
                    // not a container. The component is re-pointed at it before the plugin control
                    // replaces the grid.
                    _LayoutController = _LayoutController.Clone(this);
                    _LayoutController.IsContainer = false;
                    _LayoutController.IsEmbedded = true;

                    _PresentationComponent.AssignLayoutController(_LayoutController);
                    UpdatePresentationPlugin(value.DtmBridge, style, ((IEddManagedEntityItem) _PresentationComponent.ManagedItem).Entity.EntityName);
                }
                
                // Rendering is enabled only after events, controller and plugin are all in place.
                _PresentationComponent.CanRenredPresentationElements = true;
            }
        } // PresentationComponent

        public int ColumnCount {
            get { return _ColumnCount; }
        } // ColumnCount

        public IEddMenuLayout ParentLayoutContainer {
            get { return _ParentLayoutContainer; }
            set { _ParentLayoutContainer = value; }
        } // ParentLayoutContainer

        public void UpdateLayout() {
            // Without elements there is nothing to lay out, so nothing is requested. Embedded
            // panels ask their controller; otherwise the component raises LayoutChanged, and
            // either path ends in PerformPresentationUpdate.
            if ((_PresentationElements != null) && (_PresentationElements.Length > 0)) {
                if (this.IsEmbedded) {
                    _LayoutController.RequestLayoutUpdate();
                } else if (this._PresentationComponent != null) {
                    this._PresentationComponent.RequestLayoutChangedEvent();
                }
            }
        } // UpdateLayout

        public bool IsEmbedded {
            get {
                return _LayoutController.IsEmbedded;
            }
            set {
                // The PerformLayout handler is attached only while embedded, which is how embedded
                // panels receive their layout passes.
                if (value) {
                    _LayoutController.PerformLayout += this.OnLayoutControllerPerformLayout;
                } else {
                    _LayoutController.PerformLayout -= this.OnLayoutControllerPerformLayout;
                }
                _LayoutController.IsEmbedded = value;
            }
        } // IsEmbedded
        public void UpdatePresentationEmbedded(IEddPresentationComponent[] presentationElements) {
            // Embedded use is the alternative to a presentation component: elements are pushed in
            // directly and the controller, not a component event, triggers the layout pass.
            DbC.Require(this, IsEmbedded, "The UpdatePresentationEmbedded call is only " +
                "allowed when IsEmbedded property is set to true.");
            DbC.Require(this, (_PresentationComponent == null), "The UpdatePresentationEmbedded call is only " +
                "allowed when PresentationComponent isn't assigned.");

            this.SetPresentationElements(presentationElements);
            _LayoutController.RequestLayoutUpdate();
        } // UpdatePresentationEmbedded

        public void UpdatePresentationPlugin(IDtmBridge dtmBridge, TopLevelObjectStyle pluginStyle, string pluginName) {
            DbC.RequireParameterNotNull(this, dtmBridge);
            DbC.RequireNotDisposed(this, dtmBridge.IsDisposed);
            DbC.Require(this, pluginStyle.IsPluginDefined, "The 'pluginStyle' doesn't contains plugin definition.");
            DbC.Require(this, !GuiHelper.IsNullOrEmptyString(pluginName), "The 'pluginName' is an empty string.");

            Control pluginControl = null;

            // The host comes from the bridge's control factory; if it is not a Control it cannot
            // be shown and the panel is left unchanged.
            IGuiPluginHost pluginHost = dtmBridge.GuiControlFactory.CreatePluginHost();
            pluginControl = pluginHost as Control;
            if (pluginControl != null) {
                try {
                    pluginControl.Font = this.Font;
                    pluginControl.ForeColor = this.ForeColor;
                    pluginControl.BackColor = this.BackColor;
                    pluginHost.Initialize(dtmBridge, pluginStyle, pluginName);
                } catch (Exception ex) {
                    // An initialization failure is logged and the plugin discarded, so the
                    // existing grid stays in place instead of an empty panel.
                    Log.Error(this, "Failed to initialize PluginControl.", ex);
                    pluginControl = null;
                }
            }

            if (pluginControl != null) {
                // From here on the grid is torn down for good; elements are unhooked first so
                // their size changes no longer request layouts.
                this.SetPresentationElements(null);

                this.ArrangedElementImpl.SuspendLayout();
                try {
                    if (this._MixedContent != null) {
                        if (this._MixedContent is IEddMenuControl) {
                            ((IEddMenuControl) this._MixedContent).SetParentLayoutController(null);
                        }

                        // Mixed content is only removed from the table if it is still parented
                        // there; a control already moved elsewhere keeps its parent.
                        if (this._MixedContent.Parent == this._ZeroLayoutContainer) {
                            this._MixedContent.Parent = null;
                        }
                        this._MixedContent = null;
                    }

                    // Disposing the scroll container also removes the table inside it; both fields
                    // become null, which switches the panel into plugin mode.
                    if (this._ScrollContainer != null) {
                        this._ScrollContainer.Dispose();
                    }
                    this._ScrollContainer = null;
                    this._ZeroLayoutContainer = null;
                    this.ArrangedElementImpl.ClearChildren();

                    // A base-style plugin keeps its own size and the panel auto-sizes around it.
                    // Any other plugin is docked to fill the panel.
                    if (pluginStyle.IsBaseStylePlugin) {
                        this.ArrangedElementImpl.AutoSize = true;
                    }
                    var layoutPluginControl = DxControlsLayout.ArrangedElement.FromControlForceCreate(pluginControl);
                    layoutPluginControl.SuspendLayout();
                    layoutPluginControl.Dock = pluginStyle.IsBaseStylePlugin ? DockStyle.None : DockStyle.Fill;
                    layoutPluginControl.Margin = GuiPadding.Empty;
                    pluginControl.Location = Point.Empty;

                    base.Controls.Add(pluginControl);
                    layoutPluginControl.ResumeLayout();
                } finally {
                    // Layout is resumed without an immediate pass and then performed once
                    // explicitly, so the plugin is arranged a single time with its final settings.
                    this.ArrangedElementImpl.ResumeLayout(false);
                    this.ArrangedElementImpl.PerformLayout();
                }
            }
        } // UpdatePresentationPlugin
        #endregion

        #region protected/internal:
        protected internal bool UseLabelOverEditorLayout {
            get {
                // An assigned component overrides the locally stored value, so setting this
                // property while a component is assigned has no visible effect.
                return (this._PresentationComponent != null) ? 
                    this._PresentationComponent.UseLabelOverEditorLayout : 
                    this._UseLabelOverEditorLayout;
            }
            set {
                this._UseLabelOverEditorLayout = value;
            }
        } // UseLabelOverEditorLayout

        /// <summary>
        /// Follows the chain item to menu item to style helper; if any step is missing or of
        /// another type, a default style without a plugin is returned.
        /// </summary>
        protected internal TopLevelObjectStyle GetPluginStyle(IEddPresentationComponent presentationComponent) {
            if (presentationComponent != null) {
                EddManagedMenuItem menuItem = presentationComponent.ManagedItem as EddManagedMenuItem;
                if (menuItem != null) {
                    EddManagedMenuItemStyleHelper styleHelper = menuItem.StyleInfo as EddManagedMenuItemStyleHelper;
                    if (styleHelper != null) {
                        return styleHelper.GetPluginStyle();
                    }
                }
            }
            return new TopLevelObjectStyle();
        } // GetPluginStyle

        protected internal Control MixedContent {
            get {
                return this._MixedContent;
            }
            set {
                // Mixed content is only allowed without a presentation component, which means in
                // embedded or standalone use.
                DbC.Require(this, (this._PresentationComponent == null), "The MixedContent assignment is only " + 
                    "allowed when PresentationComponent isn't assigned.");
                if (this._MixedContent != value) {
                    // The new control is unlinked from any controller here; AddMixedContent
                    // re-links it with this panel's controller once it is placed in the table.
                    if (value is IEddMenuControl) {
                        ((IEddMenuControl) value).SetParentLayoutController(null);
                    }
                    this._MixedContent = value;
                    // The new control is not added immediately; it enters the table at the end of
                    // the next layout pass.
                    this._LayoutController.RequestLayoutUpdate();
                }
            }
        } // MixedContent
        #endregion

        protected virtual void OnToolTipChanged() {
            // Copying the handler to a local would be needed for thread safety; here the null
            // check and invocation happen on the UI thread.
            if (ToolTipChanged != null) {
                ToolTipChanged(this, EventArgs.Empty);
            }
        } // OnToolTipChanged

        /// <summary>
        /// Moves the SizeChanged subscription from the old element set to the new one, so only
        /// current elements trigger relayouts. A null argument just unhooks the old set.
        /// </summary>
        void SetPresentationElements(IEddPresentationComponent[] presentationElements) {
            if (this._PresentationElements != null) {
                foreach (IEddPresentationComponent presentationComponent in this._PresentationElements) {
                    if (presentationComponent is IEddSizablePresentationComponent) {
                        ((IEddSizablePresentationComponent)presentationComponent).SizeChanged -= this.OnPresentationElementSizeChanged;
                    }
                }
            }
            // The array reference is stored as is; PerformPresentationUpdate works on a copy.
            this._PresentationElements = presentationElements;
            if (presentationElements != null) {
                foreach (IEddPresentationComponent presentationComponent in presentationElements) {
                    if (presentationComponent is IEddSizablePresentationComponent) {
                        ((IEddSizablePresentationComponent)presentationComponent).SizeChanged += this.OnPresentationElementSizeChanged;
                    }
                }
            }
        } // SetPresentationElements
        #endregion

        /// <summary>
        /// Mirrors UpdateLayout, minus the check for existing elements, because a resizing element
        /// implies there are some.
        /// </summary>
        void OnPresentationElementSizeChanged(object sender, EventArgs e) {
            if (this.IsEmbedded) {
                _LayoutController.RequestLayoutUpdate();
            } else if (this._PresentationComponent != null) {
                this._PresentationComponent.RequestLayoutChangedEvent();
            }
        }

        #region Method -> PerformPresentationUpdate
        /// <summary>
        /// Two-phase layout pass. Phase one walks the elements and assigns them to LayoutCells with
        /// a grid Row, Column and LogicalRow. Phase two clears the table, builds each cell's
        /// control and places it. Each logical column takes two grid columns, content plus spacer,
        /// and groups, which are menus with more than one column, take a full cell of their own.
        /// </summary>
        void PerformPresentationUpdate() {
            IEddPresentationComponent[] presentationComponents = null;
            if (this._PresentationElements != null) {
                // A shallow copy of the array, so replacing the elements during the pass does not
                // change what this loop iterates.
                presentationComponents = (IEddPresentationComponent[]) this._PresentationElements.Clone();
            }

            int columnCount = 0;
            int rowCount = 0;
            int currentColumn = 0;
            int currentLogicalRow = 0;

            // Nothing is laid out while disposing, in plugin mode (table is null) or without
            // elements; columnCount then stays 0, which is still published below.
            if (!_Disposing && 
                this._ZeroLayoutContainer != null && presentationComponents != null) {
                #region Goto presentationComponents analyses
                int maxColumn = 0;
                int maxRow = 0;
                int currentCellIndex = 0;
                int currentRealRowMaxColumnCount = 0;

                bool rowHasGroup = false;
                int currentRealRowGroupsColumnCount = 0;
                int currentRenderedRowMaxColumnCount = 0;

                // Cell 0 always exists; it collects leading elements until a separator, group or
                // full-width element starts a new cell.
                LayoutCell lcell = GetOrCreateCell(currentCellIndex);

                for (int i = 0; i < presentationComponents.Length; i++) {
                    IEddPresentationComponent component = presentationComponents[i];

                    // Null or disposed components are skipped and take no cell or row.
                    if (_Disposing == true || component == null || component.IsDisposed) continue;
                    #region Layouting (cell + scrollContainerLayout)
                    if (component is IEddSeparatorPresentationComponent) {
                        // separator always start a new layout cell because of potential following separators
                        int thefinalSeparatorRowsCount = 0;
                        if (lcell.Elements.Count > 0) {
                            currentCellIndex++;
                            lcell = GetOrCreateCell(currentCellIndex);
                        }

                        IEddSeparatorPresentationComponent separator = (IEddSeparatorPresentationComponent) component;
                        // A row break closes the current row. The widest extent so far goes into
                        // maxColumn, the column resets, and rowCount moves below the tallest
                        // column of the row.
                        if (separator.IsRowBreak) {
                            maxColumn = Math.Max(maxColumn, (currentColumn + currentRealRowMaxColumnCount));
                            currentColumn = 0;

                            currentRealRowGroupsColumnCount = Math.Max(currentRealRowGroupsColumnCount, currentRenderedRowMaxColumnCount);
                            // Worked example: column A added one group (groups count 1) and column
                            // B none (rendered 0), so 1 - 0 + 1 = 2, and the next row starts two
                            // rows down, below column A.
                            thefinalSeparatorRowsCount = currentRealRowGroupsColumnCount - currentRenderedRowMaxColumnCount + 1;
                            currentRealRowGroupsColumnCount = 0;

                            currentLogicalRow += 1;
                        } else {
                            // A column break with groups in the current column undoes that
                            // column's rows (negative count) so the next column starts at the same
                            // row, while remembering the tallest column for the next row break.
                            if (rowHasGroup) {
                                currentRealRowGroupsColumnCount = Math.Max(currentRealRowGroupsColumnCount, currentRenderedRowMaxColumnCount);
                                thefinalSeparatorRowsCount = -currentRenderedRowMaxColumnCount;
                            }
                            // The next logical column starts after the widest group of this column
                            // plus one content and one spacer column. Without groups this is +2,
                            // for example 0 to 2.
                            currentColumn += currentRealRowMaxColumnCount + 2;
                        }
                        // Without groups in a column break the count is 0, so the row stays the
                        // same.
                        rowCount += thefinalSeparatorRowsCount;

                        currentRealRowMaxColumnCount = 0;
                        rowHasGroup = false;
                        currentRenderedRowMaxColumnCount = 0;

                        // Every separator cell gets the position reached after the break, which is
                        // where its following elements go.
                        lcell.LogicalRow = currentLogicalRow;
                        lcell.Row = rowCount;
                        lcell.Column = currentColumn;

                        maxRow = Math.Max(maxRow, rowCount);
                    } else if (component is IEddMenuPresentationComponent) {
                        IEddMenuPresentationComponent presentationComponent = (IEddMenuPresentationComponent)component;
                        // Child menus report back to this panel when their column count changes.
                        presentationComponent.ParentLayoutContainer = this;
                        // Only groups get their own cell; single-column menus fall through and
                        // stay in the current cell with their neighbours.
                        if (presentationComponent.ColumnCount > 1) {
                            // A group after other elements closes the current cell and takes a
                            // fresh one a row further down.
                            if (lcell.Elements.Count > 0) {
                                currentCellIndex++;
                                lcell = GetOrCreateCell(currentCellIndex);

                                rowCount += 1;
                                currentRenderedRowMaxColumnCount += 1;

                                lcell.LogicalRow = currentLogicalRow;
                                lcell.Row = rowCount;
                                lcell.Column = currentColumn;

                                maxRow = Math.Max(maxRow, rowCount);
                            }
                            
                            lcell.Elements.Add(component);
                            if (presentationComponent.ColumnCount > 1) {
                                // The widest group of the current column decides how far the next
                                // column break moves right.
                                currentRealRowMaxColumnCount = Math.Max(currentRealRowMaxColumnCount, lcell.GetColumnSpan());
                            }
                            rowHasGroup = true;

                            // Elements after the group go into a new cell one row below it, in the
                            // same column and logical row.
                            currentCellIndex++;
                            lcell = GetOrCreateCell(currentCellIndex);

                            rowCount += 1;
                            currentRenderedRowMaxColumnCount += 1;

                            lcell.LogicalRow = currentLogicalRow;
                            lcell.Row = rowCount;
                            lcell.Column = currentColumn;

                            maxRow = Math.Max(maxRow, rowCount);
                        } else {
                            lcell.Elements.Add(component);
                        }
                    } else if (component is IEddImagePresentationComponent || 
                               component is IEddSizablePresentationComponent) {
                        // Inline images and sizable elements stay with their neighbours;
                        // non-inline ones get a full-width row of their own.
                        if (IsInline(component)) {
                            lcell.Elements.Add(component);
                        } else {
                            // The block below closes the current row just as a row break does, in
                            // the same order.
                            int thefinalSeparatorRowsCount = 1;
                            if (lcell.Elements.Count > 0) {
                                currentCellIndex++;
                                lcell = GetOrCreateCell(currentCellIndex);
                            }

                            maxColumn = Math.Max(maxColumn, (currentColumn + currentRealRowMaxColumnCount));
                            currentColumn = 0;

                            currentRealRowGroupsColumnCount = Math.Max(currentRealRowGroupsColumnCount, currentRenderedRowMaxColumnCount);
                            thefinalSeparatorRowsCount = currentRealRowGroupsColumnCount - currentRenderedRowMaxColumnCount + 1;
                            currentRealRowGroupsColumnCount = 0;
                            rowCount += thefinalSeparatorRowsCount;

                            currentRealRowMaxColumnCount = 0;
                            rowHasGroup = false;
                            currentRenderedRowMaxColumnCount = 0;

                            currentLogicalRow += 1;

                            lcell.LogicalRow = currentLogicalRow;
                            lcell.Row = rowCount;
                            lcell.Column = currentColumn;
                            maxRow = Math.Max(maxRow, rowCount);

                            // This cell holds exactly one element and is marked not inline, so the
                            // render phase places it across every table column.
                            lcell.Elements.Add(component);
                            lcell.Inline = false;

                            // A new cell starts in a new logical row one row below, so following
                            // elements never share the full-width row.
                            currentCellIndex++;
                            lcell = GetOrCreateCell(currentCellIndex);

                            rowCount += 1;

                            currentLogicalRow += 1;

                            lcell.LogicalRow = currentLogicalRow;
                            lcell.Row = rowCount;
                            lcell.Column = currentColumn;

                            maxRow = Math.Max(maxRow, rowCount);
                        }
                    } else {
                        // Variables, methods, static text and any other element stay in the
                        // current cell.
                        lcell.Elements.Add(component);
                    }
                    #endregion
                }

                // currentCellIndex becomes the count of cells in use, which is what the cell list
                // is trimmed to; an empty trailing cell is not counted.
                if (lcell.Elements.Count > 0) {
                    currentCellIndex++;
                }

                maxColumn = Math.Max(maxColumn, (currentColumn + currentRealRowMaxColumnCount));
                // Two grid columns per logical column: maxColumn 0 gives 1 and maxColumn 2 gives 2
                // logical columns.
                columnCount = (maxColumn / 2) + 1;

                // Worked example: last element row 3 gives mixed content row 5, a table of 7 rows,
                // and a content extent of 2 gives 4 table columns.
                maxRow += 2;
                _MixedContentRow = maxRow;

                rowCount = maxRow + 2;
                maxColumn += 2;

                if (!_Disposing) {
                    #endregion

                    this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
                    try {
                        // Removing all children before rebuilding means every control below is
                        // freshly placed.
                        this._ZeroLayoutContainer.ArrangedElementImpl.ClearChildren();
                        // The elements' controls are unparented so they can be moved into new cell
                        // panels or the table.
                        this.DetachPresentationElements();

                        #region Remove not neccessary lcells
                        // All cell panels, including those of cells about to be dropped, are
                        // disposed; each used cell gets a new panel below.
                        foreach (LayoutCell c in _LayoutCells) {
                            c.DisposePresentation();
                        }

                        while (_LayoutCells.Count > currentCellIndex) {
                            _LayoutCells.RemoveAt(_LayoutCells.Count - 1);
                        }

                        this.ClearSpanLayoutPanels();
                        #endregion

                        #region Prepare _ZeroLayoutContainer for injection of "prepared" LayoutCells
                        // Styles are trimmed or padded to match the counts; new rows and columns
                        // always auto-size.
                        if (this._ZeroLayoutContainer.RowCount != rowCount) {
                            this._ZeroLayoutContainer.RowCount = rowCount;

                            if (this._ZeroLayoutContainer.RowStyles.Count > rowCount) {
                                while (this._ZeroLayoutContainer.RowStyles.Count > rowCount) {
                                    this._ZeroLayoutContainer.RowStyles.RemoveAt(this._ZeroLayoutContainer.RowStyles.Count - 1);
                                }
                            } else {
                                while (this._ZeroLayoutContainer.RowStyles.Count < rowCount) {
                                    this._ZeroLayoutContainer.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                                }
                            }
                        }

                        if (this._ZeroLayoutContainer.ColumnCount != maxColumn) {
                            this._ZeroLayoutContainer.ColumnCount = maxColumn;
                            if (this._ZeroLayoutContainer.ColumnStyles.Count > maxColumn) {
                                while (this._ZeroLayoutContainer.ColumnStyles.Count > maxColumn) {
                                    this._ZeroLayoutContainer.ColumnStyles.RemoveAt(this._ZeroLayoutContainer.ColumnStyles.Count - 1);
                                }
                            } else {
                                while (this._ZeroLayoutContainer.ColumnStyles.Count < maxColumn) {
                                    this._ZeroLayoutContainer.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                                }
                            }

                            // Content columns (even index) and the last column auto-size. Spacer
                            // columns get a width of 20 but are also auto-sized.
                            for (int i = 0; i < maxColumn; i++) {
                                if (i % 2 == 0 || i == maxColumn - 1) {
                                    // Label column
                                    // Icon column
                                    _ZeroLayoutContainer.ColumnStyles[i].SizeType = SizeType.AutoSize;
                                } else {
                                    // Spacer column
                                    _ZeroLayoutContainer.ColumnStyles[i].Width = 20;
                                    _ZeroLayoutContainer.ColumnStyles[i].SizeType = SizeType.AutoSize;
                                }
                            }
                        }
                        #endregion
                        #region Injecting prepared LayoutCells to _ZeroLayoutContainer
                        // The previous cell's column, span and logical row decide when the open
                        // span panel must be closed and a new one started.
                        int previousCellColumn = 0;
                        int previousCellColumnSpan = 0;
                        int previousCellRow = 0;

                        for (int i = 0; i < _LayoutCells.Count; i++) {
                            LayoutCell cell = (LayoutCell) _LayoutCells[i];
                            int currentCellColumn = cell.Column;
                            // The logical row, not the grid row, is compared, so cells in one
                            // logical row stay together under one span panel.
                            int currentCellRow = cell.LogicalRow;

                            if (_Disposing == true) break;
                            #region Inline actions
                            if (cell.Inline) {
                                // Groups (span above 1) are shown through their own menu control,
                                // which SpanLayoutPanel.Render picks up; other inline cells get a
                                // single-column panel filled with their elements.
                                int cellColumnSpan = cell.GetColumnSpan();
                                if (cellColumnSpan > 1) {
                                    // Disposire is here because, there should be just one layout normally
                                    if (cell.IsPresentationLayoutCell) {
                                        cell.DisposePresentation();
                                    }
                                } else {
                                    #region LcellPresentation
                                    EddSingleColumnLayoutPanel lcellPresentation = cell.Presentation as EddSingleColumnLayoutPanel;
                                    if (lcellPresentation == null) {
                                        lcellPresentation = this.CreateSingleColumnCellPresentation();
                                        cell.Presentation = lcellPresentation;
                                    }
                                    lcellPresentation.UpdateContent(cell.Elements);
                                    #endregion
                                }
                                // Cells keep collecting in the open span panel while column, span
                                // and logical row stay the same; any change closes the panel
                                // first.
                                if (previousCellColumn != currentCellColumn || previousCellColumnSpan != cellColumnSpan || previousCellRow != currentCellRow) {
                                    this.RenderSpanLayoutPanel(previousCellRow, previousCellColumn, cell, i, this._LayoutCells);
                                }
                                // A new span panel is started if none is open, so this cell
                                // becomes its origin.
                                this.AddLayoutCellToSpanLayoutPanel(cell);
                                previousCellColumnSpan = cellColumnSpan;
                            #endregion
                            } else {
                                // Full-width cells always close the open span panel, which then
                                // ends right above this cell's row.
                                this.RenderSpanLayoutPanel(previousCellRow, previousCellColumn, cell, i, this._LayoutCells);

                                #region Not inline actions
                                // A non-inline cell holds exactly one element, as built in the
                                // analysis phase; anything else is logged and skipped.
                                if (cell.Elements.Count == 1) {
                                    // Disposire is here because, there should be just one layout normally
                                    if (cell.IsPresentationLayoutCell) {
                                        cell.DisposePresentation();
                                    }
                                    IEddPresentationComponent c = cell.Elements[0] as IEddPresentationComponent;
                                    // Only image, chart, graph and grid components have a control
                                    // that can stand alone in the table; other types are logged.
                                    if (c is IEddImagePresentationComponent) {
                                        cell.Presentation = ((c as IEddImagePresentationComponent).Image as Control);
                                    } else if (c is IEddChartPresentationComponent) {
                                        cell.Presentation = ((c as IEddChartPresentationComponent).Chart as Control);
                                    } else if (c is IEddGraphPresentationComponent) {
                                        cell.Presentation = ((c as IEddGraphPresentationComponent).Graph as Control);
                                    } else if (c is IEddGridPresentationComponent) {
                                        cell.Presentation = ((c as IEddGridPresentationComponent).Grid as Control);
                                    } else {
                                        string message = string.Format("Not inlined layout cell cotains element of " +
                                            "unsupported type: {0}", c.GetType());
                                        Log.Error(this, message);
                                    }

                                    if (cell.Presentation != null) {
                                        if (cell.Presentation is IEddMenuControl) {
                                            ((IEddMenuControl) cell.Presentation).SetParentLayoutController(this._LayoutController);
                                        } else {
                                            c.AssignLayoutController(this._LayoutController);
                                        }
                                        // The control is unparented first because a control can
                                        // have only one parent.
                                        cell.Presentation.Parent = null;
                                        // Images keep their own size; the other controls stretch
                                        // across the row.
                                        AnchorStyles anchorStyles = (c is IEddImagePresentationComponent)?
                                            AnchorStyles.None : AnchorStyles.Left | AnchorStyles.Right;
                                        DxControlsLayout.ArrangedElement.FromControlForceCreate(cell.Presentation).Anchor = anchorStyles;

                                        // Column 0 with a span over all table columns makes the
                                        // control full width.
                                        _ZeroLayoutContainer.Controls.Add(cell.Presentation, 0, cell.Row);
                                        _ZeroLayoutContainer.SetColumnSpan(cell.Presentation, _ZeroLayoutContainer.ColumnCount);
                                    }
                                } else {
                                    string message = string.Format("Not inlined layout cell has invalid count of " +
                                            "elements: {0}", cell.Elements.Count);
                                    Log.Error(this, message);
                                }
                                #endregion
                            }

                            previousCellColumn = currentCellColumn;
                            previousCellRow = currentCellRow;
                        }
                        #endregion

                        #region RenderAtomicControl

                        // The last open span panel extends to the row right above the mixed
                        // content.
                        this.RenderSpanLayoutPanel(_MixedContentRow - 1);
                        this.AddMixedContent();
                        #endregion
                    } finally {
                        this._ZeroLayoutContainer.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            #region Goto ColumnCount update

            // Only a change is published, so a parent relayout is requested once per change and
            // not on every pass.
            if (_ColumnCount != columnCount) {
                _ColumnCount = columnCount;
                if (this._ParentLayoutContainer != null) {
                    this._ParentLayoutContainer.UpdateLayout();
                }
            }
            #endregion
        } // PerformPresentationUpdate
        #endregion

        /// <summary>
        /// Detaches from their current parent every control that belongs to an element in the
        /// cells, so the render phase can reparent them. Separators have no controls, and unknown
        /// types are logged.
        /// </summary>
        private void DetachPresentationElements() {
            foreach (LayoutCell lcell in _LayoutCells) {
                if (lcell != null) {
                    foreach (IEddPresentationComponent component in lcell.Elements) {
                        ArrayList detachedObjects = new ArrayList();
                        if (component.IsDisposed) { continue; }

                        if (component is IEddMenuPresentationComponent) {
                            detachedObjects.Add(((IEddMenuPresentationComponent) component).MenuControl);
                        } else if (component is IEddVariablePresentationComponent) {
                            detachedObjects.Add(((IEddVariablePresentationComponent) component).Label);
                            detachedObjects.Add(((IEddVariablePresentationComponent) component).StatusIcon);
                            detachedObjects.Add(((IEddVariablePresentationComponent) component).SourceIcon);
                            detachedObjects.Add(((IEddVariablePresentationComponent) component).Editor);
                            detachedObjects.Add(((IEddVariablePresentationComponent) component).Unit);
                        } else if (component is IEddMethodPresentationComponent) {
                            detachedObjects.Add(((IEddMethodPresentationComponent) component).Button);
                        } else if (component is IEddSeparatorPresentationComponent) {
                            // Only layout elements
                        } else if (component is IEddImagePresentationComponent) {
                            detachedObjects.Add(((IEddImagePresentationComponent) component).Image);
                        } else if (component is IEddStaticTextPresentationComponent) {
                            detachedObjects.Add(((IEddStaticTextPresentationComponent)component).StaticText);
                        } else if (component is IEddChartPresentationComponent) {
                            detachedObjects.Add(((IEddChartPresentationComponent) component).Chart);
                        } else if (component is IEddGraphPresentationComponent) {
                            detachedObjects.Add(((IEddGraphPresentationComponent)component).Graph);
                        } else if (component is IEddGridPresentationComponent) {
                            detachedObjects.Add(((IEddGridPresentationComponent) component).Grid);
                        } else if (component is IEddEditDisplayPresentationComponent) {
                            detachedObjects.Add(((IEddEditDisplayPresentationComponent) component).Button);
                        } else {
                            string message = string.Format("Failed to detach a PerentationComponent " +
                                "as its type is unknown: {0}", component.GetType());
                            Log.Error(this, message);
                        }

                        foreach (object o in detachedObjects) {
                            Control c = o as Control;
                            if (c != null) {
                                // Controls being disposed are left alone, since changing their
                                // parent could touch a dead handle.
                                if (!c.Disposing && !c.IsDisposed) {
                                    c.Parent = null;
                                }
                            } else if (o != null) {
                                string message = string.Format("Failed to detach a control of PerentationComponent " +
                                    "as it doesn't deliver from Control type: Control '{0}' of " +
                                    "PresentationComponent '{1}'", o.GetType(), component.GetType());
                                Log.Error(this, message);
                            }
                        }
                    }
                }
            }
        } // DetachPresentationElements

        /// <summary>
        /// Closes the open span panel, choosing its last grid row from the cell that comes next
        /// (lcell). The panel is only placed in the table when it is closed; without an open panel
        /// nothing happens.
        /// </summary>
        private void RenderSpanLayoutPanel(int currentLogicalRow, int currentColum,
                LayoutCell lcell, int cellIndex, ArrayList cells) {
            if (_CurrentSpanLayoutPanel != null) {
                int endRow = 0;
                // Without a next cell, the panel extends to the row above the mixed content.
                if (lcell == null) {
                    endRow = _MixedContentRow - 1;
                } else if (lcell.Column > currentColum && lcell.LogicalRow == currentLogicalRow) {
                    endRow = _MixedContentRow - 1;
                    for (int i = cellIndex + 1; i < cells.Count; i++) {
                        LayoutCell c = (LayoutCell)cells[i];
                        if (c.Column <= currentColum) {
                            int columnSpan = c.GetColumnSpan();
                            // Example: a panel at column 0 of logical row 0, followed by a later
                            // cell at column 0 in logical row 1 with Row 4, ends at row 3.
                            if (c.Column + columnSpan >= currentColum || c.LogicalRow > currentLogicalRow) {
                                endRow = c.Row - 1;
                                break;
                            }
                        }
                    }
                } else {
                    // Otherwise the next cell is below, and the panel ends one row above it.
                    endRow = lcell.Row - 1;
                }
                this.RenderSpanLayoutPanel(endRow);           
            }
        } // RenderSpanLayoutPanel

        private void RenderSpanLayoutPanel(int endRow) {
            if (_CurrentSpanLayoutPanel != null) {
                _CurrentSpanLayoutPanel.Render(this._ZeroLayoutContainer, endRow);
                // After placing, the panel's controller is parented to this panel's controller so
                // that its layout requests travel up.
                _CurrentSpanLayoutPanel.LayoutController.SetParent(_LayoutController);
                _CurrentSpanLayoutPanel = null;
            }
        } // RenderSpanLayoutPanel

        /// <summary>
        /// The span panels' own children are cleared in their Dispose; the element controls survive
        /// for reuse.
        /// </summary>
        private void ClearSpanLayoutPanels() {
            foreach (SpanLayoutPanel spanCell in _SpanLayoutPanels) {
                spanCell.Dispose();
            }
            _SpanLayoutPanels.Clear();
            _CurrentSpanLayoutPanel = null;
        } // ClearSpanLayoutPanels

        /// <summary>
        /// The first cell added fixes the new panel's origin in the table.
        /// </summary>
        private void AddLayoutCellToSpanLayoutPanel(LayoutCell cell) {
            if (_CurrentSpanLayoutPanel == null) {
                _CurrentSpanLayoutPanel = new SpanLayoutPanel();
                _SpanLayoutPanels.Add(_CurrentSpanLayoutPanel);
            }
            _CurrentSpanLayoutPanel.AddLayoutCell(cell);
        } // AddLayoutCellToSpanLayoutPanel

        /// <summary>
        /// Places the mixed content in the reserved row spanning all table columns. A disposed
        /// control is dropped instead of added.
        /// </summary>
        private void AddMixedContent() {
            if (this._MixedContent != null && this._ZeroLayoutContainer != null) {
                if (this._MixedContent.IsDisposed || this._MixedContent.Disposing) {
                    this._MixedContent = null;
                    return;
                }
                this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
                try {
                    // Unparenting before adding moves the control from any previous table or
                    // parent.
                    this._MixedContent.Parent = null;
                    if (this._MixedContent is IEddMenuControl) {
                        ((IEddMenuControl) this._MixedContent).SetParentLayoutController(this._LayoutController);
                    }
                    this._ZeroLayoutContainer.Controls.Add(this._MixedContent, 0, this._MixedContentRow);
                    this._ZeroLayoutContainer.SetColumnSpan(this._MixedContent, this._ZeroLayoutContainer.ColumnCount);
                } finally {
                    this._ZeroLayoutContainer.ArrangedElementImpl.ResumeLayout();
                }
            }
        } // AddMixedContent

        #region Method -> InitializeComponentLayout
        /// <summary>
        /// Builds the fixed structure: the scroll container fills the panel and holds the table,
        /// anchored top-left and grow-only auto-sized, starting with one row and one column.
        /// </summary>
        void InitializeComponentLayout() {
            this._ScrollContainer = new GuiScrollableControl();
            this._ZeroLayoutContainer = new TableLayoutPanel();
            this.ArrangedElementImpl.SuspendLayout();
            this._ScrollContainer.ArrangedElementImpl.SuspendLayout();
            this._ZeroLayoutContainer.ArrangedElementImpl.SuspendLayout();
			// -----
			// _ScrollContainer
			// -----
            this._ScrollContainer.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            // The container fills the panel; SetBounds also keeps it sized to the client area.
            this._ScrollContainer.ArrangedElementImpl.Dock = DockStyle.Fill;
            this._ScrollContainer.ArrangedElementImpl.Margin = GuiPadding.Empty;
            this._ScrollContainer.BackColor = Color.Transparent;
            this._ScrollContainer.Location = new Point(0, 0);
            this._ScrollContainer.Name = "EddMenuPanel_ScrollContainer";
            this._ScrollContainer.Size = this.ClientSize;
            this._ScrollContainer.TabIndex = 0;
            this._ScrollContainer.Controls.Add(this._ZeroLayoutContainer);
            //
            // _ZeroLayoutContainer
            //
            this._ZeroLayoutContainer.ArrangedElementImpl.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            // Grow-only auto-size lets the table widen with content without shrinking on its own.
            this._ZeroLayoutContainer.ArrangedElementImpl.AutoSize = true;
            this._ZeroLayoutContainer.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            this._ZeroLayoutContainer.ArrangedElementImpl.Margin = GuiPadding.Empty;
            this._ZeroLayoutContainer.BackColor = Color.Transparent;
            this._ZeroLayoutContainer.Location = new Point(0, 0);
            this._ZeroLayoutContainer.Name = "EddMenuPanel_ScrollContainer_ZeroLayoutContainer";
            this._ZeroLayoutContainer.Size = new Size(0, 0);
            // The table starts with one row and one column; PerformPresentationUpdate resizes
            // both.
            this._ZeroLayoutContainer.ColumnCount = 1;
            this._ZeroLayoutContainer.RowCount = 1;
            this._ZeroLayoutContainer.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this._ZeroLayoutContainer.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._ZeroLayoutContainer.TabIndex = 0;
			// -----
			// EddMenuPanel
            // -----
            this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            this.Controls.Add(this._ScrollContainer);
            this._ZeroLayoutContainer.ArrangedElementImpl.ResumeLayout();
            this._ScrollContainer.ArrangedElementImpl.ResumeLayout();
            this.ArrangedElementImpl.ResumeLayout();
        } // InitializeComponentLayout
        #endregion

        #region Event -> PresentationComponentEvents
        void SubscribePresentationComponentEvents() {
            if (this._PresentationComponent != null) {
                this._PresentationComponent.LayoutChanged += this.OnPresentationComponentLayoutChanged;
            }
        } // SubscribePresentationComponentEvents

        void UnsubscribePresentationComponentEvents() {
            if (this._PresentationComponent != null) {
                this._PresentationComponent.LayoutChanged -= this.OnPresentationComponentLayoutChanged;
            }
        } // UnsubscribePresentationComponentEvents

        /// <summary>
        /// Entry point for non-embedded panels; the component raises LayoutChanged from
        /// UpdatePresentation, UpdateLayout or element size changes.
        /// </summary>
        void OnPresentationComponentLayoutChanged(object sender, EventArgs e) {
            PerformPresentationUpdate();
        } // OnPresentationComponentLayoutChanged

        /// <summary>
        /// Entry point for embedded panels; the handler is attached through the IsEmbedded setter.
        /// </summary>
        private void OnLayoutControllerPerformLayout(object sender, EventArgs e) {
            this.PerformPresentationUpdate();
        } // OnLayoutControllerPerformLayout
        #endregion

        /// <summary>
        /// Builds a zero-size, grow-only auto-sized panel for one inline cell. It copies the
        /// current label-over-editor setting and routes its layout requests to this panel's
        /// controller.
        /// </summary>
        private EddSingleColumnLayoutPanel CreateSingleColumnCellPresentation() {
            var output = new EddSingleColumnLayoutPanel();
            output.ArrangedElementImpl.SuspendLayout();
            output.ArrangedElementImpl.AutoSize = true;
            output.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            output.ArrangedElementImpl.Margin = GuiPadding.Empty;
            output.Size = new Size(0, 0);
            output.UseLabelOverEditorLayout = UseLabelOverEditorLayout;
            output.ArrangedElementImpl.ResumeLayout();
            output.LayoutController.SetParent(this._LayoutController);
            return output;
        } // CreateSingleColumnCellPresentation

        /// <summary>
        /// Reused cells get their elements, row, column and inline flag reset; LogicalRow and
        /// Presentation keep their old values until reassigned or disposed.
        /// </summary>
        private LayoutCell GetOrCreateCell(int cellIndex) {
            LayoutCell result;
            if (cellIndex < _LayoutCells.Count) {
                result = (LayoutCell) _LayoutCells[cellIndex];
                result.Elements.Clear();
                result.Row = 0;
                result.Column = 0;
                result.Inline = true;
            } else {
                result = new LayoutCell();
                _LayoutCells.Add(result);
            }
            return result;
        } // GetOrCreateCell

        /// <summary>
        /// Decides whether an image or sizable element shares a cell with its neighbours or takes a
        /// full-width row.
        /// </summary>
        private bool IsInline(IEddPresentationComponent element) {
            if (element is IEddImagePresentationComponent) {
                IEddEntityMenuItem item = element.ManagedItem.MenuItem as IEddEntityMenuItem;
                if (item != null) {
                    // Images are inline only when their entity menu item carries IsHSizeUpdated;
                    // an image without such an item is never inline.
                    return ((item.MenuQualifiers & EddMenuQualifiers.IsHSizeUpdated) == EddMenuQualifiers.IsHSizeUpdated);
                }
            } else if (element is IEddSizablePresentationComponent) {
                IEddSizablePresentationComponent sizablePresentationComponent = (IEddSizablePresentationComponent) element;
                // Sizable elements are inline unless their width is Large, Huge or Dynamic.
                return ( 
                    sizablePresentationComponent.Size.Width != EddSizeType.Large &&
                    sizablePresentationComponent.Size.Width != EddSizeType.Huge && 
                    sizablePresentationComponent.Size.Width != EddSizeType.Dynamic);
            }
            return false;
        } // IsInline

        #region Style handling

        /// <summary>
        /// Keeps the scroll container matched to the new client area; in plugin mode only the
        /// panel's bounds change.
        /// </summary>
        internal new void SetBounds(Rectangle bounds) {
            base.Bounds = bounds;
            if (_ScrollContainer != null) {
                _ScrollContainer.Bounds = base.ClientRectangle;
            }

        } // SetBounds

        #endregion

        #region Nested Classes

        #region Class -> LayoutCell
        /// <summary>
        /// One group of elements sharing a grid position, plus the control that renders them. Row
        /// and Column are table coordinates until a SpanLayoutPanel makes them relative to its
        /// origin.
        /// </summary>
        private class LayoutCell {
            public readonly ArrayList Elements = new ArrayList();
            public bool HasElements {
                get { return (this.Elements.Count > 0); }
            }
            /// <summary>
            /// The span in table columns. The first element wins over the presentation when both
            /// exist; without a menu layout the span is 0.
            /// </summary>
            public int GetColumnSpan() {
                IEddMenuLayout menuPanel = this.Presentation as IEddMenuLayout;
                if (this.HasElements) {
                    menuPanel = (this.Elements[0] as IEddMenuLayout);
                }

                if (menuPanel != null) {
                    if (menuPanel.ColumnCount > 1) {
                        // Each logical column needs a content and a spacer column, so 3 columns
                        // give a span of 6; a single column stays 1.
                        return menuPanel.ColumnCount * 2;
                    } else {
                        return menuPanel.ColumnCount;
                    }
                }
                return 0;
            }

            public int LogicalRow = 0;
            public int Row = 0;
            public int Column = 0;
            public Control Presentation = null;
            public bool HasPresentation {
                get { return (this.Presentation != null); }
            }

            public bool IsPresentationDisposed {
                get {
                    return (this.HasPresentation && (this.Presentation.IsDisposed || this.Presentation.Disposing));
                }
            }

            public bool IsPresentationLayoutCell {
                get {
                    return (this.Presentation is EddSingleColumnLayoutPanel);
                }
            }

            /// <summary>
            /// Only panels this class creates (EddSingleColumnLayoutPanel) are disposed; element
            /// controls are just dropped, as they belong to their components.
            /// </summary>
            public void DisposePresentation() {
                if (this.IsPresentationLayoutCell && !this.IsPresentationDisposed) {
                    this.Presentation.Dispose();
                }
                this.Presentation = null;
            }

            /// <summary>
            /// Cleared only for full-width cells; GetOrCreateCell sets it back to true on reuse.
            /// </summary>
            public bool Inline = true;
        }
        #endregion
        #region Class -> SpanLayoutPanel
        /// <summary>
        /// Groups the inline cells of one column stretch into a nested table; the panel itself
        /// takes one cell of the root table, with column and row spans as needed.
        /// </summary>
        private class SpanLayoutPanel : TableLayoutPanel {
            private ArrayList _LayoutCells;
            private int _Row;
            private int _Column;
            private int _ColumnSpan;

            public readonly LayoutController LayoutController;

            public SpanLayoutPanel() : base() {
                this.Text = "SpanLayoutPanel";
                // An embedded controller of its own; RenderSpanLayoutPanel parents it to the menu
                // panel's controller.
                this.LayoutController = new LayoutController(this);
                this.LayoutController.IsEmbedded = true;

                this._LayoutCells = new ArrayList();
                this._Row = 0;
                this._Column = 0;
                this._ColumnSpan = 0;
            } // SpanLayoutPanel

            protected override void Dispose(bool disposing) {
                if (disposing) {
                    this.ArrangedElementImpl.ClearChildren();
                }
                base.Dispose(disposing);
            } // Dispose

            /// <summary>
            /// A zero default size, so an empty span panel takes no room before auto-sizing.
            /// </summary>
            protected override Size DefaultSize {
                get {
                    return new Size(0, 0);
                }
            }

            public void AddLayoutCell(LayoutCell cell) {
                // ArrayList.Add returns the new index, so only the first cell sets the origin row,
                // column and initial span.
                if (this._LayoutCells.Add(cell) == 0) {
                    this._Row = cell.Row;
                    this._Column = cell.Column;
                    this._ColumnSpan = cell.GetColumnSpan();
                }

                // Makes the position relative to the origin; the first cell becomes 0, 0.
                cell.Row -= this._Row;
                cell.Column -= this._Column;
                this._ColumnSpan = Math.Max(this._ColumnSpan, cell.GetColumnSpan());

                // A cell left of the origin is moved to column 0 and the panel widened. Example:
                // origin column 2, cell column 0 gives -2, so span grows by 2.
                if (cell.Column < 0) {
                    string message = "Unhandled layouting case in SpanLayoutPanel. More complex column " +
                        "calculation shall be implemented.";
                    Log.Error(this, message);
                    this._ColumnSpan += Math.Abs(cell.Column);
                    cell.Column = 0;
                }
            } // AddLayoutCell

            /// <summary>
            /// Builds the nested table from endRow and the collected cells, then adds itself to the
            /// root table at its origin.
            /// </summary>
            public void Render(TableLayoutPanel container, int endRow) {
                this.LayoutController.SuspendContainer(this.ArrangedElementImpl);
                this.ArrangedElementImpl.SuspendLayout();
                this.ArrangedElementImpl.Margin = GuiPadding.Empty;
                this.ArrangedElementImpl.Padding = GuiPadding.Empty;
                this.ArrangedElementImpl.AutoSize = true;
                this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
                this.ArrangedElementImpl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                this.BackColor = Color.Transparent;

                // Example: origin row 1 and endRow 3 give 3 rows.
                int realRowCount = endRow - this._Row + 1;
                this.RowCount = realRowCount;
                this.ColumnCount = this._ColumnSpan;

                for (int i = 0; i < this.RowCount; i++) {
                    this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }

                for (int i = 0; i < this.ColumnCount; i++) {
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                }

                foreach (LayoutCell lcell in this._LayoutCells) {
                    AnchorStyles style = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

                    // Cells without a panel are groups; their menu control is taken from the first
                    // element and linked to this panel's controller.
                    if (lcell.Presentation == null) {
                        IEddMenuPresentationComponent presentation = (IEddMenuPresentationComponent) lcell.Elements[0];
                        lcell.Presentation = presentation.MenuControl as Control;
                        lcell.Presentation.Parent = null;
                        ((IEddMenuControl) lcell.Presentation).SetParentLayoutController(this.LayoutController);

                        // Menu buttons keep their width; everything else stretches to the right.
                        if (lcell.Presentation is IEddMenuButton) {
                            style = (AnchorStyles.Top | AnchorStyles.Left); 
                        }
                    }
                    DxControlsLayout.ArrangedElement.FromControlForceCreate(lcell.Presentation).Anchor = style;

                    Controls.Add(lcell.Presentation, lcell.Column, lcell.Row);
                    int columnSpan = lcell.GetColumnSpan();
                    // Cells with span 0 or 1 keep the default single-column cell.
                    if (columnSpan > 1) {
                        SetColumnSpan(lcell.Presentation, columnSpan);
                    }
                }

                // Origin and span were recorded by AddLayoutCell in root table coordinates.
                container.Controls.Add(this, this._Column, this._Row);
                if (this._ColumnSpan > 1) {
                    container.SetColumnSpan(this, this._ColumnSpan);
                }

                // The panel spans rows only when it covers more than one.
                if (realRowCount > 1) {
                    container.SetRowSpan(this, realRowCount);
                }
                this.ArrangedElementImpl.ResumeLayout();
            } // Render

        }
        #endregion
        #endregion

        #region Explicit IGuiControl implementation
        /// <summary>
        /// The interface members below forward to the base control.
        /// </summary>
        string ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Name {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Enabled {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Visible {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Click {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.EnabledChanged {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.VisibleChanged {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }
        #endregion

        #region Explicit IEddMenuControl implementation
        /// <summary>
        /// Exposes the base control's text change through the menu control interface.
        /// </summary>
        event EventHandler IEddMenuControl.TextChanged {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region Explicit IDisposedProperty implementation

        /// <summary>
        /// Reports the base control's disposed state.
        /// </summary>
        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed {
            get { return base.IsDisposed; }
        }

        #endregion

    } // EddMenuPanel
} // ZenbeFen.Frameworks.GenericUI.Presentation.DxControls

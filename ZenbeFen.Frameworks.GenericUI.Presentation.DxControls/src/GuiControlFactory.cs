/*
 * Supplies the DevExpress-based implementation of the framework's control factory. Each Create
 * method returns a new instance of the matching control, so no two callers get the same object.
 * Kinds this assembly has no control for throw a NotSupportedException that names the kind. Two
 * small controls, the status bar and the splitter, are declared here and answer IDisposedProperty
 * from the WinForms IsDisposed flag.
 */
using System;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Creates the controls of the generic EDD user interface (the factory config/GuiConfiguration.xml
    /// names). The kinds of control this assembly has none for (charts, graphs, grids, method and
    /// edit-display forms, editor plug-ins, plug-in hosts) are refused with NotSupportedException.
    /// </summary>
    public class GuiControlFactory : IGuiControlFactory
    {
        /// <summary>
        /// The helper returns the exception instead of throwing it, so call sites can write throw
        /// NotSupported(...) and a method with a return type can end without a return statement.
        /// For example, NotSupported("chart control") gives the message "The DevExpress controls
        /// have no chart control."
        /// </summary>
        private static NotSupportedException NotSupported(string kind)
        {
            return new NotSupportedException("The DevExpress controls have no " + kind + ".");
        }

        public IDtmIdentificationArea CreateDtmIdentificationArea() { return new DtmIdentificationArea(); }
        public IDtmTabbedNavigationArea CreateDtmTabbedNavigationArea() { return new DtmTabbedNavigationArea(); }
        public IDtmTabbedNavigationAreaTabPage CreateDtmTabbedNavigationAreaTabPage() { return new DtmTabbedNavigationAreaTabPage(); }
        public IDtmIdentificationAreaPictureBox CreateDtmIdentificationAreaPictureBox() { return new DtmIdentificationAreaPictureBox(); }
        public IDtmToolBar CreateDtmToolBar() { return new DtmToolBar(); }
        public IDtmNavigationArea CreateDtmNavigationArea() { return new DtmNavigationArea(); }
        public IDtmNavigationTree CreateDtmNavigationTree() { return new DtmNavigationTree(); }
        public IDtmDisplayArea CreateDtmDisplayArea() { return new DtmDisplayArea(); }
        public IDtmActionArea CreateDtmActionArea() { return new DtmActionArea(); }
        public IDtmStatusBar CreateDtmStatusBar() { return new DtmStatusBar(); }
        /// <summary>
        /// Values of a type that no editor exists for get a read-only text box.
        /// </summary>
        public IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter() { return new EddUnknownValuePresenter(); }
        public IEddVariableTextValueEditor CreateEddTextBox() { return new EddTextBox(); }
        public IEddVariableMemoValueEditor CreateEddMemoBox() { return new EddMemoBox(); }
        public IEddVariableEnumeratedValueEditor CreateEddComboBox() { return new EddComboBox(); }
        public IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox() { return new EddCheckListBox(); }
        /// <summary>
        /// Callers must be ready for a NotSupportedException here and in the other throwing
        /// methods; nothing is created.
        /// </summary>
        public IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin() { throw NotSupported("editor plug-in"); }
        public IEddImagePictureBox CreateEddImagePictureBox() { return new EddImagePictureBox(); }
        public IEddChartControl CreateEddChartControl() { throw NotSupported("chart control"); }
        public IEddGraphControl CreateEddGraphControl() { throw NotSupported("graph control"); }
        public IEddGridControl CreateEddGridControl() { throw NotSupported("grid control"); }
        public IEddMethodButton CreateEddMethodButton() { return new EddMethodButton(); }
        public IEddMethodForm CreateEddMethodForm() { throw NotSupported("method form"); }
        public IEddEditDisplayButton CreateEddEditDisplayButton() { throw NotSupported("edit display button"); }
        public IEddEditDisplayForm CreateEddEditDisplayForm() { throw NotSupported("edit display form"); }
        public IEddMenuBarControl CreateEddMenuBarControl() { return new EddMenuBarControl(); }
        public IEddMenuButton CreateEddMenuButton() { return new EddMenuButton(); }
        public IEddMenuGroupBox CreateEddMenuGroupBox() { return new EddMenuGroupBox(); }
        public IEddMenuPanel CreateEddMenuPanel() { return new EddMenuPanel(); }
        public IEddMenuTabControl CreateEddMenuTabControl() { return new EddMenuTabControl(); }
        public IEddMenuTabPage CreateEddMenuTabPage() { return new EddMenuTabPage(); }
        public IEddStaticText CreateEddStaticText() { return new EddStaticText(); }
        public IGuiPluginHost CreatePluginHost() { throw NotSupported("plug-in host"); }
        public IGuiPanel CreatePanel() { return new GuiPanel(); }
        public IGuiSplitter CreateSplitter() { return new GuiSplitter(); }
        public IGuiButton CreateButton() { return new GuiButton(); }
        public IGuiPictureBox CreatePictureBox() { return new GuiPictureBox(); }
        /// <summary>
        /// The selected-parameter marker is a plain picture box of the same type CreatePictureBox
        /// returns, but a separate new instance.
        /// </summary>
        public IGuiPictureBox CreateSelectedParameterMarker() { return new GuiPictureBox(); }
        public IGuiLabel CreateLabel() { return new GuiLabel(); }
        public IGuiTabControlPagesNavigator CreateTabControlPagesNavigator() { return new GuiTabPagesNavigator(); }
        public IGuiTabControlPagesNavigator CreateWizardPagesNavigator() { return new GuiWizardPagesNavigator(); }
        public IDtmOnlineProtector CreateDtmOnlineProtector() { return new DtmOnlineProtector(); }
    }

    /// <summary>The status bar at the bottom of the DTM user interface.</summary>
    public class DtmStatusBar : StatusStrip, IDtmStatusBar
    {
        /// <summary>
        /// This explicit implementation maps the framework's disposed check onto
        /// Control.IsDisposed.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }

    /// <summary>A splitter between two docked areas.</summary>
    public class GuiSplitter : Splitter, IGuiSplitter
    {
        /// <summary>
        /// This uses the same mapping as the status bar, so the framework can test a splitter for
        /// disposal through IDisposedProperty without knowing its WinForms type.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }
}

using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace dTRANS_T07.Tests.GenericUI.Logic
{
    /// <summary>
    /// The control factory as far as the presentation components of these tests reach it (008's factory
    /// and controls come with the controls issue): the image picture box only.
    /// </summary>
    public sealed class ImageControlFactory : IGuiControlFactory
    {
        public sealed class PictureBox : IEddImagePictureBox
        {
            public bool UseHandCursor { get; set; }
            public Image Image { get; set; }
            public GuiPictureBoxSizeMode SizeMode { get; set; }
            public string AccessibleDescription { get; set; }
            public string ToolTip { get; set; }
            public bool DrawBorder { get; set; }
            public event EventHandler Disposed { add { } remove { } }
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public event EventHandler Click { add { } remove { } }
            public event EventHandler EnabledChanged { add { } remove { } }
            public event EventHandler VisibleChanged { add { } remove { } }
            public bool IsDisposed { get { return false; } }
            public void Dispose() { }
        }

        public IEddImagePictureBox CreateEddImagePictureBox() { return new PictureBox(); }

        public IDtmIdentificationArea CreateDtmIdentificationArea() { throw new NotSupportedException(); }
        public IDtmTabbedNavigationArea CreateDtmTabbedNavigationArea() { throw new NotSupportedException(); }
        public IDtmTabbedNavigationAreaTabPage CreateDtmTabbedNavigationAreaTabPage() { throw new NotSupportedException(); }
        public IDtmIdentificationAreaPictureBox CreateDtmIdentificationAreaPictureBox() { throw new NotSupportedException(); }
        public IDtmToolBar CreateDtmToolBar() { throw new NotSupportedException(); }
        public IDtmNavigationArea CreateDtmNavigationArea() { throw new NotSupportedException(); }
        public IDtmNavigationTree CreateDtmNavigationTree() { throw new NotSupportedException(); }
        public IDtmDisplayArea CreateDtmDisplayArea() { throw new NotSupportedException(); }
        public IDtmActionArea CreateDtmActionArea() { throw new NotSupportedException(); }
        public IDtmStatusBar CreateDtmStatusBar() { throw new NotSupportedException(); }
        public IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter() { throw new NotSupportedException(); }
        public IEddVariableTextValueEditor CreateEddTextBox() { throw new NotSupportedException(); }
        public IEddVariableMemoValueEditor CreateEddMemoBox() { throw new NotSupportedException(); }
        public IEddVariableEnumeratedValueEditor CreateEddComboBox() { throw new NotSupportedException(); }
        public IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox() { throw new NotSupportedException(); }
        public IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin() { throw new NotSupportedException(); }
        public IEddChartControl CreateEddChartControl() { throw new NotSupportedException(); }
        public IEddGraphControl CreateEddGraphControl() { throw new NotSupportedException(); }
        public IEddGridControl CreateEddGridControl() { throw new NotSupportedException(); }
        public IEddMethodButton CreateEddMethodButton() { throw new NotSupportedException(); }
        public IEddMethodForm CreateEddMethodForm() { throw new NotSupportedException(); }
        public IEddEditDisplayButton CreateEddEditDisplayButton() { throw new NotSupportedException(); }
        public IEddEditDisplayForm CreateEddEditDisplayForm() { throw new NotSupportedException(); }
        public IEddMenuBarControl CreateEddMenuBarControl() { throw new NotSupportedException(); }
        public IEddMenuButton CreateEddMenuButton() { throw new NotSupportedException(); }
        public IEddMenuGroupBox CreateEddMenuGroupBox() { throw new NotSupportedException(); }
        public IEddMenuPanel CreateEddMenuPanel() { throw new NotSupportedException(); }
        public IEddMenuTabControl CreateEddMenuTabControl() { throw new NotSupportedException(); }
        public IEddMenuTabPage CreateEddMenuTabPage() { throw new NotSupportedException(); }
        public IEddStaticText CreateEddStaticText() { throw new NotSupportedException(); }
        public IGuiPluginHost CreatePluginHost() { throw new NotSupportedException(); }
        public IGuiPanel CreatePanel() { throw new NotSupportedException(); }
        public IGuiSplitter CreateSplitter() { throw new NotSupportedException(); }
        public IGuiButton CreateButton() { throw new NotSupportedException(); }
        public IGuiPictureBox CreatePictureBox() { throw new NotSupportedException(); }
        public IGuiPictureBox CreateSelectedParameterMarker() { throw new NotSupportedException(); }
        public IGuiLabel CreateLabel() { throw new NotSupportedException(); }
        public IGuiTabControlPagesNavigator CreateTabControlPagesNavigator() { throw new NotSupportedException(); }
        public IGuiTabControlPagesNavigator CreateWizardPagesNavigator() { throw new NotSupportedException(); }
        public IDtmOnlineProtector CreateDtmOnlineProtector() { throw new NotSupportedException(); }
    }
}

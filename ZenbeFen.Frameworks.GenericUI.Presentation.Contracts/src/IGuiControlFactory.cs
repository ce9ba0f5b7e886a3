using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of DTM GUI elements factory.
	/// </summary>
	/// <remarks>
	/// This interface is used implement abstract factory in DTM.
	/// </remarks>
	public interface IGuiControlFactory
	{
		/// <summary>
		/// Creates an IDtmIdentificationArea object implementation.
		/// </summary>
		/// <returns>An IDtmIdentificationArea object implementation.</returns>
		IDtmIdentificationArea CreateDtmIdentificationArea();

		/// <summary>
		/// Creates an IDtmTabbedNavigationArea object implementation.
		/// </summary>
		/// <returns>An IDtmTabbedNavigationArea object implementation.</returns>
		IDtmTabbedNavigationArea CreateDtmTabbedNavigationArea();

		/// <summary>
		/// Creates an IDtmTabbedNavigationAreaTabPage object implementation.
		/// </summary>
		/// <returns>An IDtmTabbedNavigationAreaTabPage object implementation.</returns>
		IDtmTabbedNavigationAreaTabPage CreateDtmTabbedNavigationAreaTabPage();

		/// <summary>
		/// Creates an IDtmIdentificationAreaPictureBox object implementation.
		/// </summary>
		/// <returns>An IDtmIdentificationAreaPictureBox object implementation.</returns>
		IDtmIdentificationAreaPictureBox CreateDtmIdentificationAreaPictureBox();

		/// <summary>
		/// Creates an IDtmToolBar object implementation.
		/// </summary>
		/// <returns>An IDtmToolBar object implementation.</returns>
		IDtmToolBar CreateDtmToolBar();

		/// <summary>
		/// Creates an DtmNavigationArea object implementation.
		/// </summary>
		/// <returns>An IDtmNavigationArea object implementation.</returns>
		IDtmNavigationArea CreateDtmNavigationArea();
	
		/// <summary>
		/// Creates an IDtmNavigationTree object implementation.
		/// </summary>
		/// <returns>An IDtmNavigationTree object implementation</returns>
		IDtmNavigationTree CreateDtmNavigationTree();

		/// <summary>
		/// Creates an IDtmDisplayArea object implementation.
		/// </summary>
		/// <returns>An IDtmDisplayArea object implementation.</returns>
		IDtmDisplayArea CreateDtmDisplayArea();

		/// <summary>
		/// Creates an DtmActionArea object implementation.
		/// </summary>
		/// <returns>An DtmActionArea object implementation.</returns>
		IDtmActionArea CreateDtmActionArea();

		/// <summary>
		/// Creates an DtmStatusBar object implementation.
		/// </summary>
		/// <returns>An DtmStatusBar object implementation.</returns>
		IDtmStatusBar CreateDtmStatusBar();

		/// <summary>
		/// Creates an IEddUnknownValuePresenter object implementation.
		/// </summary>
		/// <returns>An IEddUnknownValuePresenter object implementation.</returns>
		IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter();
		

		/// <summary>
		/// Creates an EddTextBox object implementation.
		/// </summary>
		/// <returns>An EddTextBox object implementation.</returns>
		IEddVariableTextValueEditor CreateEddTextBox();

		/// <summary>
		/// Creates an EddMemoBox object implementation.
		/// </summary>
		/// <returns>An EddMemoBox object implementation.</returns>
		IEddVariableMemoValueEditor CreateEddMemoBox();

		/// <summary>
		/// Creates an EddComboBox object implementation.
		/// </summary>
		/// <returns>An EddComboBox object implementation.</returns>
		IEddVariableEnumeratedValueEditor CreateEddComboBox();

		/// <summary>
		/// Creates an EddCheckListBox object implementation.
		/// </summary>
		/// <returns>An EddCheckListBox object implementation.</returns>
		IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox();

		/// <summary>
		/// Creates an IEddVariableValueEditorPlugin object implementation.
		/// </summary>
		/// <returns>An IEddVariableValueEditorPlugin object implementation.</returns>
		IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin();

		/// <summary>
		/// Creates an IEddImagePictureBox object implementation.
		/// </summary>
		/// <returns>An IEddImagePictureBox object implementation.</returns>
		IEddImagePictureBox CreateEddImagePictureBox();

		/// <summary>
		/// Creates an IEddChart object implementation.
		/// </summary>
		/// <returns>An IEddChart object implementation.</returns>
		IEddChartControl CreateEddChartControl();

		/// <summary>
		/// Creates an IEddGraph object implementation.
		/// </summary>
		/// <returns>An IEddGraph object implementation.</returns>
		IEddGraphControl CreateEddGraphControl();

		/// <summary>
		/// Creates an IEddGrid object implementation.
		/// </summary>
		/// <returns>An IEddGrid object implementation.</returns>
		IEddGridControl CreateEddGridControl();

		/// <summary>
		/// Creates an IEddMethodButton object implementation.
		/// </summary>
		/// <returns>An IEddMethodButton object implementation.</returns>
		IEddMethodButton CreateEddMethodButton();

		/// <summary>
		/// Creates form that represents method execution.
		/// </summary>
		/// <returns>An instance of IEddMethodForm.</returns>
		IEddMethodForm CreateEddMethodForm();

		/// <summary>
		/// Creates an IEddEditDisplayButton object implementation.
		/// </summary>
		/// <returns>An IEddEditDisplayButton object implementation.</returns>
		IEddEditDisplayButton CreateEddEditDisplayButton();

		/// <summary>
		/// Creates an IEddEditDisplayForm object implementation.
		/// </summary>
		/// <returns>An IEddEditDisplayForm object implementation.</returns>
		IEddEditDisplayForm CreateEddEditDisplayForm();

		/// <summary>
		/// Creates an IEddMenuBarControl object implementation.
		/// </summary>
		/// <returns>An IEddMenuBarControl object implementation.</returns>
		IEddMenuBarControl CreateEddMenuBarControl();

		/// <summary>
		/// Creates an IEddMenuButton object implementation.
		/// </summary>
		/// <returns>An IEddMenuButton object implementation.</returns>
		IEddMenuButton CreateEddMenuButton();

		/// <summary>
		/// Creates an IEddMenuGroupBox object implementation.
		/// </summary>
		/// <returns>An IEddMenuGroupBox object implementation.</returns>
		IEddMenuGroupBox CreateEddMenuGroupBox();

		/// <summary>
		/// Creates an IEddMenuPanel object implementation.
		/// </summary>
		/// <returns>An IEddMenuPanel object implementation.</returns>
		IEddMenuPanel CreateEddMenuPanel();

		/// <summary>
		/// Creates an IEddMenuTabControl object implementation.
		/// </summary>
		/// <returns>An IEddMenuTabControl object implementation.</returns>
		IEddMenuTabControl CreateEddMenuTabControl();

		/// <summary>
		/// Creates an IEddMenuTabPage object implementation.
		/// </summary>
		/// <returns>An IEddMenuTabPage object implementation.</returns>
		IEddMenuTabPage CreateEddMenuTabPage();

		/// <summary>
		/// Creates an IEddStaticText object implementation.
		/// </summary>
		/// <returns>An IEddStaticText object implementation.</returns>
		IEddStaticText CreateEddStaticText();

		/// <summary>
		/// Creates an IGuiPluginHost object implementation.
		/// </summary>
		/// <returns>An IGuiPluginHost object implementation.</returns>
		IGuiPluginHost CreatePluginHost();

		/// <summary>
		/// Creates an IGuiPanel object implementation.
		/// </summary>
		/// <returns>An IGuiPanel object implementation.</returns>
		IGuiPanel CreatePanel();

		/// <summary>
		/// Creates an IGuiSplitter object implementation.
		/// </summary>
		/// <returns>An IGuiSplitter object implementation.</returns>
		IGuiSplitter CreateSplitter();

		/// <summary>
		/// Creates an IGuiButton object implementation.
		/// </summary>
		/// <returns>An IGuiButton object implementation.</returns>
		IGuiButton CreateButton();

		/// <summary>
		/// Creates an IGuiPictureBox object implementation.
		/// </summary>
		/// <returns>An IGuiPictureBox object implementation.</returns>
		IGuiPictureBox CreatePictureBox();

		/// <summary>
		/// Creates a selected parameter marker object implementation.
		/// </summary>
		/// <returns>An IGuiPictureBox object implementation.</returns>
		IGuiPictureBox CreateSelectedParameterMarker();

		/// <summary>
		/// Creates an IGuiLabel object implementation.
		/// </summary>
		/// <returns>An IGuiLabel object implementation.</returns>
		IGuiLabel CreateLabel();

		/// <summary>
		/// Creates a tab page navigator.
		/// </summary>
		IGuiTabControlPagesNavigator CreateTabControlPagesNavigator();
		/// <summary>
		/// Creates a wizard navigator.
		/// </summary>
		IGuiTabControlPagesNavigator CreateWizardPagesNavigator();

		/// <summary>
		/// Gets IDtmOnlineprotector object implementation.
		/// </summary>
		/// <returns>An IDtmOnlineProtector object implementation</returns>
		IDtmOnlineProtector CreateDtmOnlineProtector();
	}
}

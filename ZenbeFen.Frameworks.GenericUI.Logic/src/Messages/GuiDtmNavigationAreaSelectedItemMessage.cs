using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
  #region Class: GuiDtmNavigationAreaSelectedItemMessage


  /// <summary>
  /// Message that reports a selection in a navigation tree.
  /// </summary>
  public class GuiDtmNavigationAreaSelectedItemMessage: GuiMessageBase, IGuiDtmNavigationAreaSelectedItemMessage
  {

    #region Public Methods, Properties and Events

    private readonly IDtmNavigationTree _SelectedNavigationTree;
    private readonly IEddManagedItem _SelectedItem;


    /// <summary>
    /// Constructor
    /// <param name="source">The instance of the component that is responsible for sending the message.</param>
    /// <param name="selectedNavigationTree">Refernce to the IDtmNavigationTree that is responsible for displaying the navigation tree with all its items.</param>
    /// <param name="selectedItem">Reference to the selected item. When using keyboard focus change, this parameter may not be available yet and has to be sent later using the appropriate message.</param>
    /// </summary>
    public GuiDtmNavigationAreaSelectedItemMessage(IGuiInteractionClient source, IDtmNavigationTree selectedNavigationTree, IEddManagedItem selectedItem) : base(source)
    {
        // A selected item makes sense only together with the tree that shows it. A null item with
        // a null tree is allowed, because on a keyboard focus change the item may follow later.
        DbC.Require(this, (selectedItem == null) || (selectedNavigationTree != null),  "The 'selectedNavigationTree' must be initialized too when the 'selectedItem' is initialized.");	
		
		_SelectedNavigationTree = selectedNavigationTree;
      _SelectedItem = selectedItem;
    }

    /// <summary>
    /// This property provides the currently selected navigation tree.
    /// </summary>
    public IDtmNavigationTree SelectedNavigationTree
    {
      get
      {
        return _SelectedNavigationTree;
      }
    }

    /// <summary>
    /// This property provides the currently selected item.
    /// </summary>
    public IEddManagedItem SelectedItem
    {
      get
      {
        return _SelectedItem;
      }
    }


        #endregion
  }
  #endregion

}

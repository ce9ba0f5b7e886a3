/*
 * Runs the logic side of a DTM toolbar. It wraps a presentation control that implements
 * IDtmToolBar, forwards that control's properties and events, and reacts to GUI messages that
 * read, add or remove bar items, insert special items in priority order, or toggle
 * navigation-related buttons. Toolbar contents come either from the ToolBarItems section of the
 * global configuration, parsed into combo boxes, function buttons and special buttons, or from a
 * named menu handled by a lazily created content manager. Function buttons are tied to DTM
 * functions, so their state follows function change events, and the current user role gates combo
 * boxes and overall enabling. User-change tracking begins in OnInitialized, and Dispose removes
 * the event subscriptions.
 */
using System;
using System.Collections;
using System.Drawing;

using ZenbeFen.Frameworks.Configuration;
using CoDIA.Infrastructure.Commands;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;

using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	/// <summary>
	/// Message handling and configuration parsing live here, while every IDtmToolBar member is
	/// delegated to _Control.
	/// </summary>
	public class DtmToolBarLogic : GuiInteractiveDataComponent, IDtmToolBar
	{
		// Fields
		private readonly IDtmToolBar                    _Control;
		/// <summary>
		/// Holds the DtmFunctionButton wrappers, which are looked up by function id when a function
		/// reports a change.
		/// </summary>
		private DtmFunctions                            _DtmFunctions;
		/// <summary>
		/// Created on first access of the DtmToolBarContentManager property and disposed in
		/// Dispose.
		/// </summary>
		private DtmToolBarContentManager                _DtmToolBarContentManager;
		/// <summary>
		/// Maps each wired function button to its IDtmFunction, so EnableItems can use the
		/// function's own enabled state instead of forcing true. It is set to null on dispose.
		/// </summary>
		private Hashtable                               _ButtonFunction;
        /// <summary>
        /// Role of the current user. It stays UNKNOWN until OnInitialized reads it and is refreshed
        /// on every user change. UNKNOWN disables all items, and View disables combo boxes.
        /// </summary>
        private DtmUserRole                             _DtmUserRole;
        /// <summary>
        /// Guards the one-time part of Dispose, so handler removal and clearing the table run only
        /// once.
        /// </summary>
        private bool                                    _disposed;

		/// <summary>
		/// Log source for the static parsing helpers, which have no instance to pass.
		/// </summary>
		static private System.Type                      s_MyType 
			    = typeof(DtmToolBarLogic);

		#region Definitions and helper methods for Parsing Device Configuration Tables

		/// <summary>
		/// Key names and values expected in the ToolBarItems configuration section. ItemType
		/// selects ComboBox, FunctionButton or SpecialButton, and SpecialButton entries name one of
		/// the Actions.
		/// </summary>
		private sealed class ToolBarParserNames
		{
			private ToolBarParserNames()
			{
			}
			public static readonly string ToolBarItems                        = @"ToolBarItems";

			public static readonly string BeginGroup                          = @"BeginGroup";
			public static readonly string ItemType                            = @"ItemType";

			public static readonly string ComboBox                            = @"ComboBox";
			public static readonly string Parameter                           = @"Parameter";

			public static readonly string FunctionButton                      = @"FunctionButton";
			public static readonly string Function                            = @"Function";
			
			// Button Images are extracted from Resource Locations
			public static readonly string IconResourceNamespace               = @"IconResourceNamespace";
			public static readonly string IconResourceId                      = @"IconResourceId";
			public static readonly string IconResourceGUID                    = @"IconResourceGUID";
			public static readonly string ParameterLabel                      = @"ParameterLabel";

			public static readonly string SpecialButton                       = @"SpecialButton";
			public static readonly string Action                              = @"Action";
			/// <summary>
			/// Allowed values of the Action key; AppendSpecialButton compares against them by exact
			/// string equality.
			/// </summary>
			public sealed class Actions
			{
				private Actions()
				{
				}
				public static readonly string ShowDtmHelp                   = @"ShowDtmHelp";
				public static readonly string ShowDeviceHelp                = @"ShowDeviceHelp";
				public static readonly string ToggleIdentificationArea      = @"ToggleIdentificationArea";
				public static readonly string ToggleNavigationArea          = @"ToggleNavigationArea";
				public static readonly string ToggleDisplayAreaImages       = @"ToggleDisplayAreaImages";
			}
		}

		/// <summary>
		/// Builds the button image reference from the three icon keys. All three must be non-empty;
		/// if any is missing, the method falls back to a predefined image. With mandatory false,
		/// the missing keys are not logged one by one, and only the warning below is written.
		/// </summary>
		private LocalizedImage ExtractImage(Section toolBarItem, bool mandatory)
		{
			// Parsing is not robust. It will fall down, when some data are missing.
			string nameSpace = ExtractStringValue(toolBarItem, ToolBarParserNames.IconResourceNamespace, mandatory);
			string id        = ExtractStringValue(toolBarItem, ToolBarParserNames.IconResourceId,        mandatory);
			string guid      = ExtractStringValue(toolBarItem, ToolBarParserNames.IconResourceGUID,      mandatory);
			LocalizedImage image;
			if (nameSpace != string.Empty && id != string.Empty && guid != string.Empty)
			{
				image = new LocalizedImage(nameSpace, id, guid);
			}
			else
			{
				// Expected Image comes from Resource Location, but was not defined correctly: use predefined image instead
				Log.Warn(s_MyType, "Cannot extract button image. Using predefined instead");
				image = GuiResources.Images.DtmNavigationTree.WizardNode;
			}
			return image;
		}

		/// <summary>
		/// Basic parse method to read toolbar configuration structure
		/// </summary>
		/// <param name="toolBarItem">configuration section item</param>
		/// <param name="entityName">name of configuration value</param>
		/// <param name="mandatory"></param>
		/// <returns>configuration toolbar string value</returns>
		static private string ExtractStringValue(Section toolBarItem, string entityName, bool mandatory)
		{
			// A key that is absent or is not a ValueItem yields an empty string. An error is
			// logged only when the key is mandatory, so callers must check for empty themselves.
			string retValue = string.Empty;
			ValueItem valItem = toolBarItem[entityName] as ValueItem;
			if (valItem != null)
			{
				// The value is cast directly, so a value that is not a string throws here instead
				// of returning empty.
				retValue = (string)valItem.Value;
			}
			else if (mandatory)
			{
				Log.Error(s_MyType, string.Format("Expected that section {0}, contains '{1}' of type ValueItem", toolBarItem.Name, entityName));
			}
			return retValue;
		}

		/// <summary>
		/// Return toolbar boolean configuration value
		/// </summary>
		/// <param name="toolBarItem">configuration section item</param>
		/// <param name="entityName">name of configuration value</param>
		/// <param name="mandatoryAttribute"></param>
		/// <returns>configuration toolbar boolean value</returns>
		static private bool ExtractBooleanValue(Section toolBarItem, string entityName, bool mandatoryAttribute)
		{
			// Missing or non-ValueItem keys read as false, which is why optional flags such as
			// BeginGroup default to false.
			bool retValue = false;
			ValueItem valItem = toolBarItem[entityName] as ValueItem;
			if (valItem != null)
			{
				// Unboxing requires the stored value to be a bool; any other type throws.
				retValue = (bool)valItem.Value;
			}
			else if (mandatoryAttribute)
			{
				Log.Error(s_MyType, string.Format("Expected that section {0}, contains '{1}' of type ValueItem", toolBarItem.Name, entityName));
			}
			return retValue;
		}

		#endregion Definitions and helper methods for Parsing Device Configuration Tables

		#region Construction / Initialization / Finalization

		/// <summary>
		/// Only the control and local state are wired here. Reading the user role and subscribing
		/// to user changes happen in OnInitialized instead.
		/// </summary>
		public DtmToolBarLogic(IDtmToolBar control)
		{
			DbC.RequireParameterNotNull(this,control);
			_Control = control;
			_DtmFunctions = new DtmFunctions();
			// EnabledChanged forwards to the control's event, so this handler fires when the
			// presentation control changes its Enabled state.
			this.EnabledChanged += new EventHandler(DtmToolBarLogic_EnabledChanged);
            _ButtonFunction                 = new Hashtable();
			_DtmUserRole                    = DtmUserRole.UNKNOWN;                     ;
            _disposed                       = false;
		}

        /// <summary>
        /// Target glyph height in pixels, set from the Height configuration entry. A value of 0
        /// leaves images unscaled in CreateNormedPicture.
        /// </summary>
        private int _ToolbarHeigth = 0;

		// Called when the component is completely initialized.
		protected override void OnInitialized()
		{
			// DtmBridge and its DtmInfo must be available at this point. The role read here is the
			// starting value for combo box enabling and for EnableItems.
			_DtmUserRole = this.DtmBridge.DtmInfo.User.UserRole;
			// This subscription is removed in Dispose only while the bridge is still alive.
			this.DtmBridge.DtmInfo.UserChanged += new EventHandler(OnUserChanged);
			base.OnInitialized();
		}

		// Called when the component is disposed.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// release owned components
				if (_DtmToolBarContentManager != null)
				{
					// The content manager is owned by this instance, so it is disposed and the
					// field cleared.
					_DtmToolBarContentManager.Dispose();
					_DtmToolBarContentManager = null;
				}

				if (!_disposed)
				{
					// A new delegate with the same target and method removes the earlier
					// subscription, because delegate removal compares target and method.
					this.EnabledChanged               -= new EventHandler(DtmToolBarLogic_EnabledChanged);
                    _ButtonFunction                    = null;
				}

                // If the bridge is already gone, the UserChanged handler is not removed, but
                // OnUserChanged returns early in that case.
                if (!this.IsDtmBridgeNullOrDisposed())
                {
                    IDtmInfo dtmInfo = this.DtmBridge.DtmInfo;
                    if (dtmInfo != null)
                    {
                        dtmInfo.UserChanged -= new EventHandler(OnUserChanged);
                    }
                }

				_disposed                         = true;
			}
			base.Dispose(disposing);
		}
		#endregion Construction / Initialization / Finalization

		#region Override of GuiLogic

		// Returns the control interface to present the message origins as interaction client.
		protected override IGuiInteractionClient InteractionClient
		{
			// Used both as the owner passed to the go-home item factory and, in ReceiveMessage, to
			// recognise messages that this toolbar's own control sent.
			get { return this.Control; }
		}

		// Processes the received message. 
		public override void ReceiveMessage(IGuiMessage message)
		{
			// only act on messages from others
			if (message.Source != this.InteractionClient)
			{
				// handle specific concrete messages
				if (message is IGuiDtmToolBarGetItemsMessage)
				{
					// The first matching message type is handled and the method returns. Messages
					// whose source is this toolbar's own control skip every branch and are not
					// passed to the base class either.
					OnGuiDtmToolBarGetItemsMessage(message as IGuiDtmToolBarGetItemsMessage);
					return;
				}
				if (message is IGuiDtmToolBarAddItemsMessage)
				{
					OnGuiDtmToolBarAddItemsMessage(message as IGuiDtmToolBarAddItemsMessage);
					return;
				}
				if (message is IGuiDtmToolBarRemoveItemsMessage)
				{
					OnGuiDtmToolBarRemoveItemsMessage(message as IGuiDtmToolBarRemoveItemsMessage);
					return;
				}
				if (message is GuiDtmToolBarAddSpecialItemMessage)
				{
					OnGuiDtmToolBarAddSpecialItemMessage(message as GuiDtmToolBarAddSpecialItemMessage);
					return;
				}

				if (message is IGuiDtmNavigationAreaToggleVisibilityMessage)
				{
					OnGuiDtmNavigationAreaToggleVisibilityMessage(message as IGuiDtmNavigationAreaToggleVisibilityMessage);
					return;
				}
				if (message is GuiDtmToolBarAddItemsFromConfigurationMessage)
				{
					// The whole ToolBarItems section is re-read each time this message arrives.
					AddItemsFromConfiguration();
					return;
				}
				if (message is GuiDtmToolBarAddItemsFromMenuMessage)
				{
					GuiDtmToolBarAddItemsFromMenuMessage msg = message as GuiDtmToolBarAddItemsFromMenuMessage;
					AddItemsFromMenu(msg.ToolBarMenuName, msg.ToolBarMenuAccessType);
					return;
				}

				// all other messages are handled by base class
				base.ReceiveMessage(message);
			}
		}

		#endregion Override of GuiLogic

		#region Properties that call the presentation container
		// Name property (IGuiControl)
		public string Name
		{
			// Every member in this region delegates to the control, so the logic keeps no copy of
			// name, enabled or visible state.
			get { return this.Control.Name; }
			set { this.Control.Name = value; }
		}

		// Click event (IGuiControl)
		public event EventHandler Click
		{
			// Handlers are attached to the control's own event and are not stored here.
			add { this.Control.Click += value; }
			remove { this.Control.Click -= value; }
		}


		// Enabled property (IGuiControl)
		public bool Enabled
		{
			get { return this.Control.Enabled; }
			set { this.Control.Enabled = value; }
		}

		// EnabledChanged event (IGuiControl)
		public event EventHandler EnabledChanged
		{
			add { this.Control.EnabledChanged += value; }
			remove { this.Control.EnabledChanged -= value; }
		}

		// Visible property (IGuiControl)
		public bool Visible
		{
			get { return this.Control.Visible; }
			set { this.Control.Visible = value; }
		}

		// VisibleChanged event (IGuiControl)
		public event EventHandler VisibleChanged
		{
			add { this.Control.VisibleChanged += value; }
			remove { this.Control.VisibleChanged -= value; }
		}


		// BarBehaviour property (IGuiBarControl)
		public GuiBarBehaviour BarBehaviour
		{
			get { return this.Control.BarBehaviour; }
		}

		// Items collection property (IGuiBarControl)
		public GuiBarItemCollection Items
		{
			// This is the control's live collection. The message handlers below change it
			// directly, while the get-items handler hands out a clone.
			get { return this.Control.Items; }
		}

		#endregion Properties that call the presentation container

        /// <summary>
        /// Navigation-area visibility is the AND of these two flags. Each flag is set by its own
        /// message reason, and both start as visible.
        /// </summary>
        private bool _Visible_RootMenuExist      = true;
        private bool _Visible_WizardNotRunning   = true;

		#region Properties and Methods
		/// <summary>
		/// Creates the content manager lazily on first use. Creation requires the component not to
		/// be disposed and the bridge to be present.
		/// </summary>
		protected DtmToolBarContentManager DtmToolBarContentManager
		{
			get
			{
				if (_DtmToolBarContentManager == null)
				{
                    DbC.RequireNotDisposed(this, this.IsDisposed);
					DbC.RequireMemberNotNull(this,this.DtmBridge);
					// The manager receives this toolbar and is then initialized with the bridge
					// before it is returned.
					_DtmToolBarContentManager = new DtmToolBarContentManager(this);
					_DtmToolBarContentManager.Initialize(this.DtmBridge);
				}
				return _DtmToolBarContentManager;
			}
		}

		// Returns the presentation container interface to allow interaction.
		protected IDtmToolBar Control
		{
			get { return _Control; }
		}

		// Responds to the controller's get items message.
		protected virtual void OnGuiDtmToolBarGetItemsMessage(IGuiDtmToolBarGetItemsMessage msg)
		{
			DbC.RequireParameterNotNull(this,msg);

            // The reply is a CloneUnbound copy of the items, not the live collection, and the
            // Ensure check below requires it to be non-null.
            msg.Items = this.Items.CloneUnbound();

			DbC.Ensure(this, msg.Items != null, @"Failed to initialize the IGuiDtmToolBarGetItemsMessage.Items property.");
		}

		// Responds to the controller's add items message.
		protected virtual void OnGuiDtmToolBarAddItemsMessage(IGuiDtmToolBarAddItemsMessage msg)
		{
			DbC.RequireParameterNotNull(this,msg);
			DbC.RequireParameterNotNull(this,msg.Items);
			// Items already present are skipped, so resending a collection that includes existing
			// items appends only the new ones, in their order in msg.Items.
			foreach (IGuiBarItem item in msg.Items)
			{
				if (!Items.Contains(item))
				{
					this.Items.Add(item);
				}
			}
		}

		// Responds to the controller's remove items message.
		protected virtual void OnGuiDtmToolBarRemoveItemsMessage(IGuiDtmToolBarRemoveItemsMessage msg)
		{
			DbC.RequireParameterNotNull(this,msg);
            DbC.RequireParameterNotNull(this, msg.Items);
			foreach (IGuiBarItem kill in msg.Items)
			{
				this.Items.Remove(kill);
			}
		}

		// Responds to the DtmToolBarLogic's add items message.
		protected virtual void OnGuiDtmToolBarAddSpecialItemMessage(GuiDtmToolBarAddSpecialItemMessage msg)
		{
			DbC.RequireParameterNotNull(this,msg);

			IGuiBarItem item = null;
			int insertionIndex = 0;
			// Each supported special type maps to one factory call. The home item optionally takes
			// exactly two arguments, which AddItemsFromConfiguration supplies by splitting a
			// string value on ';'.
			if (msg.SpecialItemType == typeof(IDtmToolBarGotoHomeItem))
			{
				if (msg.Arguments == null)
				{
					item = Items.CreateDtmToolBarGotoHomeItem(this.InteractionClient, null, null);
				}
				else
				{
					DbC.Require(this, msg.Arguments.Length == 2, "Cannot call CreateDtmToolBarGotoHomeItem. Expected Length is 2.");
					item = Items.CreateDtmToolBarGotoHomeItem(this.InteractionClient, msg.Arguments[0], msg.Arguments[1]);
				}
			}
			else if (msg.SpecialItemType == typeof(IDtmToolBarToggleNavigationAreaVisibilityItem))
			{
				item = Items.CreateDtmToolBarToggleNavigationAreaVisibilityItem();
			}
			else if (msg.SpecialItemType == typeof(IDtmToolBarToggleIdentificationAreaVisibilityItem))
			{
				item = Items.CreateDtmToolBarToggleIdentificationAreaVisibilityItem();
			}
			else if (msg.SpecialItemType == typeof(IDtmToolBarToggleDisplayAreaImagesVisibilityItem))
			{
				item = Items.CreateDtmToolBarToggleDisplayAreaImagesVisibilityItem();
			}
			else if (msg.SpecialItemType == typeof(IDtmToolBarShowHelpItem))
			{
				item = Items.CreateDtmToolBarShowHelpItem(HelpOrigin.DTM);
				// The help item always starts a new group when it is added through this message.
				item.BeginGroup = true;
			}
			else
			{
				DbC.Fail(this, String.Format("The GuiDtmToolBarAddSpecialItemMessage contains unsupported item type: {0}.",msg.SpecialItemType));
			}

			// Attempt to order the desired items.  First we check priorties.
			for (int i=0;i<Items.Count;i++)
			{
				if (PriorityOf(item) >= PriorityOf(Items[i]))
				{
					insertionIndex=i+1;
				}
			}

			DbC.Assert(this, item != null, String.Format("Failed to create special DtmToolBar item of type: {0}.",msg.SpecialItemType));
			// The glyph is rescaled to the configured height; with height 0 it is left unchanged.
			item.Glyph = CreateNormedPicture(item.Glyph, _ToolbarHeigth);
			this.Items.Insert(insertionIndex,item);
		}

		// Returns the rendering priority of an item.
		private int PriorityOf(IGuiBarItem button)
		{
			// Special items rank from 0 to 4 in display order; any other non-null item ranks -1.
			int retVal = -1;

			if (button is IDtmToolBarGotoHomeItem)
			{
				retVal = 0;
			}
			else if (button is IDtmToolBarToggleNavigationAreaVisibilityItem)
			{
				retVal = 1;
			}
			else if (button is IDtmToolBarToggleIdentificationAreaVisibilityItem)
			{
				retVal = 2;
			}
			else if (button is IDtmToolBarToggleDisplayAreaImagesVisibilityItem)
			{
				retVal = 3;
			}
			else if (button is IDtmToolBarShowHelpItem)
			{
				retVal = 4;
			}
			else if (button == null)
			{
				DbC.Fail(this, "Cannot get the priority of " + button);
			}

			return retVal;
		}

		// Responds to the controller's navigation area visibility message.
		protected virtual void OnGuiDtmNavigationAreaToggleVisibilityMessage(IGuiDtmNavigationAreaToggleVisibilityMessage msg)
		{
			DbC.RequireParameterNotNull(this,msg);

			DbC.RequireParameterNotNull(this,msg);

			// Only the RootMenuExist and WizardNotRunning reasons change state. The other listed
			// reasons still re-apply the current combined visibility below.
			switch (msg.Reason)
			{
				case eReason.RootMenuExist:
					_Visible_RootMenuExist = msg.NavigationAreaVisible;
					break;
				case eReason.CreateInstance:
				case eReason.Other:
				case eReason.RuleResult:
					break;
				case eReason.WizardNotRunning:
					_Visible_WizardNotRunning = msg.NavigationAreaVisible;
					break;
				default:
					DbC.Fail(this,"Unknown reason: " + msg.Reason);
					break;
			}
			// Example: a RootMenuExist message with false hides the buttons even while the wizard
			// flag is true; both flags must be true to show them.
			bool visible = _Visible_RootMenuExist && _Visible_WizardNotRunning;

			// Only the navigation toggle and go-home buttons follow this visibility; other items
			// are left as they are.
			foreach (IGuiBarItem item in this.Items)
			{
				if (item is IDtmToolBarToggleNavigationAreaVisibilityItem)
				{
					item.Visible = visible ;
				}
				else if (item is IDtmToolBarGotoHomeItem)
				{
					item.Visible = visible ;
				}
			}
		}

		// Add new toolbar items based on menu
		private void AddItemsFromMenu(string toolBarMenuName, EddDataTypes.EddAccessType toolBarMenuAccessType)
		{
			DbC.RequireParameterNotNull(this, toolBarMenuName);
			DbC.RequireParameterNotNull(this, toolBarMenuAccessType);
			// The first use creates the content manager, which then builds toolbar content from
			// the named menu.
			this.DtmToolBarContentManager.SetRootMenuByName(toolBarMenuName, toolBarMenuAccessType);
		}

		// Add new toolbar items based on default contents in configuration file
		public void AddItemsFromConfiguration()
		{
			// Reads ToolBarItems from the global configuration. An absent entry means there are no
			// configured items, and the method returns without logging; an entry that is not a
			// Section is logged as an error.
			Section configurationGlobalSection = (this.DtmBridge.GuiConfiguration as GuiConfigurationBase).GlobalConfigurationSection;
			if (!configurationGlobalSection.Contains(ToolBarParserNames.ToolBarItems)) return;
			ConfigurationEntity toolBarItemsSection   = configurationGlobalSection[ToolBarParserNames.ToolBarItems];
			Section section = toolBarItemsSection as Section;
			if (section == null)
			{
				Log.Error(this, String.Format("Expected that configuration entry '{0}' is Section", ToolBarParserNames.ToolBarItems));
				return;
			}
			AddItemsFromConfiguration(section);
		}

		// Add new toolbar items
		public void AddItemsFromConfiguration(Section section)
		{
			DbC.RequireParameterNotNull(this,section);

			// Starts from a clone of the current items, obtained through a get-items message, and
			// appends the configured items to that clone. At the end the clone is sent back in an
			// add-items message, whose handler skips items already present.
			GuiDtmToolBarGetItemsMessage requestToolBarMsg = new GuiDtmToolBarGetItemsMessage();
			SendMessage(requestToolBarMsg);
			GuiBarItemCollection items = requestToolBarMsg.Items;
			ConfigurationEntity[] itemsList = section.ItemsList;
			// Entries are processed in configuration order, which matters for Height. Only items
			// created before a Height entry are rescaled in this loop, while later items read
			// _ToolbarHeigth when they are built.
			foreach (ConfigurationEntity item in itemsList)
			{
				Section toolBarItem = item as Section;
				if (toolBarItem != null)
				{
					AddTollbarItem(toolBarItem, items);
				}
				//its a value item
				else
				{
					var valueItem = item as ValueItem;
					if (valueItem != null)
					{
                        switch (valueItem.Name)
                        {
                            case "HomeButton":
                                // A Boolean true adds the home item without arguments. A String is
                                // split on ';' and the parts are passed as arguments, and the
                                // special-item handler requires exactly two of them, so the value
                                // must contain exactly one ';'. Other types are ignored.
                                switch (valueItem.TypeCode)
                                {
                                    case TypeCode.Boolean:
                                        if((bool)valueItem.Value)
                                        {
                                            // This goes out as its own message, and the
                                            // special-item handler inserts into Items by priority,
                                            // not into the items collection built here.
                                            SendMessage(new GuiDtmToolBarAddSpecialItemMessage(typeof(IDtmToolBarGotoHomeItem)));
                                        }
                                        break;
                                    case TypeCode.String:
                                        String[] terms = (valueItem.Value as string).Split(';');
                                        SendMessage(new GuiDtmToolBarAddSpecialItemMessage(typeof(IDtmToolBarGotoHomeItem), terms));
                                        break;

                                    default:
                                        break;
                                }
                                break;
                            case "Height":
                                // Convert.ToInt32 accepts numeric values as well as numeric
                                // strings. The new height also applies to every glyph created
                                // after this point.
                                _ToolbarHeigth = Convert.ToInt32(valueItem.Value);
                                for (int i = 0; i < items.Count; i++)
                                {
                                    items[i].Glyph = CreateNormedPicture(items[i].Glyph, _ToolbarHeigth);
                                }
                                break;
                            default:
                                break;
                        }
					}
					else
					{
						Log.Error(this, String.Format("Section '{0}' may contain only sub-sections, but {1} is found"
							, ToolBarParserNames.ToolBarItems
							, item.Name));
					}
				}
			}

			// Now re-add all created items to dtm toolbar.
			{
				GuiDtmToolBarAddItemsMessage addmsg = new GuiDtmToolBarAddItemsMessage(items);
				SendMessage(addmsg);
			}
		}

		// Create Item based on configuration block
		private void AddTollbarItem(Section toolBarItem, GuiBarItemCollection items)
		{
			// ItemType picks the builder for the entry; an unrecognised value ends in DbC.Fail.
			ValueItem vi      = toolBarItem[ToolBarParserNames.ItemType]   as ValueItem;
			string itemType   = (string)vi.Value;

			if (itemType == ToolBarParserNames.ComboBox)
			{
				AppendEddBarComboBoxItem(toolBarItem, items);
				return;
			}
			if (itemType == ToolBarParserNames.FunctionButton)
			{
				AppendFunctionButton(toolBarItem, items);
				return;
			}
			if (itemType == ToolBarParserNames.SpecialButton)
			{
				AppendSpecialButton(toolBarItem, items);
				return;
			}
			DbC.Fail(this,"Unexpected itemType " + vi.Name);
		}

		// Create special toolbar item which refers to a device configuration file
		private void AppendEddBarComboBoxItem(Section toolBarItem, GuiBarItemCollection items)
		{
			// Parameter must be present and must be a ValueItem. If either check fails, an error
			// is logged and the entry is skipped without adding anything.
			if (!toolBarItem.Contains(ToolBarParserNames.Parameter))
			{
				Log.Error(this, "Expected that section contains ValueItem with name " + ToolBarParserNames.Parameter);
				return;
			}
			ValueItem vi = toolBarItem[ToolBarParserNames.Parameter] as ValueItem;
			if (vi == null)
			{
				Log.Error(this, string.Format("Expected that section {0}, contains '{1}' of type ValueItem", toolBarItem.Name, ToolBarParserNames.Parameter));
				return;
			}
			string parameterName  = (string)vi.Value;
			bool beginGroup       = ExtractBooleanValue(toolBarItem,ToolBarParserNames.BeginGroup,false);

			IGuiBarComboBoxItem comboButton =  items.CreateEddComboBoxItem(toolBarItem.Name,parameterName);
			comboButton.BeginGroup = beginGroup;
			items.Add(comboButton);

			// The combo box is enabled only when the toolbar is enabled and the role is neither
			// UNKNOWN nor View, which matches the combo box rule in EnableItems.
			comboButton.Enabled = this.Enabled & !((_DtmUserRole == DtmUserRole.UNKNOWN) | 
				(_DtmUserRole == DtmUserRole.View));
		}

		// Create toolbar item which refers to a function
		private void AppendFunctionButton(Section toolBarItem, GuiBarItemCollection items)
		{
			// An optional ParameterLabel gives the button its text. When it is absent or not a
			// ValueItem, the label stays empty and a button without text is created.
			string label = string.Empty;
			if (!toolBarItem.Contains(ToolBarParserNames.Function))
			{
				Log.Error(this, "Expected that section contains ValueItem with name " + ToolBarParserNames.Function);
				return;
			}
			if (toolBarItem.Contains(ToolBarParserNames.ParameterLabel))
			{
				if (!(toolBarItem[ToolBarParserNames.ParameterLabel] as ValueItem is ValueItem))
				{
					Log.Error(this, string.Format("Expected that section {0}, contains '{1}' of type ValueItem", toolBarItem.Name, ToolBarParserNames.ParameterLabel));
				}
				else
				{
					ValueItem vi = toolBarItem[ToolBarParserNames.ParameterLabel] as ValueItem;
					label = (string)vi.Value;
				}
			}
			// Function is mandatory. The image keys are optional and fall back to a predefined
			// image through ExtractImage.
			string Function   = ExtractStringValue (toolBarItem, ToolBarParserNames.Function,             true);
			bool beginGroup   = ExtractBooleanValue(toolBarItem, ToolBarParserNames.BeginGroup,            false);
			// Attributes below may not be defined
			LocalizedImage ButtonImage = ExtractImage(toolBarItem, false);

			IGuiBarButtonItem button;
			if (label == string.Empty)
			{
				button = items.CreateButtonItem(Function);
			}
			else
			{
				button = items.CreateButtonItemWithText(Function, label);
			}
			button.BeginGroup       = beginGroup;
			button.TextVisible      = true;
			// The LocalizedImage is resolved through the bridge's resource manager before it is
			// scaled.
			button.Glyph            = CreateNormedPicture(this.DtmBridge.ResourceManager.GetImage(ButtonImage), _ToolbarHeigth);
			button.Visible          = true;
			button.Tooltip          = Function;
			button.TextVisible		= true;
			items.Add(button);

			// Only buttons whose function the bridge knows are wired for updates. Other buttons
			// keep their configured state, and EnableItems treats them as plain items that get
			// enabled.
			IDtmFunction dtmFunction = this.DtmBridge.DtmFunction(Function);
			if (dtmFunction != null)
            {
                DtmFunctionButton dfb = new DtmFunctionButton(this.DtmBridge, button, Function);
				// FunctionChanged is routed to OnFunctionAttibuteChanged, which finds the wrapper
				// appended below by its function id.
				dtmFunction.FunctionChanged += new EventHandler(this.OnFunctionAttibuteChanged);
				_DtmFunctions.Append(dfb);
				// This mapping lets EnableItems restore the function's own enabled state for this
				// button.
				_ButtonFunction.Add(button,dtmFunction);
			}
		}

		// Scale the image to the given height, keeping its aspect ratio
		private Image CreateNormedPicture(Image image, int height)
		{
			// Returns the original image when height is 0 or less; otherwise the width is scaled
			// by the same factor as the height. Example: a 32x16 image with height 24 gives a
			// scale of 1.5 and a new 48x24 bitmap.
			Image nimage = image;
			if (height > 0)
			{
				double scale = ((double)height) / image.Height;
				nimage = new Bitmap(image, (int)(image.Width * scale), height);
			}
			return nimage;
		}

		// Create special toolbar item (not defined in DTM configuration file)
		private void AppendSpecialButton(Section toolBarItem, GuiBarItemCollection items)
		{
			// Action must be present. Each known action builds one item, copies BeginGroup and the
			// toolbar's Enabled state onto it, and appends it to the passed collection. An unknown
			// action ends in DbC.Fail.
			if (!toolBarItem.Contains(ToolBarParserNames.Action))
			{
				Log.Error(this, "Expected that section contains ValueItem with name " + ToolBarParserNames.Action);
				return;
			}
			bool beginGroup       = ExtractBooleanValue(toolBarItem,ToolBarParserNames.BeginGroup,false);

			string action = ExtractStringValue(toolBarItem, ToolBarParserNames.Action, true);

			if (action == ToolBarParserNames.Actions.ShowDtmHelp)
			{
				IDtmToolBarShowHelpItem helpButton = items.CreateDtmToolBarShowHelpItem(HelpOrigin.DTM);
				helpButton.Glyph        = CreateNormedPicture(helpButton.Glyph, _ToolbarHeigth);
				helpButton.BeginGroup = beginGroup;
				items.Add(helpButton);
				helpButton.Enabled = this.Enabled;
				return;
			}
			if (action== ToolBarParserNames.Actions.ShowDeviceHelp)
			{
				IDtmToolBarShowHelpItem helpButton = items.CreateDtmToolBarShowHelpItem(HelpOrigin.Device);
				helpButton.Glyph        = CreateNormedPicture(helpButton.Glyph, _ToolbarHeigth);
				helpButton.BeginGroup   = beginGroup;
				items.Add(helpButton);
				helpButton.Enabled = this.Enabled;
				return;
			}
			if (action== ToolBarParserNames.Actions.ToggleIdentificationArea)
			{
				// The toggle items are created through the toolbar's own Items factory but are
				// added to the passed collection, like the help items.
				IGuiBarItem toggleButton = this.Items.CreateDtmToolBarToggleIdentificationAreaVisibilityItem();
				toggleButton.Glyph        = CreateNormedPicture(toggleButton.Glyph, _ToolbarHeigth);
				toggleButton.BeginGroup   = beginGroup;
				items.Add(toggleButton);
				toggleButton.Enabled = this.Enabled;
				return;
			}
			if (action== ToolBarParserNames.Actions.ToggleNavigationArea)
			{
				IGuiBarItem toggleButton =this.Items.CreateDtmToolBarToggleNavigationAreaVisibilityItem();
				toggleButton.Glyph        = CreateNormedPicture(toggleButton.Glyph, _ToolbarHeigth);
				toggleButton.BeginGroup   = beginGroup;
				items.Add(toggleButton);
				toggleButton.Enabled = this.Enabled;
				return;
				}
			if (action== ToolBarParserNames.Actions.ToggleDisplayAreaImages)
			{
				IGuiBarItem toggleButton =this.Items.CreateDtmToolBarToggleDisplayAreaImagesVisibilityItem();
				toggleButton.Glyph        = CreateNormedPicture(toggleButton.Glyph, _ToolbarHeigth);
				toggleButton.BeginGroup   = beginGroup;
				items.Add(toggleButton);
				toggleButton.Enabled = this.Enabled;
				return;
			}
			DbC.Fail(this,"Unexpected button action " + action);
		}

		// Callback function device raises an notification, because some function has changed
		private void OnFunctionAttibuteChanged(object sender, EventArgs e)
		{
			// The sender must be an IDtmFunction whose id was registered by AppendFunctionButton,
			// because the wrapper lookup uses that id.
			IDtmFunction function = sender as IDtmFunction;
			string functionId = function.Id;
			DtmFunctionButton item = _DtmFunctions[functionId];
			// Enabled combines the toolbar's state with the function's, so a disabled toolbar
			// keeps function buttons disabled even when the function reports enabled.
			item.Enabled = this.Enabled & function.IsEnabled;
			item.Visible = function.IsVisible;
			item.Tooltip = function.Text;
			// A null image keeps the existing one.
			if (function.Image != null)
            {
                item.Image = CreateNormedPicture(function.Image, _ToolbarHeigth);
			}
		}

		// Callback function when user is changed
		private void OnUserChanged(object sender, EventArgs e)
		{
            // Returns early once the bridge is missing or disposed, which also covers events that
            // arrive after Dispose when the subscription could not be removed.
            if (this.IsDtmBridgeNullOrDisposed()) { return; }
			// The cached role is updated first, so EnableItems below uses the new role for combo
			// boxes.
			_DtmUserRole = this.DtmBridge.DtmInfo.User.UserRole;
			DtmUserRole newAccess   = this.DtmBridge.DtmInfo.User.UserRole;
			// An UNKNOWN role or a disabled toolbar disables every item. Any other role, including
			// View, goes through EnableItems, which disables only combo boxes for View.
			if (newAccess == DtmUserRole.UNKNOWN || !this.Enabled) 
			{
				DisableItems();
			} 
			else 
			{
				EnableItems();
			}
		}

		// Event callback if DtmToolBarLogic consider that DtmToolBar changes is Enabled property	
		private void DtmToolBarLogic_EnabledChanged(object sender, System.EventArgs e) 
		{
			// Role is checked before Enabled, so an UNKNOWN user keeps all items disabled even
			// when the control becomes enabled.
			if (_DtmUserRole == DtmUserRole.UNKNOWN)
			{
				DisableItems();
			}
			else if(this.Enabled)
			{
				EnableItems();
			}
			else
			{
				DisableItems();
			}
		}

		// Insensitive / disable all items
		private void DisableItems() 
		{
			// Disables every item, including special and function buttons, whatever the role.
			for(int i=0;i<this.Items.Count;i++) 
			{
				IGuiBarItem item = this.Items[i];
				item.Enabled = false;
			}
		}

		// Sensitive / enable all items - stateful items different from item.Enabled = true
		private void EnableItems() 
		{
			for(int i=0;i<this.Items.Count;i++) 
			{
				IGuiBarItem item = this.Items[i];
				// Function buttons take their function's enabled state. The null check covers
				// calls after Dispose has cleared the table; in that case every item is handled as
				// an ordinary one.
				if (_ButtonFunction != null && _ButtonFunction.ContainsKey(item)) 
				{	
					IDtmFunction dtmFunction = _ButtonFunction[item] as IDtmFunction;
					if (dtmFunction != null) item.Enabled = dtmFunction.IsEnabled;
				}	
				else 
				{
					// Combo boxes follow the role rule, and all other items are simply enabled.
					if(item is IGuiBarComboBoxItem)  
					{
						switch(_DtmUserRole) 
						{
							case DtmUserRole.UNKNOWN:
							case DtmUserRole.View:
								item.Enabled = false;
								break;
							default:
								item.Enabled = true;
								break;
						}
					} 
					else 
					{
						item.Enabled = true;
					}
				}
			}
		}
		#endregion Properties and Methods

        #region IDisposable Support
        private bool IsDtmBridgeNullOrDisposed()
        {
            // Treats a missing bridge and a disposed bridge alike, so callers can skip bridge
            // access in both cases.
            var result = this.DtmBridge == null || this.DtmBridge.IsDisposed;
            return result;
        }
        #endregion IDisposable Support
	}
}

/*
 * Wraps an identification-area control so that GUI messages and a lazily built content manager
 * decide what it shows. Messages from other sources set the content either by menu name through
 * the content manager or directly with logos and a menu item, or toggle visibility; any other
 * message goes to the base class. The content manager raises events that feed back into Content
 * and the two logo images. The presentation component is built on the first read of
 * ContentPresentation and discarded whenever Content changes. Initialization requires DtmBridge,
 * disables the control while the GUI is locked (if that option is set), and asks the toolbar to
 * add a visibility toggle item.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	public class DtmIdentificationAreaLogic : GuiInteractiveDataComponent, IDtmIdentificationArea
	{
		private readonly IDtmIdentificationArea _Control;
		private IEddManagedMenuItem _Content;
		/// <summary>
		/// Created on demand by the ContentManager property and null until something reads that
		/// property; released by SafeDisposeContentManager.
		/// </summary>
		private DtmIdentificationAreaContentManager _ContentManager;
		/// <summary>
		/// Cached presentation for the current Content; it is built on the first read of
		/// ContentPresentation and is disposed and cleared when Content changes or this object is
		/// disposed.
		/// </summary>
		private IEddMenuPresentationComponent _ContentPresentation;

		public DtmIdentificationAreaLogic( IDtmIdentificationArea control ) : base()
		{
			DbC.RequireParameterNotNull(this, control);

			_Control             = control;
			_Content             = null;
			_ContentPresentation = null;
			_ContentManager      = null;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The manager's three event handlers are removed before it is disposed, so it
				// stops pushing content or logos into this object.
				SafeDisposeContentManager();
				SafeDisposeContentPresentation();

				_Content = null;
			}

			base.Dispose( disposing );
		}

		protected override IGuiInteractionClient InteractionClient
		{
			get { return Control; }
		}

		public override void ReceiveMessage( IGuiMessage message )
		{
			// Messages whose source is this component's own control are dropped entirely,
			// including for the base class, so its own messages do not loop back.
			if( message.Source != InteractionClient )
			{
				if( message is IGuiDtmIdentificationAreaUpdateContentMessage )
				{
					OnGuiDtmIdentificationAreaUpdateContentMessage(message as IGuiDtmIdentificationAreaUpdateContentMessage);
				}
				else if( message is IGuiDtmIdentificationAreaCustomUpdateContentMessage )
				{
					OnGuiDtmIdentificationAreaCustomUpdateContentMessage(message as IGuiDtmIdentificationAreaCustomUpdateContentMessage);
				}
				else if( message is IGuiDtmIdentificationAreaToggleVisibilityMessage )
				{
					OnGuiDtmIdentificationAreaToggleVisibilityMessage(message as IGuiDtmIdentificationAreaToggleVisibilityMessage);
				}
				else
				{
					base.ReceiveMessage(message);
				}
			}
		}

		protected override void OnInitialized()
		{
			InitializeComponent();

			// call the base class
			base.OnInitialized();
		}


		public string Name
		{
			get { return Control.Name; }
			set { Control.Name = value; }
		}

		public event EventHandler Click
		{
			add    { Control.Click += value; }
			remove { Control.Click -= value; }
		}

		public bool Enabled
		{
			get { return Control.Enabled; }
			set { Control.Enabled = value; }
		}

		public event EventHandler EnabledChanged
		{
			add    { Control.EnabledChanged += value; }
			remove { Control.EnabledChanged -= value; }
		}

		public bool Visible
		{
			get { return Control.Visible; }
			set { Control.Visible = value; }
		}

		public event EventHandler VisibleChanged
		{
			add    { Control.VisibleChanged += value; }
			remove { Control.VisibleChanged -= value; }
		}


		public IEddManagedMenuItem Content
		{
			get { return _Content; }
			set
			{
				// Assigning the same reference does nothing and raises no events.
				if( _Content != value )
				{
					OnContentChanging();

					// The manager is kept when the new item belongs to it, which is the case the
					// ContentItemChanged handler relies on; it is dropped when the new value is
					// null or comes from another manager.
					if( (_ContentManager != null) &&
						((value == null) ||
						 (value.Manager != _ContentManager)) )
					{
						SafeDisposeContentManager();
					}

					// The presentation is always discarded here so that the next read of
					// ContentPresentation builds one for the new item.
					SafeDisposeContentPresentation();

					_Content = value;

					OnContentChanged();
				}
			}
		}

		public event EventHandler ContentChanged;

		public void SetContentByName( string contentMenuName, EddAccessType accessType )
		{
			// DtmBridge is needed because the ContentManager getter initializes a new manager with
			// it. Nothing is assigned here: Content changes only when the manager raises
			// ContentItemChanged.
			DbC.RequireMemberNotNull(this, DtmBridge);

			ContentManager.SetRootMenuByName(contentMenuName, accessType);
		}

		public IDtmIdentificationAreaPictureBox LogoLeftSide
		{
			get { return this.Control.LogoLeftSide; }
		}

		public IDtmIdentificationAreaPictureBox LogoRightSide
		{
			get { return this.Control.LogoRightSide; }
		}

		public IEddMenuPresentationComponent ContentPresentation
		{
			get
			{
				// Returns null while Content is null. Otherwise the presentation is created once
				// and initialized with the user interface and then with the bridge, in the same
				// order the content manager uses.
				if( (_ContentPresentation == null) &&
				    (Content != null) )
				{
					DbC.RequireParameterNotNull(this, DtmBridge);

					_ContentPresentation = Content.CreatePresentation() as IEddMenuPresentationComponent;
					// Fails if CreatePresentation returned an object that does not implement
					// IEddMenuPresentationComponent.
					DbC.Assert(this, _ContentPresentation != null, "Failed to create the ContentPresentation component.");

					_ContentPresentation.Initialize(DtmBridge.DtmUserInterface);
					_ContentPresentation.Initialize(DtmBridge);
				}
				return _ContentPresentation;
			}
		}

		public event EventHandler ContentChanging;


		protected IDtmIdentificationArea Control
		{
			get { return _Control; }
		}

		/// <summary>
		/// Called from OnInitialized before the base class's version. It hooks lock-level changes
		/// and syncs once with the current level. It replays ContentChanged for content assigned
		/// before initialization and requests the toolbar toggle item.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			DbC.RequireMemberNotNull(this, DtmBridge);

			// connect concerning other GUI components
			DtmBridge.DtmUserInterface.GuiLockLevelChanged +=
				OnGuiLockLevelChanged;

			// initial synchronization
			OnGuiLockLevelChanged(DtmBridge.DtmUserInterface, EventArgs.Empty);

			// initialize from current state
			if( Content != null )
			{
				OnContentChanged();
			}

			// add toggle button to toolbar
			SendMessage(new GuiDtmToolBarAddSpecialItemMessage(typeof(IDtmToolBarToggleIdentificationAreaVisibilityItem)));
		}

		protected virtual void OnGuiDtmIdentificationAreaUpdateContentMessage( IGuiDtmIdentificationAreaUpdateContentMessage msg )
		{
			DbC.RequireParameterNotNull(this, msg);

			SetContentByName(msg.IdentificationAreaMenuName, msg.IdentificationAreaMenuAccessType);
		}

		protected virtual void OnGuiDtmIdentificationAreaCustomUpdateContentMessage( IGuiDtmIdentificationAreaCustomUpdateContentMessage msg )
		{
			DbC.RequireParameterNotNull(this, msg);

			// A control may lack either picture box, so each side is updated only when it exists.
			// Content is assigned last, so ContentChanging and ContentChanged observers already
			// see the new logos.
			if (LogoLeftSide != null)
			{
				LogoLeftSide.Image = msg.LogoLeftSide;
			}
			if (LogoRightSide != null)
			{
				LogoRightSide.Image = msg.LogoRightSide;
			}

			this.Content = msg.Content;
		}

		protected virtual void OnGuiDtmIdentificationAreaToggleVisibilityMessage( IGuiDtmIdentificationAreaToggleVisibilityMessage msg )
		{
			DbC.RequireParameterNotNull(this, msg);

			Control.Visible = msg.Visible;
		}

		/// <summary>
		/// Override point for a custom manager; the ContentManager getter asserts that the result
		/// is not null.
		/// </summary>
		protected virtual DtmIdentificationAreaContentManager CreateContentManager()
		{
			return new DtmIdentificationAreaContentManager();
		}

		protected virtual void OnContentChanging()
		{
			if( ContentChanging != null )
			{
				// Both content events use the wrapped control as the sender, not this logic
				// object.
				ContentChanging(Control, EventArgs.Empty);
			}
		}

		protected virtual void OnContentChanged()
		{
			if( ContentChanged != null )
			{
				ContentChanged(Control, EventArgs.Empty);
			}
		}

		private DtmIdentificationAreaContentManager ContentManager
		{
			get
			{
				if (_ContentManager == null)
				{
					DbC.RequireMemberNotNull(this, DtmBridge);

					_ContentManager = CreateContentManager();
					DbC.Assert(this, _ContentManager != null, "Failed to initialize the ContentManager property.");
					// The handlers are attached before Initialize, so changes raised during
					// initialization already reach them.
					_ContentManager.ContentItemChanged += OnContentManagerContentItemChanged;
					_ContentManager.LogoLeftSideChanged += OnContentManagerLogoLeftSideChanged;
					_ContentManager.LogoRightSideChanged += OnContentManagerLogoRightSideChanged;
					_ContentManager.Initialize(DtmBridge.DtmUserInterface);
					_ContentManager.Initialize(DtmBridge);
				}
				return _ContentManager;
			}
		}

		private void SafeDisposeContentPresentation()
		{
			if (_ContentPresentation != null)
			{
				_ContentPresentation.Dispose();
				_ContentPresentation = null;
			}
		}

		private void SafeDisposeContentManager()
		{
			if (_ContentManager != null)
			{
				_ContentManager.ContentItemChanged -= OnContentManagerContentItemChanged;
				_ContentManager.LogoLeftSideChanged -= OnContentManagerLogoLeftSideChanged;
				_ContentManager.LogoRightSideChanged -= OnContentManagerLogoRightSideChanged;
                _ContentManager.Dispose();
				_ContentManager = null;
			}
		}

		private void OnContentManagerContentItemChanged( object sender, EventArgs e )
		{
			Content = ContentManager.ContentItem;
		}

		private void OnContentManagerLogoLeftSideChanged( object sender, EventArgs e )
		{
			if (LogoLeftSide != null)
			{
				LogoLeftSide.Image = ContentManager.LogoLeftSide;
			}
		}

		private void OnContentManagerLogoRightSideChanged( object sender, EventArgs e )
		{
			if (LogoRightSide != null)
			{
				LogoRightSide.Image = ContentManager.LogoRightSide;
			}
		}

		private void OnGuiLockLevelChanged( object sender, EventArgs e )
		{
			// The control is left untouched unless LockIdentificationAreaOnDisconnect is enabled
			// in the presentation settings.
			if( !DtmBridge.GuiConfiguration.PresentationSettings.LockIdentificationAreaOnDisconnect )
			{
				// ignore when option is disabled
				return;
			}

			IDtmUserInterface userInterface = sender as IDtmUserInterface;
			if( userInterface == null )
			{
				return;
			}
			if( userInterface.IsDisposed )
			{
				return;
			}

			// The area is enabled only at lock level 0; any nonzero level, such as 1, disables it.
			Control.Enabled = (userInterface.GuiLockLevel == 0);
		}
	}
}

/*
 * Base for navigation-area logic: it routes navigation messages to handlers and combines several
 * inputs into the control's visibility and enabled state. Visibility is the AND of three flags,
 * each set by toggle messages that carry the matching reason. The lock state comes from a counter
 * of lock and unlock messages plus the user interface's GUI lock level. If either is nonzero, the
 * control is disabled and the overridable PerformLockUnlock(bool) is told. Subclasses supply the
 * control, the root menu item, and focus and open-menu handling.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	public abstract class DtmNavigationAreaLogicBase : GuiInteractiveDataComponent
	{
		public override void ReceiveMessage(IGuiMessage message)
		{
			if (message.Source != InteractionClient)
			{
				if (message is IGuiDtmRootMenuMessage)
				{
					OnGuiDtmRootMenuMessage(message as IGuiDtmRootMenuMessage);
				}
				else if (message is IGuiDtmNavigationAreaToggleVisibilityMessage)
				{
					OnGuiDtmNavigationAreaToggleVisibilityMessage(message as IGuiDtmNavigationAreaToggleVisibilityMessage);
				}
				else if (message is GuiDtmNavigationAreaSetFocusMessage)
				{
					OnGuiDtmNavigationAreaSetFocusMessage();
				}
				else if (message is GuiDtmNavigationAreaLockMessage)
				{
					OnGuiDtmNavigationAreaLockMessage(message as GuiDtmNavigationAreaLockMessage);
				}
				else if (message is GuiDtmNavigationAreaOpenMenuMessage)
				{
					OnGuiDtmNavigationAreaOpenMenuMessage(message as GuiDtmNavigationAreaOpenMenuMessage);
				}
				else if (message is GuiDtmGetRootMenuMessage)
				{
					OnGuiDtmGetRootMenuMessage(message as GuiDtmGetRootMenuMessage);
				}
				else
				{
					base.ReceiveMessage(message);
				}
			}
		}

		protected abstract void OnGuiDtmNavigationAreaOpenMenuMessage(GuiDtmNavigationAreaOpenMenuMessage msg);

		protected override void OnInitialized()
		{
			InitializeComponent();

			// call the base class
			base.OnInitialized();
		}

		/// <summary>
		/// Requires DtmBridge. It subscribes to lock-level changes and runs the handler once with
		/// the current user interface, so _GuiLockLevel starts in sync.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			DbC.RequireMemberNotNull(this, DtmBridge );

			// connect concerning other GUI components
			DtmBridge.DtmUserInterface.GuiLockLevelChanged += OnGuiLockLevelChanged;

			// initial synchronization
			OnGuiLockLevelChanged(DtmBridge.DtmUserInterface, EventArgs.Empty);

			base.OnInitialized();
		}

		protected abstract IEddManagedMenuItem RootMenuItem { get; set; }

		protected virtual void OnGuiDtmRootMenuMessage(IGuiDtmRootMenuMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg );

			RootMenuItem = msg.RootMenuItem;
		}

		/// <summary>
		/// _OwnLockLevel counts lock messages minus unlock messages. _GuiLockLevel holds the last
		/// GUI lock level read from the user interface.
		/// </summary>
		private int _OwnLockLevel = 0;
		private int _GuiLockLevel = 0;

		protected abstract IDtmNavigationAreaBase Control { get; }
			  
		protected virtual void OnGuiDtmNavigationAreaToggleVisibilityMessage(IGuiDtmNavigationAreaToggleVisibilityMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg );

			// Each reason owns one flag. For example, RootMenuExist=false hides the area even when
			// SwitchedOn and WizardNotRunning are true, and the area reappears only when that same
			// reason sends true.
			eReason reason = msg.Reason;
			switch (reason)
			{
				case eReason.RootMenuExist:
					_Visible_RootMenuExist = msg.NavigationAreaVisible;
					break;
				case eReason.SwitchedOn:
					_Visible_SwitchedOn = msg.NavigationAreaVisible;
					break;
				case eReason.WizardNotRunning:
					_Visible_WizardNotRunning = msg.NavigationAreaVisible;
					break;
				case eReason.Other:
				// These reasons return before the recomputation below, so the control's visibility
				// stays as those senders left it.
				case eReason.RuleResult:
					// Sent by the navigation tree and the area itself, which set the visibility themselves.
					return;
				default:
					DbC.Fail(this, "Unknown reason: " + reason );
					break;
			}

			Control.Visible = _Visible_RootMenuExist
				&&  _Visible_SwitchedOn
				&& _Visible_WizardNotRunning;
		}

		protected abstract void OnGuiDtmNavigationAreaSetFocusMessage();

		/// <summary>
		/// All three flags start true, so the area stays visible until some reason reports false.
		/// </summary>
		bool _Visible_RootMenuExist = true;
		bool _Visible_SwitchedOn = true;
		bool _Visible_WizardNotRunning = true;

		/// <summary>
		/// Hook for subclasses. It runs after Control.Enabled has been updated and receives the
		/// combined lock state.
		/// </summary>
		protected virtual void PerformLockUnlock(bool isLock)
		{
		}

		private void OnGuiLockLevelChanged(object sender, EventArgs e)
		{
			IDtmUserInterface userInterface = sender as IDtmUserInterface;
			if (userInterface != null
				&& !userInterface.IsDisposed)
			{
				// The level is stored so that later lock messages can recompute the state with the
				// last known GUI level.
				_GuiLockLevel = userInterface.GuiLockLevel;

				PerformLockUnlock();
			}
		}

		private void OnGuiDtmGetRootMenuMessage(GuiDtmGetRootMenuMessage msg)
		{
			// This message is a query: the handler writes the current root menu into it for the
			// sender to read.
			msg.RootMenuItem = RootMenuItem;
		}

		private void OnGuiDtmNavigationAreaLockMessage(GuiDtmNavigationAreaLockMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg );

			if (Log.IsEnabledFor.Info(this))
			{
				Log.Debug(this, string.Format("OnGuiDtmNavigationAreaLockMessage msg.SetLock = {0}, _OwnLockLevel = {1}", msg.SetLock, _OwnLockLevel));
			}

			// The counter is not clamped. For example, lock, lock, unlock leaves 1, and the area
			// stays disabled until a second unlock.
			if (msg.SetLock)
				_OwnLockLevel++;
			else
				_OwnLockLevel--;

			PerformLockUnlock();
		}

		private void PerformLockUnlock()
		{
			// The area is locked if either source is nonzero. For example, GUI level 0 with own
			// level 1 gives isLock true.
			bool isLock = _GuiLockLevel != 0 || _OwnLockLevel != 0;

			if (Log.IsEnabledFor.Info(this))
			{
				Log.Debug(this, string.Format("PerformLockUnlock _GuiLockLevel = {0}, _OwnLockLevel = {1}, isLock = {2}", _GuiLockLevel, _OwnLockLevel, isLock));
			}

			Control.Enabled = !isLock;
			PerformLockUnlock(isLock);
		}

		public string Name
		{
			get { return Control.Name; }
			set { Control.Name = value; }
		}

		public event EventHandler Click
		{
			add { Control.Click += value; }
			remove { Control.Click -= value; }
		}

		public bool Enabled
		{
			get { return Control.Enabled; }
			set { Control.Enabled = value; }
		}

		public event EventHandler EnabledChanged
		{
			add { Control.EnabledChanged += value; }
			remove { Control.EnabledChanged -= value; }
		}

		public bool Visible
		{
			get { return Control.Visible; }
			set { Control.Visible = value; }
		}

		public event EventHandler VisibleChanged
		{
			add { Control.VisibleChanged += value; }
			remove { Control.VisibleChanged -= value; }
		}
	}
}

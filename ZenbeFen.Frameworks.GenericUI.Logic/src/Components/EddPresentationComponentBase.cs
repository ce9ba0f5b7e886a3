using System;
using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	/// <summary>
	/// Base of the presentation components (missing from the folder; written from its subclasses in 014 and
	/// its users in 008). Once initialised with the bridge it runs <see cref="InitializeComponent"/>; a layout
	/// update runs <see cref="OnPerformLayout"/> (not nested: a request made during the layout runs it once
	/// more afterwards). It follows the parameter selected in the navigation (synchronise messages).
	/// </summary>
	public abstract class EddPresentationComponentBase : GuiInteractiveDataComponent, IEddPresentationComponent
	{
		private readonly EddManagedItem _ManagedItem;
		private IEddPresentationComponent _Parent;
		private int _SelectedParameter;
		private bool _PerformingLayout;
		private bool _LayoutRequestedDuringLayout;
		private IGuiLayoutController _LayoutController;

		protected EddPresentationComponentBase()
		{
		}

		protected EddPresentationComponentBase(EddManagedItem managedItem)
		{
			DbC.RequireParameterNotNull(this, managedItem);
			_ManagedItem = managedItem;
		}

		protected abstract void InitializeComponent();

		protected abstract void OnPerformLayout();

		public event EventHandler LayoutChanged;

		public event EventHandler LayoutControllerChanged;

		public virtual IEddManagedItem ManagedItem
		{
			get { return _ManagedItem; }
		}

		public IEddPresentationComponent Parent
		{
			get { return _Parent; }
			set { _Parent = value; }
		}

		/// <summary>The layout controller of the container the component is shown in (008).</summary>
		public IGuiLayoutController LayoutController
		{
			get { return _LayoutController; }
		}

		public void AssignLayoutController(IGuiLayoutController layoutController)
		{
			if (_LayoutController != layoutController)
			{
				_LayoutController = layoutController;
				EventHandler handler = LayoutControllerChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}
		}

		/// <summary>The item id of the parameter selected in the navigation (0: none).</summary>
		public int SelectedParameter
		{
			get { return _SelectedParameter; }
		}

		protected override void OnInitialized()
		{
			InitializeComponent();
			base.OnInitialized();
		}

		public override void ReceiveMessage(IGuiMessage message)
		{
			IGuiDtmNavigationDisplaySynchronizeMessage synchronize = message as IGuiDtmNavigationDisplaySynchronizeMessage;
			if (synchronize != null)
			{
				if (_SelectedParameter != synchronize.SelectedItem)
				{
					_SelectedParameter = synchronize.SelectedItem;
					SelectedParameterChanged();
				}
				return;
			}
			base.ReceiveMessage(message);
		}

		protected virtual void SelectedParameterChanged()
		{
		}

		/// <summary>The managed item with the id, searched in the whole tree of this component's item.</summary>
		public IEddManagedItem FindItem(int itemId)
		{
			IEddManagedItem root = ManagedItem;
			if (root == null) return null;
			while (root.ParentItem != null) root = root.ParentItem;
			return FindItem(root, itemId);
		}

		private static IEddManagedItem FindItem(IEddManagedItem item, int itemId)
		{
			if (item.ItemID == itemId) return item;
			IEddManagedMenuItem menu = item as IEddManagedMenuItem;
			if (menu != null)
			{
				foreach (IEddManagedItem child in menu.ChildItems)
				{
					IEddManagedItem found = FindItem(child, itemId);
					if (found != null) return found;
				}
			}
			return null;
		}

		/// <summary>Runs the layout of the component now.</summary>
		public void RequestLayoutUpdate()
		{
			if (IsDisposed) return;
			if (_PerformingLayout)
			{
				_LayoutRequestedDuringLayout = true;
				return;
			}
			_PerformingLayout = true;
			try
			{
				OnPerformLayout();
				if (_LayoutRequestedDuringLayout && !IsDisposed)
				{
					_LayoutRequestedDuringLayout = false;
					OnPerformLayout();
				}
			}
			finally
			{
				_PerformingLayout = false;
				_LayoutRequestedDuringLayout = false;
			}
		}

		public virtual void RequestLayoutChangedEvent()
		{
			RaiseLayoutChangedEvent();
		}

		protected void RaiseLayoutChangedEvent()
		{
			EventHandler handler = LayoutChanged;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		/// <summary>The name of a control of this component: the item's name and the element's.</summary>
		protected virtual string GetPresentationElementQualifiedName(string presentationElementName)
		{
			string itemName = _ManagedItem != null ? _ManagedItem.ToString() : GetType().Name;
			return itemName + "." + presentationElementName;
		}
	}

	/// <summary>Base of the components that present an entity item.</summary>
	public abstract class EddEntityPresentationComponentBase : EddPresentationComponentBase, IEddEntityPresentationComponent
	{
		protected EddEntityPresentationComponentBase()
		{
		}

		protected EddEntityPresentationComponentBase(EddManagedEntityItem managedItem)
			: base(managedItem)
		{
		}

		protected IEddEntityMenuItem MenuItemInternal
		{
			get { return ManagedItem != null ? ManagedItem.MenuItem as IEddEntityMenuItem : null; }
		}

		/// <summary>Selects the component when the id is its item's; true when selected.</summary>
		public virtual bool SelectComponent(int selectedComponentId)
		{
			return ManagedItem != null && ManagedItem.ItemID == selectedComponentId;
		}
	}

	/// <summary>Presents an EDD chart in the chart control of the control factory.</summary>
	public class EddChartPresentationComponent : EddEntityPresentationComponentBase, IEddChartPresentationComponent
	{
		private IEddChartControl _Chart;

		public EddChartPresentationComponent(EddManagedChartItem managedItem)
			: base(managedItem)
		{
		}

		public IEddChartControl Chart { get { return _Chart; } }

		public EddSize Size { get { return new EddSize(); } }

		public event EventHandler SizeChanged;

		protected override void InitializeComponent()
		{
			_Chart = DtmBridge.GuiControlFactory.CreateEddChartControl();
			_Chart.Name = GetPresentationElementQualifiedName("Chart");
		}

		protected override void OnPerformLayout()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _Chart != null) { _Chart.Dispose(); _Chart = null; }
			base.Dispose(disposing);
		}
	}

	/// <summary>Presents an EDD graph in the graph control of the control factory.</summary>
	public class EddGraphPresentationComponent : EddEntityPresentationComponentBase, IEddGraphPresentationComponent
	{
		private IEddGraphControl _Graph;

		public EddGraphPresentationComponent(EddManagedGraphItem managedItem)
			: base(managedItem)
		{
		}

		public IEddGraphControl Graph { get { return _Graph; } }

		public EddSize Size { get { return new EddSize(); } }

		public event EventHandler SizeChanged;

		protected override void InitializeComponent()
		{
			_Graph = DtmBridge.GuiControlFactory.CreateEddGraphControl();
			_Graph.Name = GetPresentationElementQualifiedName("Graph");
		}

		protected override void OnPerformLayout()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _Graph != null) { _Graph.Dispose(); _Graph = null; }
			base.Dispose(disposing);
		}
	}

	/// <summary>Presents an EDD edit display as a button of the control factory.</summary>
	public class EddEditDisplayPresentationComponent : EddEntityPresentationComponentBase, IEddEditDisplayPresentationComponent
	{
		private IEddEditDisplayButton _Button;

		public EddEditDisplayPresentationComponent(EddManagedEditDisplayItem managedItem)
			: base(managedItem)
		{
		}

		public IEddEditDisplayButton Button { get { return _Button; } }

		protected override void InitializeComponent()
		{
			_Button = DtmBridge.GuiControlFactory.CreateEddEditDisplayButton();
			_Button.Name = GetPresentationElementQualifiedName("Button");
		}

		protected override void OnPerformLayout()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _Button != null) { _Button.Dispose(); _Button = null; }
			base.Dispose(disposing);
		}
	}
}

/*
 * Binds an EDD variable entity to a menu item and to a node in the navigation tree. Entity events
 * for style, unit, display format, enum items and value flow into handlers. These handlers refresh
 * the style helper, or push a freshly formatted value and unit into RelatedTreeNode and skip the
 * write when the text is unchanged. GetVariableValue picks a formatting path by variable type code
 * and runs both on entity changes and when a new tree node is attached. Changes of the navigation
 * tree parent dispose the node and append a new one. The editor value is held separately and
 * announced through an event.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    using System;
    using System.Globalization;

    using ZenbeFen.Frameworks.GenericUI.Core;
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.EddEntities;
    using ZenbeFen.Frameworks.GenericUI.GenericInterfaces;
    using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
    using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    using CoDIA.Infrastructure.DesignByContract;
    using CoDIA.Infrastructure.DesignByContract.Exception;
    using CoDIA.Infrastructure.Logging;

    #region EDD Managed Variable Item
    public class EddManagedVariableItem : EddManagedEntityItem, IEddManagedVariableItem
    {
        public EddManagedVariableItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
        }

        #region EddManagedVariableItemStyleHelper
        /// <summary>
        /// Null if the helper returned by GetStyleHelper is not an
        /// EddManagedVariableItemStyleHelper.
        /// </summary>
        protected internal EddManagedVariableItemStyleHelper StyleHelper
        {
            get { return GetStyleHelper() as EddManagedVariableItemStyleHelper; }
        }

        protected sealed override EddManagedItemStyleHelper CreateStyleHelper()
        {
            return Manager.CreateManagedVariableItemStyleHelper(this);
        }
        #endregion

        protected internal EddManagedMenuItem ParentItemInternal
        {
            get { return (EddManagedMenuItem)ParentItem; }
        }

        #region Related Entity stuff
        /// <summary>
        /// Display format, enum items and value changes share one handler because each of them
        /// feeds into the text built by GetVariableValue.
        /// </summary>
        protected override void SubscribeEntityEvents()
        {
            Entity.StyleChanged += new EventHandler(OnEntityStyleChanged);
            Entity.UnitChanged += new EventHandler(OnEntityUnitChanged);
            Entity.DisplayFormatChanged += new EventHandler(OnEntityVariableValueChanged);
            Entity.EnumItemsChanged += new EventHandler(OnEntityVariableValueChanged);
            Entity.VariableValueChanged += new EventHandler(OnEntityVariableValueChanged);
            base.SubscribeEntityEvents();
        }

        protected override void UnsubscribeEntityEvents()
        {
            // Entity may be null here. Removing a newly created delegate still works because
            // delegates compare equal by target and method.
            if (Entity != null)
            {
                Entity.StyleChanged -= new EventHandler(OnEntityStyleChanged);
                Entity.UnitChanged -= new EventHandler(OnEntityUnitChanged);
                Entity.DisplayFormatChanged -= new EventHandler(OnEntityVariableValueChanged);
                Entity.EnumItemsChanged -= new EventHandler(OnEntityVariableValueChanged);
                Entity.VariableValueChanged -= new EventHandler(OnEntityVariableValueChanged);
            }
            base.UnsubscribeEntityEvents();
        }

        protected sealed override IEddEntity CreateEntity()
        {
            // The new variable is created under the entity of the parent menu item, using this
            // menu item's reference and qualifiers.
            return new EddVariable(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity);
        }

        protected sealed override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.EddVariable;
        }

        private void OnEntityStyleChanged(object sender, EventArgs e)
        {
            // The helper is refreshed before the manager is notified, so handlers of that
            // notification see the updated style and visibility.
            StyleHelper.UpdateStyleAndVisibility();
            Manager.OnNotifyManagedItemStyleChanged(this);
        }

        private void OnEntityUnitChanged(object sender, EventArgs e)
        {
            if (RelatedTreeNode != null && Entity != null)
            {
                string newUnit = Entity.Unit;
                // Case-sensitive comparison under the invariant culture. Only a real change stores
                // the new unit and then re-runs the value refresh for the node.
                if (String.Compare(RelatedTreeNode.Unit, newUnit, false, CultureInfo.InvariantCulture) != 0)
                {
                    RelatedTreeNode.Unit = newUnit;
                    OnEntityVariableValueChanged(sender, e);
                }
            }
        }

        private void OnEntityVariableValueChanged(object sender, EventArgs e)
        {
            if (RelatedTreeNode != null)
            {
                string newValue = GetVariableValue();
                // Writing only on a difference leaves the node untouched when, for example, a
                // display format change yields the same text.
                if (String.Compare(RelatedTreeNode.Value, newValue, false, CultureInfo.InvariantCulture) != 0)
                {
                    RelatedTreeNode.Value = newValue;
                }
            }
        }
        #endregion

        #region Overridables for the Presentation Components
        public sealed override IEddPresentationComponent CreatePresentation()
        {
            // DtmBridge must be set, because the presentation settings are read from its GUI
            // configuration.
            DbC.RequireMemberNotNull(this, DtmBridge);
            EddVariablePresentationComponent presentation = new EddVariablePresentationComponent(this);
            presentation.Settings = DtmBridge.GuiConfiguration.ParameterPresentationSettings;
            presentation.BrowseOnly = Manager.BrowseOnly;
            // EddMlkb is a bit flag in MenuQualifiers. When it is set, the presentation is drawn
            // without a border.
            if (MenuItem != null && (MenuItem.MenuQualifiers & EddMenuQualifiers.EddMlkb) > 0)
            {
                presentation.NoBorder = true;
            }
            return presentation;
        }
        #endregion

        protected internal override void OnRelatedTreeNodeChanged()
        {
            // The base runs first. The newly attached node then gets the current unit and
            // formatted value. Nothing is pushed if there is no node or no entity.
            base.OnRelatedTreeNodeChanged();
            if (RelatedTreeNode != null && Entity != null)
            {
                RelatedTreeNode.Unit = Entity.Unit;
                RelatedTreeNode.Value = GetVariableValue();
            }
        }

        /// <summary>
        /// There are three cases. If the navigation parent's node differs from the parent menu
        /// item's node, the old node is dropped, and this item is appended to the new node if that
        /// parent shows variables. If the two nodes are the same, nothing changes. If there is no
        /// navigation parent or node, any current node is disposed.
        /// </summary>
        protected override void OnItemNavTreeParentChanged()
        {
            if (ItemNavTreeParent != null && ItemNavTreeParent.RelatedTreeNode != null)
            {
                if (ItemNavTreeParent.RelatedTreeNode != ParentItemInternal.RelatedTreeNode)
                {
                    // we've got a new Nav Tree we have to release the current node and create a new one
                    if (RelatedTreeNode != null)
                    {
                        RelatedTreeNode.Dispose();
                        // Cleared after Dispose, so the value and unit handlers, which check for
                        // null, stop writing to the released node.
                        RelatedTreeNode = null;
                    }
                    if (ItemNavTreeParent.DisplayVariablesInNavigationArea)
                    {
                        ItemNavTreeParent.RelatedTreeNode.AppendNode(this);
                    }
                }
            }
            else
            {
                if (RelatedTreeNode != null)
                {
                    RelatedTreeNode.Dispose();
                    RelatedTreeNode = null;
                }
            }
        }

        protected internal override void OnVisibilityChanged()
        {
            // When this item becomes hidden while it is the selected item, matched by ItemID, a
            // message asks the display area to select its first parameter instead.
            if (!ItemVisible && SelectedItem != null && SelectedItem.ItemID == ItemID)
            {
                SendMessage(new GuiDtmDisplayAreaSelectFirstParameter());
            }
        }

        /// <summary>
        /// Returns an empty string when there is no entity. Numeric and enumeration types use the
        /// display format chosen by EddVariableFormat.Select from the presentation settings.
        /// Command types are rendered through the entity's enum items. The remaining listed types
        /// use the plain conversion.
        /// </summary>
        public string GetVariableValue()
        {
            string sFormatedValue = string.Empty;

            var thisEntity = Entity;

            if (thisEntity != null)
            {
                switch (thisEntity.VariableValue.VariableTypeCode)
                {
                    case EddVariableTypeCode.VarInteger:
                    case EddVariableTypeCode.VarFloat:
                    case EddVariableTypeCode.VarDouble:
                    case EddVariableTypeCode.VarEnumerationValues:
                    case EddVariableTypeCode.VarEnumerationValue:
                    case EddVariableTypeCode.VarBitEnumeration:
                    {
                        sFormatedValue = thisEntity.VariableValue.Convert.ToString(EddVariableFormat.Select(thisEntity, DtmBridge.GuiConfiguration.ParameterPresentationSettings));
                    }
                    break;

                    case EddVariableTypeCode.VarCommandConfirm:
                    case EddVariableTypeCode.VarCommandIndicator:
                    case EddVariableTypeCode.VarCommandSelect:
                    {
                        sFormatedValue = thisEntity.VariableValue.Convert.ToString(thisEntity.EnumItems);
                    }
                    break;

                    case EddVariableTypeCode.VarIndex:
                    case EddVariableTypeCode.VarBool:
                    case EddVariableTypeCode.VarString:
                    case EddVariableTypeCode.VarDate:
                    case EddVariableTypeCode.VarTimeDate:
                    case EddVariableTypeCode.VarTimeValue:
                    case EddVariableTypeCode.VarUnsigned8:
                    case EddVariableTypeCode.VarUnsigned16:
                    case EddVariableTypeCode.VarUnsigned24:
                    case EddVariableTypeCode.VarUnsigned32:
                    {
                        sFormatedValue = thisEntity.VariableValue.Convert.ToString();
                    }
                    break;

                    default:
                    {
                        // Unknown type codes still fall back to the plain conversion. The error is
                        // logged only for entities whose name does not end in .Base.
                        if (!Entity.EntityName.EndsWith(".Base"))
                        {
                            Log.Error(this, String.Format("The Entity is of unknown VariableValue type: {0}: {1}.", thisEntity.VariableValue, thisEntity.EntityName));
                        }
                        sFormatedValue = thisEntity.VariableValue.Convert.ToString();
                    }
                    break;
                }
            }

            return sFormatedValue;
        }

        #region IEddManagedVariableItem Members
        public EddVariable Entity
        {
            get { return GetEntity() as EddVariable; }
        }
        #endregion

        #region Editor Value
        /// <summary>
        /// Starts as null and changes only through EditorValueChanged.
        /// </summary>
        object _EditorValue = null;
        public void EditorValueChanged(object value)
        {
            // The != operator on object operands compares references. A different boxed instance
            // of an equal value therefore still counts as a change and raises the event.
            if (_EditorValue != value)
            {
                _EditorValue = value;
                if (OnEditorValueChanged != null)
                {
                    OnEditorValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler OnEditorValueChanged;
        public object EditorValue
        {
            get { return _EditorValue; }
        }
        #endregion
    }
    #endregion
}

/*
 * Shows a static text menu item through a control made by the bridge's control factory, copying
 * text, file name, icon, font and visibility from the menu item. MenuItemChanged copies these
 * values again and requests a layout, and OnPerformLayout refreshes only the text. Visibility
 * combines the menu item's IsVisible with a flag computed from the currently selected parameter,
 * which is recalculated on every selection change. CalculatePath resolves the item's file name for
 * the DTM language, falling back to the default language.
 */
#region

using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using CoDIA.Infrastructure.Logging;
using System.IO;

#endregion

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// A component for simple static text items.
    /// </summary>
    public class EddStaticTextPresentationComponent : EddPresentationComponentBase, IEddStaticTextPresentationComponent
    {
        #region Constructors and Destructor

        /// <summary>Initializes a new instance of the <see cref="EddStaticTextPresentationComponent" /> class.</summary>
        /// <param name="managedItem">The managed item.</param>
        public EddStaticTextPresentationComponent(EddManagedStaticTextItem managedItem)
            : base(managedItem)
        {
            // Starts out true, so the text is visible until a selection change shows that none of
            // the required parameters is selected.
            _VisibilityCorrectParametersSelected = true;
            _StaticText = null;
            // An empty string rather than null, so CalculatePath can run Regex.Replace before
            // CreateStaticText has set the real file name.
            _FileName = string.Empty;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is removed before the control is disposed, so a late MenuItemChanged
                // cannot reach a disposed control.
                UnsubscribeManagedItemEvents();
                if (_StaticText != null)
                {
                    _StaticText.Dispose();
                    _StaticText = null;
                }
            }
            // The base class is disposed last, after this class's own cleanup.
            base.Dispose(disposing);
        }
        #endregion Constructors and Destructor

        #region Initialization & Layout

        /// <summary>
        /// Creates, initializes and adds the controls of the presentation component to the root control <see cref="EddPresentationComponentBase.Element" />.
        /// </summary>
        protected override void InitializeComponent()
        {
            _StaticText = CreateStaticText();
            _StaticText.PresentationComponent = this;
            _StaticText.PreferredMinWidth = DtmBridge.GuiConfiguration.PresentationSettings.StaticTextMinimumWidth;
            ManagedItem.MenuItemChanged += OnMenuItemChanged;
            OnMenuItemChanged(ManagedItem, EventArgs.Empty);
        }
 
        /// <summary>
        /// Performs the layout. 
        /// </summary>
        protected override void OnPerformLayout()
        {
            if (StaticText != null)
            {
                string newText = ManagedItemInternal.MenuItem.Text;
                // The comparison is case-sensitive with invariant culture, so the control's Text
                // is assigned only when the text really differs.
                if (string.Compare(StaticText.Text, newText, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    StaticText.Text = newText;
                }
            }
        }
        #endregion Initialization & Layout

        #region Properties
        /// <summary>
        /// the static text as <see cref="IEddStaticText" />.
        /// </summary>
        public IEddStaticText StaticText
        {
            get
            {
                return _StaticText;
            }
        }

        /// <summary>
        /// Gets the managed item internal.
        /// </summary>
        /// <value>
        /// The managed item internal.
        /// </value>
        protected EddManagedStaticTextItem ManagedItemInternal
        {
            get
            {
                // This is a hard cast, so a ManagedItem of any other type throws
                // InvalidCastException.
                return (EddManagedStaticTextItem)ManagedItem;
            }
        }
        #endregion Properties

        #region Methods
        IEddStaticText CreateStaticText()
        {
            // Requires DtmBridge, because the control comes from its GuiControlFactory.
            DbC.RequireMemberNotNull(this, this.DtmBridge);
            IEddStaticText result = this.DtmBridge.GuiControlFactory.CreateEddStaticText();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.StaticText);
            DbC.RequireParameterNotNull(this, ManagedItemInternal, ManagedItemInternal.MenuItem);
            FontData tempFont = ManagedItemInternal.MenuItem.FontData;
            // Caches the parameter names that control visibility.
            // CalculateVisibilityBecauseOfSelectedParameter compares the selection against this
            // list.
            this._ParameterSelectedForVisibility = ManagedItemInternal.MenuItem.ParameterSelectedForVisibility;
            this._FileName = ManagedItemInternal.MenuItem.FileName;
            result.FileName = this._FileName;
            result.StaticTextIcon = ManagedItemInternal.MenuItem.StaticTextIcon;
            // This first visibility ignores the selection flag, which starts as true, so it
            // matches what UpdateVisibility would compute.
            result.Visible = ManagedItemInternal.MenuItem.IsVisible;
            // A null font is skipped here, whereas OnMenuItemChanged assigns FontData even when it
            // is null.
            if (tempFont != null)
                result.UserFont = tempFont;
            return result;
        }

        private void UnsubscribeManagedItemEvents()
        {
            if (ManagedItem != null)
            {
                ManagedItem.MenuItemChanged -= OnMenuItemChanged;
            }
        }

        /// <summary>
        /// Called when <see cref="IEddManagedItem.MenuItem" />.<see cref="EddMenuItem.Text" /> changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        void OnMenuItemChanged(object sender, EventArgs e)
        {
            // Does nothing until InitializeComponent has created the control.
            if (StaticText != null)
            {
                StaticText.Text = ManagedItemInternal.MenuItem.Text;
                // This sets Visible from the menu item combined with the selection-based
                // visibility.
                UpdateVisibility();
                this._FileName = ManagedItemInternal.MenuItem.FileName;
                StaticText.FileName = this._FileName;
                StaticText.UserFont = ManagedItemInternal.MenuItem.FontData;
                RequestLayoutUpdate();
            }
        }

        /// <summary>
        /// A null or empty list leaves the result true. Otherwise the result is true only when the
        /// selected item is an entity item whose EntityName is in the list. For example, with the
        /// list {"A","B"}, a selected entity named B gives true, and a selection that is not an
        /// entity item gives false.
        /// </summary>
        void CalculateVisibilityBecauseOfSelectedParameter()
        {
            bool result = true;
            if (this._ParameterSelectedForVisibility != null && this._ParameterSelectedForVisibility.Length > 0)
            {
                IEddManagedEntityItem entityItem = FindItem(SelectedParameter) as IEddManagedEntityItem;
                result = false;
                if (entityItem != null && entityItem.Entity != null)
                {
                    string entityName = entityItem.Entity.EntityName;
                    if (this._ParameterSelectedForVisibility != null)
                    {
                        foreach (string s in this._ParameterSelectedForVisibility)
                        {
                            if (entityName == s)
                                result = true;
                        }
                    }
                }
            }
            // Logging and the visibility update happen only when the flag actually changes.
            if (this._VisibilityCorrectParametersSelected != result)
            {
                this._VisibilityCorrectParametersSelected = result;
                Log.Debug(this, "Set _VisibilityCorrectParametersSelected of " + this + " to " + result);
                this.UpdateVisibility();
            }
        }

        /// <summary>
        /// Is called every time the selection changes.
        /// </summary>
        protected override void SelectedParameterChanged()
        {
            this.CalculateVisibilityBecauseOfSelectedParameter();
        }

        /// <summary>
        /// Updates the visibility for the visualization of IEddStaticText.
        /// </summary>
        void UpdateVisibility()
        {
            // Both conditions must hold, so a menu item that is not visible stays hidden whatever
            // the selection.
            this._StaticText.Visible = ManagedItemInternal.MenuItem.IsVisible && this._VisibilityCorrectParametersSelected;
        }

        /// <summary>
        /// Calculate Path for the Visualization of the IEddStaticText
        /// </summary>
        /// <returns>Gives Path back as string</returns>
        public string CalculatePath()
        {
            string result = string.Empty;
            // Returns an empty string when the bridge is missing or disposed, or when private
            // dialogs are not allowed.
            if (this.DtmBridge != null && !this.DtmBridge.IsDisposed && this.DtmBridge.PrivateDialogsAllowed )
            {
                string systemLanguage = this.DtmBridge.DtmInfo.GetLanguageId;
                string defaultLanguage = this.DtmBridge.GuiConfiguration.DtmSettings.DefaultLanguageId.TwoLetterISOLanguageName;
                // Replaces the {LANG} placeholder, in any letter case, with the DTM language id.
                // For example, with language id en, help_{LANG}.txt becomes help_en.txt, which is
                // then passed to LocateFile.
                string newPath = Regex.Replace(_FileName, "\\{LANG}", systemLanguage, RegexOptions.IgnoreCase);
                result = this.DtmBridge.GuiConfiguration.LocateFile(newPath);
                //if the path wasn't found
                if (result == string.Empty || result == null)
                {
                    //try to find the path for the default language.
                    string newDefaultPath = Regex.Replace(_FileName, "\\{LANG}", defaultLanguage, RegexOptions.IgnoreCase);
                    // The second lookup uses the two-letter ISO name of the configured default
                    // language.
                    result = this.DtmBridge.GuiConfiguration.LocateFile(newDefaultPath);
                    if (result == string.Empty || result == null)
                    {
                        // When neither lookup finds the file, only an error is logged, and the
                        // empty or null result is returned as is.
                        Log.Error(this, string.Format("Cannot find file {0} or {1} (default language)", newPath, newDefaultPath));
                    }
                }
            }
            return result;

        }
        #endregion Methods

        #region Members
        private IEddStaticText _StaticText;
        /// <summary>
        /// These are the entity names that make the text visible when one of them is the selected
        /// parameter. A null or empty list means the selection never hides the text.
        /// </summary>
        private string[] _ParameterSelectedForVisibility;
        private string _FileName;
        /// <summary>
        /// The result of the selection check, kept so that UpdateVisibility can combine it with the
        /// menu item's IsVisible.
        /// </summary>
        private bool _VisibilityCorrectParametersSelected;
        #endregion Members

        #region Enums

        private struct PresentationElementName
        {
            #region Constants and Fields
            /// <summary>
            /// Passed to GetPresentationElementQualifiedName to build the static text control's
            /// name.
            /// </summary>
            public static readonly string StaticText = "StaticText";
            #endregion Constants and Fields
        }

        #endregion Enums

    }
}

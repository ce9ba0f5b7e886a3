/*
 * Provides a button-edit search box that starts hidden and, once Initialize receives a bridge,
 * shows a localized search label as its text. Pressing the editor's button disables the box,
 * builds a path array from the current text, raises SearchCompleted with IsFound set to true, then
 * lets the base class handle the press and re-enables the box. RootMenu and SelectedParameter are
 * write-only setters that start as empty strings.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Scripting;
using ZenbeFen.Frameworks.GenericUI.Core.Exceptions;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Events;
using ZenbeFen.Frameworks.GenericUI.Logic.EddServices;
using ZenbeFen.Frameworks.GenericUI.Logic.DrwiRequestResponse;
using ZenbeFen.Frameworks.GenericUI.Logic.Sessions;
using ZenbeFen.Frameworks.GenericUI.Presentation.Commands;
using ZenbeFen.Frameworks.GenericUI.Presentation.Interaction;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.Navigation;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// DtmParameterSearch implements the Search GUI control in the Common Command Area
    /// </summary>
    sealed class DtmParameterSearch : DevExpress.XtraEditors.ButtonEdit
    {
        /// <summary>
        /// Raised once per button press, carrying the path built from the current text.
        /// </summary>
        internal event SearchCompletedHandler SearchCompleted
        {
            add { _EvSearchCompleted += value; }
            remove { _EvSearchCompleted -= value; }
        }

        public string RootMenu
        {
            set
            {
                _RootMenu = value;
            }
        }
        public string SelectedParameter
        {
            set
            {
                _SelectedParameter = value;
            }
        }

        /// <summary>
        /// Stays hidden until a caller sets Visible; Initialize does not show it.
        /// </summary>
        public DtmParameterSearch()
        {
            Visible = false;
            _RootMenu = String.Empty;
            _SelectedParameter = String.Empty;
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            _Bridge = dtmBridge;
            // The bridge must be non-null, since the label text is read from its resource manager.
            Text = _Bridge.ResourceManager.GetString(GuiResources.NavigationArea.SearchLabel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the bridge reference on dispose.
                _Bridge = null;
            }
            base.Dispose(disposing);
        }

        #region "event handler"
        /// <summary>
        /// OnPressButton is called when a user has pressed the search button
        /// </summary>
        /// <param name="buttonInfo"></param>
        protected override void OnPressButton(DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs buttonInfo)
        {
            // The box is disabled while SearchCompleted handlers run and is enabled again after
            // the base class handles the press.
            Enabled = false;
            ArrayList textToSearch = PerformSearch(Text);

            // CopyTo fills from index 0, so with two list entries slots 0 and 1 hold them and slot
            // 2 keeps its default.
            string[] pathToControl = new string[textToSearch.Count + 1];
            textToSearch.CopyTo(pathToControl);
            // Copied to a local so the null check and the call use the same delegate.
            SearchCompletedHandler searchCompleted = _EvSearchCompleted;
            if (searchCompleted != null)
            {
                searchCompleted(this, new SearchCompletedEventArgs(true, pathToControl));
            }

            base.OnPressButton(buttonInfo);
            Enabled = true;
        }
        #endregion

        #region "private methods"
        /// <summary>
        /// Returns a two-entry list: the control's current Text, then the given text; called with
        /// Text, both entries are the same string.
        /// </summary>
        private ArrayList PerformSearch(string textToSearch)
        {
            ArrayList pathToControl = new ArrayList();
            pathToControl.Add(Text);
            pathToControl.Add(textToSearch);

            return pathToControl;
        }
        #endregion

        #region "public note classes"
        /// <summary>
        /// SearchCompletedHandler defines the handler delegate to notify the componten that the search has been completed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">SearchComplretedEventArgs</param>
        internal delegate void SearchCompletedHandler(object sender, SearchCompletedEventArgs args);

        /// <summary>
        /// SearchComplretedEventArgs defines the arguments (status, path to parameter) that will be transmitted to the component.
        /// </summary>
        internal sealed class SearchCompletedEventArgs
        {
            public readonly bool IsFound;
            /// <summary>
            /// Holds the array passed in, not a copy.
            /// </summary>
            public readonly string[] Path;

            public SearchCompletedEventArgs(bool isFound, string[] path)
            {
                IsFound = isFound;
                Path = path;
            }
        }
        #endregion

        #region "private member"
        /// <summary>
        /// Backing delegate for SearchCompleted; null while no handler is attached.
        /// </summary>
        private SearchCompletedHandler _EvSearchCompleted;
        private string _RootMenu;
        private string _SelectedParameter;
        private IDtmBridge _Bridge;
        #endregion
    }
}

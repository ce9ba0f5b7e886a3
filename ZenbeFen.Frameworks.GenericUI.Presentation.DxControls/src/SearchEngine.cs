/*
 * Declares a sealed search type whose only member is a constructor taking a bridge and a search
 * text; constructing it stores neither argument.
 */
using CoDIA.Infrastructure.Scripting;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Logic.EventMapping;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.Logic.Events;
using ZenbeFen.Frameworks.GenericUI.Logic.EddServices;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.DrwiRequestResponse;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Sessions;
using ZenbeFen.Frameworks.GenericUI.Presentation.Commands;
using ZenbeFen.Frameworks.GenericUI.Core.Exceptions;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Sealed class with a single public constructor.
    /// </summary>
    sealed class SearchEngine
    {
        /// <summary>
        /// The constructor body is empty.
        /// </summary>
        public SearchEngine(IDtmBridge bridge, string textToSearch)
        {
        }
    }
}

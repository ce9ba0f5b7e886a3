// The one-click print contracts (the product's EH.OneClickPrint service assembly is not in the
// repository; only this module uses them): the print catalog a module offers the frame, its items
// with their configuration and status, and the catalog and print services with their clients.
using System;
using System.Drawing.Printing;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.AbstractService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;

namespace ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services
{
    /// <summary>
    /// None is the first member and so the value 0, the default a PrintStatus field or array
    /// element holds until it is set; values reach the client inside OneClickPrintStatus through
    /// StatusChangedNotification.
    /// </summary>
    public enum PrintStatus
    {
        None,
        Uninitialized,
        NotSendable,
        Ready,
        InSafeState,
        Queued,
        Printing,
        Printed,
        Completed,
        Aborted,
        Error,
        Success
    }

    /// <summary>
    /// Portrait is 0 and so the default; OneClickPrintConfiguration carries the chosen orientation
    /// for each print item.
    /// </summary>
    public enum PrintPageOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>Identifies a print item of a catalog; equal when made for the same item.</summary>
    public class PrintItemIdentifier
    {
        /// <summary>
        /// Each instance draws a fresh Guid when it is made and the field is readonly, so two
        /// separately made identifiers are unequal, barring a Guid collision; equality holds only
        /// when the same instance is passed around, as OneClickPrintItem does with its PrintItemId.
        /// </summary>
        private readonly Guid _Key = Guid.NewGuid();

        public override bool Equals(object obj)
        {
            PrintItemIdentifier other = obj as PrintItemIdentifier;
            // The as cast yields null for a null argument or any other type, so Equals answers
            // false for those instead of throwing.
            return other != null && other._Key == _Key;
        }

        /// <summary>
        /// Hashes the same Guid that Equals compares, so identifiers that are equal hash alike and
        /// work as Hashtable or Dictionary keys.
        /// </summary>
        public override int GetHashCode() { return _Key.GetHashCode(); }

        /// <summary>
        /// The static object.Equals is used so that null operands do not throw: two nulls are
        /// equal, a null against an instance is not, and otherwise the override above decides.
        /// </summary>
        public static bool operator ==(PrintItemIdentifier a, PrintItemIdentifier b) { return Equals(a, b); }

        public static bool operator !=(PrintItemIdentifier a, PrintItemIdentifier b) { return !Equals(a, b); }
    }

    /// <summary>A handle of an open print catalog; compared by reference.</summary>
    public abstract class OneClickPrintCatalogHandle
    {
    }

    /// <summary>A handle of a running print job; compared by reference.</summary>
    public abstract class OneClickPrintHandle
    {
    }

    /// <summary>
    /// Every print exception in this namespace derives from this class, and it is itself a
    /// CoDIAException, so any of them can be passed as the result parameter of the client methods.
    /// </summary>
    [Serializable]
    public class OneClickPrintException : CoDIAException
    {
        public OneClickPrintException(string message) : base(message) { }

        public OneClickPrintException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class InvalidHandleException : OneClickPrintException
    {
        /// <summary>
        /// The message is fixed, as it is for the other parameterless exceptions below, so callers
        /// tell these cases apart by type rather than by text.
        /// </summary>
        public InvalidHandleException() : base("The handle is invalid.") { }
    }

    [Serializable]
    public class InvalidConfigurationException : OneClickPrintException
    {
        public InvalidConfigurationException(string message) : base(message) { }
    }

    [Serializable]
    public class CatalogAlreadyOpenedException : OneClickPrintException
    {
        public CatalogAlreadyOpenedException() : base("The print catalog is already opened.") { }
    }

    [Serializable]
    public class PrintingBusyException : OneClickPrintException
    {
        public PrintingBusyException() : base("A print job is already running.") { }
    }

    [Serializable]
    public class PrintNotStartedException : OneClickPrintException
    {
        public PrintNotStartedException() : base("No print job is running.") { }
    }

    [Serializable]
    public class PrintCanceledException : OneClickPrintException
    {
        public PrintCanceledException() : base("The print job was canceled.") { }
    }

    [Serializable]
    public class PrintInitializationFailedException : OneClickPrintException
    {
        public PrintInitializationFailedException(string message) : base(message) { }
    }

    [Serializable]
    public class CannotPrintPageException : OneClickPrintException
    {
        public CannotPrintPageException(string message) : base(message) { }

        /// <summary>
        /// Keeps the underlying exception as InnerException, so the cause of a failed page survives
        /// when it is wrapped.
        /// </summary>
        public CannotPrintPageException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService
{
    /// <summary>
    /// Holds the print settings of one item: five independent values, all of which can be changed
    /// after construction.
    /// </summary>
    public class OneClickPrintConfiguration : ICloneable
    {
        public OneClickPrintConfiguration(bool isEnabled, bool isSelected, bool hasColors, bool isPrintable, PrintPageOrientation printPageOrientation)
        {
            IsEnabled = isEnabled;
            IsSelected = isSelected;
            HasColors = hasColors;
            IsPrintable = isPrintable;
            PrintPageOrientation = printPageOrientation;
        }

        public bool IsEnabled { get; set; }

        public bool IsSelected { get; set; }

        public bool HasColors { get; set; }

        public bool IsPrintable { get; set; }

        public PrintPageOrientation PrintPageOrientation { get; set; }

        /// <summary>
        /// MemberwiseClone gives a fully independent copy here because every member is a bool or an
        /// enum; changing the clone leaves the original untouched, and the result must be cast back
        /// from object.
        /// </summary>
        public object Clone() { return MemberwiseClone(); }
    }

    public class OneClickPrintItem
    {
        public OneClickPrintItem(LocalizedString name, LocalizedString description, OneClickPrintConfiguration configuration)
        {
            Name = name;
            Description = description;
            Configuration = configuration;
            // Each new item gets its own identifier, so PrintItemId tells any two items apart.
            PrintItemId = new PrintItemIdentifier();
            // Starts as an empty array rather than null, so callers can loop over it without a
            // null check; the setter is private and only this constructor assigns it.
            Children = new OneClickPrintItem[0];
        }

        public PrintItemIdentifier PrintItemId { get; private set; }

        public LocalizedString Name { get; private set; }

        public LocalizedString Description { get; private set; }

        public OneClickPrintItem[] Children { get; private set; }

        /// <summary>
        /// The only member that can be replaced after construction; the item keeps the reference it
        /// was given, not a copy.
        /// </summary>
        public OneClickPrintConfiguration Configuration { get; set; }
    }

    public class OneClickPrintCatalog
    {
        /// <summary>
        /// The whole catalog is reached through this single root item and its Children.
        /// </summary>
        public OneClickPrintCatalog(OneClickPrintItem rootPrintItem) { RootPrintItem = rootPrintItem; }

        public OneClickPrintItem RootPrintItem { get; private set; }
    }

    public class OneClickPrintStatus
    {
        public OneClickPrintStatus(PrintItemIdentifier printItemId, PrintStatus status)
        {
            PrintItemId = printItemId;
            Status = status;
        }

        public PrintItemIdentifier PrintItemId { get; private set; }

        public PrintStatus Status { get; private set; }
    }

    /// <summary>
    /// Each request takes a caller-chosen requestId; the client interface has one Response method
    /// per request, taking the same requestId and a CoDIAException result. Only OpenCatalogResponse
    /// delivers a OneClickPrintCatalogHandle, the value the other three requests take.
    /// </summary>
    public interface IOneClickPrintCatalogServer : IAbstractServer
    {
        void OpenCatalogRequest(int requestId);

        void CloseCatalogRequest(int requestId, OneClickPrintCatalogHandle handle);

        void ResetStatusRequest(int requestId, OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId);

        void ApplyConfigurationRequest(int requestId, OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration);
    }

    public interface IOneClickPrintCatalogClient : IAbstractClient
    {
        void OpenCatalogResponse(int requestId, CoDIAException result, OneClickPrintCatalogHandle handle);

        void CloseCatalogResponse(int requestId, CoDIAException result);

        void ResetStatusResponse(int requestId, CoDIAException result);

        void ApplyConfigurationResponse(int requestId, CoDIAException result);

        /// <summary>
        /// The notifications carry no requestId: they are tied to a catalog handle rather than to a
        /// request.
        /// </summary>
        void PrintCatalogChangedNotification(OneClickPrintCatalogHandle handle, OneClickPrintCatalog printCatalog);

        void ConfigurationChangedNotification(OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration);

        void StatusChangedNotification(OneClickPrintCatalogHandle handle, OneClickPrintStatus status);
    }
}

namespace ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService
{
    /// <summary>A page the frame hands over to be drawn: its graphics and bounds.</summary>
    public class OneClickPrintPage
    {
        /// <summary>
        /// Wraps the PrintPageEventArgs of a System.Drawing.Printing page event, which carries the
        /// Graphics to draw on and the page and margin bounds.
        /// </summary>
        public OneClickPrintPage(PrintPageEventArgs printContext) { Page = new PrintPage(printContext); }

        public PrintPage Page { get; private set; }

        public class PrintPage
        {
            /// <summary>
            /// Because the constructor is internal, code outside this assembly gets a PrintPage
            /// only through OneClickPrintPage.
            /// </summary>
            internal PrintPage(PrintPageEventArgs printContext) { PrintContext = printContext; }

            public PrintPageEventArgs PrintContext { get; private set; }
        }
    }

    public class OneClickPrintSequenceInformation
    {
        /// <summary>
        /// HasNextPage is fixed at construction; it reaches the client through
        /// PagePrintedNotification.
        /// </summary>
        public OneClickPrintSequenceInformation(bool hasNextPage) { HasNextPage = hasNextPage; }

        public bool HasNextPage { get; private set; }
    }

    /// <summary>
    /// PreparePrintRequest names the item by its PrintItemIdentifier; PreparePrintResponse returns
    /// the OneClickPrintHandle that PrintNextPageRequest and CancelRequest then take.
    /// </summary>
    public interface IOneClickPrintServer : IAbstractServer
    {
        void PreparePrintRequest(int requestId, PrintItemIdentifier printItemId);

        /// <summary>
        /// Hands over one page per call; the OneClickPrintSequenceInformation that arrives with
        /// PagePrintedNotification tells through HasNextPage whether another page follows.
        /// </summary>
        void PrintNextPageRequest(int requestId, OneClickPrintHandle handle, OneClickPrintPage page);

        void CancelRequest(int requestId, OneClickPrintHandle handle);
    }

    public interface IOneClickPrintClient : IAbstractClient
    {
        void PreparePrintResponse(int requestId, CoDIAException result, OneClickPrintHandle handle);

        void PrintNextPageResponse(int requestId, CoDIAException result);

        void CancelResponse(int requestId, CoDIAException result);

        void PrintPreparingFinishedNotification(OneClickPrintHandle handle, CoDIAException result);

        void PrintFinishedNotification(OneClickPrintHandle handle, CoDIAException result);

        void PagePrintedNotification(OneClickPrintHandle handle, CoDIAException result, OneClickPrintSequenceInformation sequenceInformation);
    }
}

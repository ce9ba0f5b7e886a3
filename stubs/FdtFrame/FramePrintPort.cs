// Stand-in for the FDT frame's one-click print (the host's part): the frame opens the print catalog
// a module offers through its required alias "OneClickPrintPort", and prints a catalog item page by
// page, each page drawn by the module into an A4 image that the frame saves as a PNG file
// (page1.png, page2.png, ... in the folder it is given). The module's answers arrive inside the
// requests; the frame keeps them for its caller.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService;

namespace FdtFrame
{
    [PortDefinition("PrintPort")]
    [RequiredService("OneClickPrintPort", typeof(IOneClickPrintCatalogServer))]
    [RequiredService("OneClickPrintPort", typeof(IOneClickPrintServer))]
    public class FramePrintPort : DynamicPortBase, IOneClickPrintCatalogClient, IOneClickPrintClient
    {
        /// <summary>A4 landscape at 100 dots per inch, with a margin of half an inch.</summary>
        private static readonly Size PageSize = new Size(1169, 827);
        private const int Margin = 50;

        private IOneClickPrintCatalogServer _CatalogServer;
        private IOneClickPrintServer _PrintServer;
        private int _LastRequestId;
        private OneClickPrintHandle _PrintHandle;
        private OneClickPrintSequenceInformation _PageInformation;

        public FramePrintPort() : base(false) { }

        /// <summary>The last answer of the module (a response, or a page or finish notification).</summary>
        public CoDIAException LastResult { get; private set; }

        public OneClickPrintCatalogHandle CatalogHandle { get; private set; }

        public OneClickPrintCatalog Catalog { get; private set; }

        /// <summary>The last status the module told of, per print item.</summary>
        public Dictionary<PrintItemIdentifier, PrintStatus> Status { get; } = new Dictionary<PrintItemIdentifier, PrintStatus>();

        /// <summary>The result the last print finished with (null while none finished).</summary>
        public CoDIAException PrintResult { get; private set; }

        public IOneClickPrintCatalogServer CatalogServer { get { return _CatalogServer; } }

        public IOneClickPrintServer PrintServer { get { return _PrintServer; } }

        public override IAbstractClient GetServiceClient(string portAliasName, System.Type requestedService)
        {
            return portAliasName == "OneClickPrintPort" ? this : base.GetServiceClient(portAliasName, requestedService);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            _CatalogServer = requiredServices.GetService("OneClickPrintPort", typeof(IOneClickPrintCatalogServer), true) as IOneClickPrintCatalogServer;
            _PrintServer = requiredServices.GetService("OneClickPrintPort", typeof(IOneClickPrintServer), true) as IOneClickPrintServer;
            InitializeServicesResponse();
        }

        public CoDIAException OpenCatalog()
        {
            _CatalogServer.OpenCatalogRequest(++_LastRequestId);
            return LastResult;
        }

        public CoDIAException CloseCatalog()
        {
            _CatalogServer.CloseCatalogRequest(++_LastRequestId, CatalogHandle);
            return LastResult;
        }

        /// <summary>Prints the catalog's root item into PNG files in the folder; the files written.</summary>
        public List<string> Print(string directory)
        {
            List<string> files = new List<string>();
            PrintResult = null;
            _PrintServer.PreparePrintRequest(++_LastRequestId, Catalog.RootPrintItem.PrintItemId);
            if (!LastResult.IsSuccess()) return files;
            Directory.CreateDirectory(directory);
            do
            {
                using (Bitmap page = new Bitmap(PageSize.Width, PageSize.Height))
                using (Graphics graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    Rectangle bounds = new Rectangle(Point.Empty, PageSize);
                    Rectangle margins = Rectangle.Inflate(bounds, -Margin, -Margin);
                    _PageInformation = null;
                    _PrintServer.PrintNextPageRequest(++_LastRequestId, _PrintHandle, new OneClickPrintPage(new PrintPageEventArgs(graphics, margins, bounds, null)));
                    if (!LastResult.IsSuccess() || _PageInformation == null) break;
                    string file = Path.Combine(directory, "page" + (files.Count + 1) + ".png");
                    page.Save(file, ImageFormat.Png);
                    files.Add(file);
                }
            }
            while (_PageInformation.HasNextPage);
            return files;
        }

        public void OpenCatalogResponse(int requestId, CoDIAException result, OneClickPrintCatalogHandle handle)
        {
            LastResult = result;
            if (result.IsSuccess()) CatalogHandle = handle;
        }

        public void CloseCatalogResponse(int requestId, CoDIAException result) { LastResult = result; }

        public void ResetStatusResponse(int requestId, CoDIAException result) { LastResult = result; }

        public void ApplyConfigurationResponse(int requestId, CoDIAException result) { LastResult = result; }

        public void PrintCatalogChangedNotification(OneClickPrintCatalogHandle handle, OneClickPrintCatalog printCatalog) { Catalog = printCatalog; }

        public void ConfigurationChangedNotification(OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration) { }

        public void StatusChangedNotification(OneClickPrintCatalogHandle handle, OneClickPrintStatus status) { Status[status.PrintItemId] = status.Status; }

        public void PreparePrintResponse(int requestId, CoDIAException result, OneClickPrintHandle handle)
        {
            LastResult = result;
            _PrintHandle = handle;
        }

        public void PrintNextPageResponse(int requestId, CoDIAException result) { LastResult = result; }

        public void CancelResponse(int requestId, CoDIAException result) { LastResult = result; }

        public void PrintPreparingFinishedNotification(OneClickPrintHandle handle, CoDIAException result) { }

        public void PrintFinishedNotification(OneClickPrintHandle handle, CoDIAException result) { PrintResult = result; }

        public void PagePrintedNotification(OneClickPrintHandle handle, CoDIAException result, OneClickPrintSequenceInformation sequenceInformation)
        {
            LastResult = result;
            _PageInformation = sequenceInformation;
        }
    }
}

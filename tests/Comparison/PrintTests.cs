/*
 * Tests the comparison module's settings data set and its one-click print support through the
 * frame's print port. This covers opening the catalog, applying a configuration, resetting status,
 * and printing the last shown result into page images. Settings are read and written through
 * ComparisonSettingsPort. Writing DisplayDataChanged after a comparison tells the module that the
 * result is shown, which moves the print item to Ready. The labels above the printed columns are
 * read from the module's non-public print engine by reflection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using FdtFrame;
using Xunit;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;

namespace dTRANS_T07.Tests.Comparison
{
    /// <summary>The settings data set, the one-click print catalog and the print (with each data set's device tag), through the frame's print port.</summary>
    public class PrintTests : ComparisonServer
    {
        private FramePrintPort Frame { get { return (FramePrintPort)Server.GetModule("Frame").GetPort("PrintPort"); } }

        private IDataAccessServer Settings(DataAccessClient client)
        {
            return ((DirectDataAccessProviderPortBase)Module.GetPort("ComparisonSettingsPort")).GetService(client);
        }

        /// <summary>Writes a setting through ComparisonSettingsPort, as the comparison's user interface does.</summary>
        private void Write(string name, CoDIAValue value)
        {
            // Each write uses request id 1 and a new client, and the write response is not checked
            // here.
            Settings(new DataAccessClient()).WriteDataObjectsRequest(1, new[] { new WriteRequestData(new DataObjectReferenceValue(name), 1, value) });
        }

        /// <summary>Compares offline with a saved file and tells the module the result is shown; the catalog is open.</summary>
        private void CompareAndShow()
        {
            // The catalog is opened before the comparison, so its print item exists when the
            // result is marked as shown.
            Assert.True(Frame.OpenCatalog().IsSuccess());
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), SaveFile("print.deh", "42"));
            Write(BoDatasetNames.DisplayDataChanged, new I32Value(1));
        }

        /// <summary>The two data sets' labels the print engine prints above the columns of the result.</summary>
        private string[] PrintedLabels(ComparisonTreeContainer result)
        {
            // The print engine and its members are not public, so they are reached by reflection
            // from the comparison module's assembly. Renaming any of them there breaks this helper
            // at run time.
            Type engine = typeof(ModuleMainPort).Assembly.GetType("ZenbeFen.Components.CoDIABased.DatasetComparison.BO.ScreenLayout.DatasetPrintEngine");
            object print = Activator.CreateInstance(engine, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new DefaultTextResourceManager() }, null);
            engine.GetMethod("StartPrint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(print, new object[] { false, result, false });
            DataSet data = (DataSet)engine.GetProperty("PrintData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(print);
            // The first row of the crystal table starts with the two labels. The Cast fails if
            // either of the first two items is not a string.
            return data.Tables["crystal"].Rows[0].ItemArray.Take(2).Cast<string>().ToArray();
        }

        [Fact]
        public void TheSettingsAreReadAndWrittenAndAShownResultMakesThePrintItemReady()
        {
            Assert.True(Frame.OpenCatalog().IsSuccess());
            // Before any comparison is shown, the root print item is InSafeState.
            Assert.Equal(PrintStatus.InSafeState, Frame.Status[Frame.Catalog.RootPrintItem.PrintItemId]);

            Write(BoDatasetNames.ShowOnlyDifferences, new BooleanValue(true));
            SequenceContext context = new SequenceContext();
            // The read goes through a SequenceContext. Yield lets the request complete, and the
            // response is then taken from ExecutionResult.
            Settings(new DataAccessClient()).ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(BoDatasetNames.ShowOnlyDifferences), 0) });
            context.Yield();
            Assert.Equal(true, ((ReadDataObjectsResponse)context.ExecutionResult.Result).GetValue(0).BoxedValue);

            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));
            Write(BoDatasetNames.DisplayDataChanged, new I32Value(1));
            // Ready is reached only after a comparison has finished and DisplayDataChanged has
            // been written as 1.
            Assert.Equal(PrintStatus.Ready, Frame.Status[Frame.Catalog.RootPrintItem.PrintItemId]);
        }

        [Fact]
        public void TheCatalogOpensOnceTakesAConfigurationAndResetsStatusForItsHandleOnlyAndCloses()
        {
            Assert.True(Frame.OpenCatalog().IsSuccess());
            Assert.Equal("Compare Datasets", Frame.Catalog.RootPrintItem.Name.DefaultText);
            // A second open while the catalog is open gives CatalogAlreadyOpenedException instead
            // of a new catalog.
            Assert.IsType<CatalogAlreadyOpenedException>(Frame.OpenCatalog());

            PrintItemIdentifier item = Frame.Catalog.RootPrintItem.PrintItemId;
            Frame.CatalogServer.ApplyConfigurationRequest(1, Frame.CatalogHandle, item, new ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService.OneClickPrintConfiguration(true, true, false, true, PrintPageOrientation.Portrait));
            Assert.True(Frame.LastResult.IsSuccess());
            Assert.Equal(PrintPageOrientation.Portrait, Frame.Catalog.RootPrintItem.Configuration.PrintPageOrientation);
            // A handle the module did not hand out is refused with InvalidHandleException, while
            // the catalog's own handle succeeds.
            Frame.CatalogServer.ResetStatusRequest(2, new DeviceModelCatalogHandleOfAnotherFrame(), item);
            Assert.IsType<InvalidHandleException>(Frame.LastResult);
            Frame.CatalogServer.ResetStatusRequest(3, Frame.CatalogHandle, item);
            Assert.True(Frame.LastResult.IsSuccess());

            Assert.True(Frame.CloseCatalog().IsSuccess());
            // Closing the catalog resets the item to Uninitialized, and the catalog can then be
            // opened again.
            Assert.Equal(PrintStatus.Uninitialized, Frame.Status[item]);
            Assert.True(Frame.OpenCatalog().IsSuccess());
        }

        [Fact]
        public void TheLastResultIsPrintedPageByPageIntoImagesAndAPrintCanBeCanceled()
        {
            CompareAndShow();
            string[] labels = PrintedLabels(Client.Tree);
            // The master's label ends with the device tag. The slave's label is the file name
            // followed by TT-101, the tag that SaveFile wrote into the header.
            Assert.EndsWith("\nDevice tag: TT-101", labels[0]);
            Assert.Equal("print.deh\nDevice tag: TT-101", labels[1]);
            string directory = Path.Combine(Path.GetTempPath(), "dtrans-comparison-print");
            // Earlier output is deleted so that the page file checked below comes from this print.
            if (Directory.Exists(directory)) Directory.Delete(directory, true);

            Assert.NotEmpty(Frame.Print(directory));
            Assert.True(Frame.PrintResult.IsSuccess());
            Assert.True(new FileInfo(Path.Combine(directory, "page1.png")).Length > 0);
            Assert.Equal(PrintStatus.Completed, Frame.Status[Frame.Catalog.RootPrintItem.PrintItemId]);

            // A prepared print is canceled. The cancel succeeds and the print ends with
            // PrintCanceledException. A second cancel finds nothing started.
            Frame.PrintServer.PreparePrintRequest(1, Frame.Catalog.RootPrintItem.PrintItemId);
            Frame.PrintServer.CancelRequest(2, null);
            Assert.True(Frame.LastResult.IsSuccess());
            Assert.IsType<PrintCanceledException>(Frame.PrintResult);
            Frame.PrintServer.CancelRequest(3, null);
            Assert.IsType<PrintNotStartedException>(Frame.LastResult);
        }

        /// <summary>A catalog handle the module did not hand out.</summary>
        private class DeviceModelCatalogHandleOfAnotherFrame : OneClickPrintCatalogHandle
        {
        }
    }
}

/*
 * Loads a GUI configuration XML into GuiConfiguration and checks the settings objects it exposes.
 * One test reads the DTM's real configuration file and compares DTM, help, presentation and
 * parameter settings, the raw section tree and file lookup. The others use Load to write a small
 * file into a temporary directory, wrapping the given XML in the GuiConfiguration and
 * PresentationSettings sections. Those tests check the style-override map, the defaults of
 * settings left out and the values that must be present.
 */
using System;
using System.Drawing;
using System.IO;
using CoDIA.Infrastructure.DesignByContractExceptions;
using Xunit;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>The DTM's GUI configuration file into the settings objects (007).</summary>
    public class GuiConfigurationTests : IDisposable
    {
        /// <summary>
        /// Three levels up from the test output directory to config/GuiConfiguration.xml;
        /// GenericUIHost's bridge reads the same file.
        /// </summary>
        internal static readonly string ConfigurationFile =
            Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "config", "GuiConfiguration.xml"));

        /// <summary>
        /// A new GUID per test instance keeps each test's files apart; the constructor creates the
        /// directory and Dispose deletes it with its contents.
        /// </summary>
        private readonly string _Directory = Path.Combine(Path.GetTempPath(), "gui-configuration-" + Guid.NewGuid().ToString("N"));

        public GuiConfigurationTests()
        {
            Directory.CreateDirectory(_Directory);
        }

        public void Dispose()
        {
            Directory.Delete(_Directory, true);
        }

        /// <summary>
        /// Every call writes the same file name, and the settings text is inserted as raw XML, so
        /// it has to be well-formed.
        /// </summary>
        private GuiConfiguration Load(string presentationSettings)
        {
            string file = Path.Combine(_Directory, "GuiConfiguration.xml");
            File.WriteAllText(file, "<Section Name='GuiConfiguration'><Section Name='PresentationSettings'>" + presentationSettings + "</Section></Section>");
            return new GuiConfiguration(file);
        }

        [Fact]
        public void TheDtmsConfigurationFileLoadsIntoTheSettings()
        {
            GuiConfiguration configuration = new GuiConfiguration(ConfigurationFile);

            Assert.Equal("offline_root_menu", configuration.DtmSettings.RootMenu);
            Assert.Equal(EddAccessType.Offline, configuration.DtmSettings.RootMenuAccess);
            Assert.Equal("identification_area_menu", configuration.DtmSettings.DtmIdentificationAreaMenu);
            Assert.Equal("en", configuration.DtmSettings.DefaultLanguageId.TwoLetterISOLanguageName);
            Assert.Equal(HelpContextMode.None, configuration.DtmHelpSettings.HelpContextMode);

            IPresentationSettings presentation = configuration.PresentationSettings;
            Assert.Equal("Standard", presentation.DtmUserInterfaceLayout);
            Assert.NotNull(presentation.GuiControlFactoryReference);
            Assert.Equal(3, presentation.NavigationTreeBestFitColumnsCount);
            Assert.True(presentation.DisplayAreaGroupBoxDrawCaption);
            Assert.Equal(Color.White.ToArgb(), presentation.IdentificationAreaBackColor.ToArgb());
            Assert.Null(presentation.EddMenuStyleOverrideMap);

            IParameterPresentationSettings parameters = configuration.ParameterPresentationSettings;
            Assert.Equal(400, parameters.MaximumWidth);
            Assert.True(parameters.ShowFDTErrorMessageOnWrite);
            Assert.Equal("ft-in 1/16", parameters.UnitForDisplay_ft_in_16);

            // The raw section tree stays reachable by name as nested Section and ValueItem
            // objects, with HomeButton read as a typed boolean.
            Section toolBar = (Section)configuration.GlobalConfigurationSection["ToolBarItems"];
            Assert.Equal(true, ((ValueItem)toolBar["HomeButton"]).Value);
            Assert.Equal("ShowDtmHelp", ((ValueItem)((Section)toolBar["DtmHelp"])["Action"]).Value);
            // LocateFile returns the configuration file's own full path for its name and null for
            // a name it cannot find.
            Assert.Equal(ConfigurationFile, configuration.LocateFile("GuiConfiguration.xml"));
            Assert.Null(configuration.LocateFile("missing.rtf"));
        }

        [Fact]
        public void StyleOverridesAreAMapOfUpperCaseKeys()
        {
            // Keys and values are trimmed and keys are matched without case, so "X1-std" finds
            // "x1-Std"; the empty entries after ";;" are accepted.
            GuiConfiguration configuration = Load(
                "<Value Name='DtmUserInterfaceLayout'>Tabbed</Value><Class Name='GuiControlFactory' Assembly='a' Type='t'/>" +
                "<Value Name='EddMenuStyleOverride'> x1-Std = Std ;Css=M12;A=B=C;;</Value>");
            IEddMenuStyleOverrideMap map = configuration.PresentationSettings.EddMenuStyleOverrideMap;

            Assert.Equal("Std", map.OverrideStyle("X1-std"));
            Assert.Equal("M12", map.OverrideStyle("css"));
            // The A=B=C entry does not map A to B: looking up A returns A itself.
            Assert.Equal("A", map.OverrideStyle("A"));
            Assert.Null(map.OverrideStyle(null));
            // Values that are not configured are false, 0 and null.
            Assert.False(configuration.PresentationSettings.ActionAreaVisible);
            Assert.Null(configuration.DtmSettings.RootMenu);
            Assert.Equal(0, configuration.ParameterPresentationSettings.MinimumWidth);
        }

        [Fact]
        public void ALayoutAndAControlFactoryAreRequired()
        {
            // An empty layout and a missing GuiControlFactory class each fail a contract check,
            // while an Int32-typed value with non-numeric text fails with FormatException.
            Assert.ThrowsAny<DesignByContractException>(() => Load(
                "<Value Name='DtmUserInterfaceLayout'></Value><Class Name='GuiControlFactory' Assembly='a' Type='t'/>"));
            Assert.ThrowsAny<DesignByContractException>(() => Load("<Value Name='DtmUserInterfaceLayout'>Standard</Value>"));
            Assert.Throws<FormatException>(() => Load("<Value Name='StaticTextMinimumWidth' Type='Int32'>wide</Value>"));
        }
    }
}

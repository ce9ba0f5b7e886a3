/*
 * Tests how EddVariableFormat.Select picks a variable's format. A stub IEddVariable supplies unit,
 * display and edit formats and an optional value, and the presentation settings come from the
 * configuration tests' GUI configuration file. The two-argument call returns the display format
 * and the overload with false the edit format. A feet-and-inch unit overrides both with an ft_in
 * format when settings are given.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>Choosing the display or edit format of a variable, with the ft-in units (001 EddVariableFormat).</summary>
    public class EddVariableFormatTests
    {
        /// <summary>
        /// Stub in which only the unit, the formats, the value and the enum items vary; everything
        /// else is fixed to a Var named level with offline access.
        /// </summary>
        internal sealed class Variable : IEddVariable
        {
            public Variable(string unit, string displayFormat, string editFormat, IEddVariableValue value = null, IEddEnumItem[] enumItems = null)
            {
                // A null enum list becomes an empty array.
                EnumItems = enumItems ?? new IEddEnumItem[0];
                Unit = unit;
                DisplayFormat = displayFormat;
                EditFormat = editFormat;
                VariableValue = value;
            }

            public string DisplayFormat { get; private set; }
            public string EditFormat { get; private set; }
            public string Unit { get; private set; }
            public IEddEnumItem[] EnumItems { get; private set; }
            public EddVariableHandling Handling { get { return 0; } }
            public IEddVariableValue VariableValue { get; private set; }
            public IEddEntityRef EntityRef { get { return new EddEntityRef("level", EddEntityType.Var); } }
            public string EntityName { get { return "level"; } }
            public EddEntityType EntityType { get { return EddEntityType.Var; } }
            public EddAccessType GetAccessType() { return EddAccessType.Offline; }
            public void Initialize(IDtmBridge dtmBridge) { }
            public IDtmBridge GetDtmBridge() { return null; }
        }

        private readonly IParameterPresentationSettings _Settings =
            new GuiConfiguration(GuiConfigurationTests.ConfigurationFile).ParameterPresentationSettings;

        [Fact]
        public void AFeetAndInchUnitSelectsTheFeetAndInchFormat()
        {
            // Invariant culture keeps number formatting independent of the machine running the
            // test.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // 5 + 3.5/12 feet is 5 feet 3.5 inches, which the 1/16 format writes as 5' 3 1/2".
            IEddVariableValue level = EddVariableValueConverterTests.Value(5.0 + 3.5 / 12, EddVariableTypeCode.Float64);
            Variable variable = new Variable("ft-in 1/16", "%.3f", "%.4f", level);

            string format = EddVariableFormat.Select(variable, _Settings);

            Assert.Equal("ft_in_16", format);
            Assert.Equal("5' 3 1/2\"", variable.VariableValue.Convert.ToString(format));
            // The 1/8 unit picks ft_in_8 in the edit overload as well.
            Assert.Equal("ft_in_8", EddVariableFormat.Select(new Variable("ft-in 1/8", "%.3f", "%.4f"), false, _Settings));
        }

        [Fact]
        public void TheOtherFormatStandsInForAMissingOne()
        {
            Assert.Equal("%.3f", EddVariableFormat.Select(new Variable("m", "%.3f", "%.4f"), _Settings));
            Assert.Equal("%.4f", EddVariableFormat.Select(new Variable("m", "%.3f", "%.4f"), false, _Settings));
            // The display call falls back to the edit format when the display format is empty. The
            // edit call falls back to the display format when the edit format is null.
            Assert.Equal("%.4f", EddVariableFormat.Select(new Variable("m", "", "%.4f"), _Settings));
            Assert.Equal("%.3f", EddVariableFormat.Select(new Variable("m", "%.3f", null), false, _Settings));
            // Without settings there are no ft-in units.
            Assert.Equal("%.3f", EddVariableFormat.Select(new Variable("ft-in 1/16", "%.3f", "%.4f"), null));
        }
    }
}

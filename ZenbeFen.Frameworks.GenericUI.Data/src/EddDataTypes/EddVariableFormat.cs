using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes {
	/// <summary>
	/// Utility class that solves the CoDIA issue that EDD defines a variable via 3 formats.
	/// Also deals with the HART issue that Display format has preference over edit format.
	/// Also deals with the 'ft_in_16' and 'ft_in_8' exceptions. 'ft_in_16' and 'ft_in_8' are CoDIA keywords.
	/// A DD can define a unit 'ft_in_16' configured via [Presentation] section in the configuration
	/// and define a variable of type float of exactly this unit, i.e. is displayed via 'ft_in_16'.
	/// </summary>
	public sealed class EddVariableFormat {

		/// <summary>
		/// Only static members are used; the private constructor keeps instances from being
		/// created.
		/// </summary>
		private EddVariableFormat() {
		}

		/// <summary>
		/// Selects a variable format.
		/// </summary>
		/// <param name="variable">The parameter variable.</param>
		/// <param name="preferDisplayFormat">If true the display format is preferred; otherwise the edit format.</param>
		/// <param name="settings">Optional parameter presentation settings</param>
		/// <returns>The most approbiate variable format.</returns>
		public static string Select(IEddVariable variable, bool preferDisplayFormat,
			IParameterPresentationSettings settings) {
			DbC.RequireParameterNotNull(typeof(EddVariableFormat), variable);

			support_ft_in_x ftInFormat = support_ft_in_x.no;
			// The variable check repeats the contract above; without settings the ft_in handling
			// is skipped and the variable's own formats apply.
			if (settings != null && variable != null && variable.Unit != null) {
				if (variable.Unit == settings.UnitForDisplay_ft_in_16) {
					ftInFormat = support_ft_in_x.ft_in_16;
				} else if (variable.Unit == settings.UnitForDisplay_ft_in_8) {
					ftInFormat = support_ft_in_x.ft_in_8;
				}
			}

			string result = (preferDisplayFormat) ? variable.DisplayFormat : variable.EditFormat;
			// A ft_in unit overrides both display and edit format, so the preference flag has no
			// effect for such variables.
			switch(ftInFormat) {
				case support_ft_in_x.ft_in_16:
				case support_ft_in_x.ft_in_8:
					// The enum member name is the format string itself, so renaming ft_in_16 or
					// ft_in_8 changes the format passed on to formatting.
					result = ftInFormat.ToString();
					break;
				default:
					break;
			}

			// If the preferred format is null or empty the other one is tried; if both are empty
			// the result stays empty or null.
			if (GuiHelper.IsNullOrEmptyString(result)) {
				// preferDisplayFormat fallback in the case of an undefined format value.
				result = (preferDisplayFormat) ? variable.EditFormat : variable.DisplayFormat;
			}

			return result;
		}

		/// <summary>
		/// Selects a variable display format.
		/// </summary>
		/// <param name="variable">The parameter variable.</param>
		/// <param name="settings">Optional parameter presentation settings</param>
		/// <returns>The display format.</returns>
		public static string Select(IEddVariable variable, IParameterPresentationSettings settings) {
			return Select(variable, true, settings);
		}

		#region Utils

		/// <summary>
		/// Member names double as format strings, see the switch in Select.
		/// </summary>
		private enum support_ft_in_x {
			ft_in_16,
			ft_in_8,
			no,
		}

		#endregion

	}
}

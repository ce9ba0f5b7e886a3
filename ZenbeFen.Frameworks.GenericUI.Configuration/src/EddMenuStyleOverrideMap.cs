using System;
using System.Collections.Specialized;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// That class provides a string map to override styles when using the EDD menu
    /// </summary>
    public class EddMenuStyleOverrideMap : IEddMenuStyleOverrideMap
    {
        #region Private members

        /// <summary>
        /// Keys are stored in upper case so that lookups ignore case; values keep the case they
        /// were configured with.
        /// </summary>
        private readonly HybridDictionary _StyleOverrideMap;

        #endregion

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="overrideMap">a string map that provides ';' separated styles that shall be overridden with parameter styles. 'key=value' pair (e.g. 'X1-Std=Std;X11=M12;XyZ=Abc')</param>
        public EddMenuStyleOverrideMap(string overrideMap)
        {
            _StyleOverrideMap = null;

            // For a null or empty string, the dictionary stays null and OverrideStyle returns
            // every style unchanged.
            if(overrideMap != null && overrideMap.Length > 0)
            {
                _StyleOverrideMap = new HybridDictionary();
                // Empty segments, such as after a trailing ';', split into a single part and are
                // skipped by the pair check below.
                string[] overrides = overrideMap.Split(';');
                foreach(string eachOverride in overrides)
                {
                    // A segment with no '=' or with more than one, such as "A=B=C", does not give
                    // two parts and is silently ignored.
                    string[] pair = eachOverride.Split('=');

                    // For example, " x1-Std = Std " is stored as the key "X1-STD" with the value
                    // "Std".
                    if(pair.Length == 2)
                    {
                        // Overridden styles are saved as uppercase strings (HybridDictionary will treat keys as case sensitive otherwise)
                        _StyleOverrideMap.Add(pair[0].Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture), pair[1].Trim());
                    }
                }
            }
        }

        #region IEddMenuStyleOverrideMap Members

        /// <summary>
        /// Return the string that shall be used instead of the parameter (e.g. when 'Css' is used in one EDD we need 'M12' in another)
        /// </summary>
        /// <param name="style">The parameter that shall be parsed for possible overrriding replacement.</param>
        /// <returns><paramref name="style"/> if the string map contains no overriding string for that parameter, the overriding string otherwise</returns>
        public string OverrideStyle(string style)
        {
            // Overridden style keys are saved as uppercase strings (HybridDictionary will treat keys as case sensitive otherwise)
            if(_StyleOverrideMap != null && style != null && style.Length > 0)
            {
                // The invariant culture is used for both storing and looking up keys, so
                // culture-specific upper-case rules cannot make them differ.
                object overrideValue = _StyleOverrideMap[style.ToUpper(System.Globalization.CultureInfo.InvariantCulture)];
                // The HybridDictionary indexer returns null for a missing key, which means the
                // style has no override.
                if(overrideValue != null)
                {
                    style = (string)overrideValue;
                }
            }
            // An unmatched, null or empty style is returned exactly as it was passed in.
            return style;
        }

        #endregion
    }
}

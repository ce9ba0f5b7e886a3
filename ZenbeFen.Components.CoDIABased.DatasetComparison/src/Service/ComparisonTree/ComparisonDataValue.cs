#region Using directives

using System;

using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.Logging;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree
{
	/// <summary>
	/// Description of ComparisonDataValue.
	/// </summary>
	[Serializable]
    public class ComparisonDataValue
	{
        #region Non-public data

        /// <summary>
        /// Two floats count as equal when they differ by less than this absolute amount, so
        /// 1.0000000f and 1.0000005f compare as parity while 1.0f and 1.00001f do not.
        /// </summary>
        private const float c_FloatComparisonTolerance = 0.000001f;

        #endregion Non-public data

        #region Fields

        /// <summary>
        /// Indicates wheter the instance represents a valid value or not
        /// </summary>
		public readonly bool IsDefined;

        /// <summary>
        /// Indicates wheter the instance represents readable value or not
        /// </summary>
		public readonly bool Validity;

        /// <summary>
        /// Represents the value wrapped by the instance
        /// </summary>
		public readonly CoDIAValue Value;

        /// <summary>
        /// Field contains displayed string value of current DataValue object.
        /// </summary>
        private string _StringValue;

        #endregion Fields

        #region Constructors


        /// <summary>
        /// Constructor, used in case when value is Valid
        /// </summary>
        /// <param name="stringValue">display string</param>
        /// <param name="value">datasetvalue, valid</param>
        public ComparisonDataValue(string stringValue, CoDIAValue value)
        {
            // A valid value needs both a display string and a wrapped value, because
            // IsEquivalentTo reads Value.BoxedValue without a null check whenever Validity is
            // true.
            DbC.RequireParameterNotNull(this, stringValue, value);

            Value = value;
            _StringValue = stringValue;
            Validity = true;

            // Comparison is possible in any situation
            IsDefined = true;
 }

        /// <summary>
        /// Constructor used in case when value is invalid
        /// </summary>
        /// <param name="isDefined">Value is defined. True in case of default value and corrupted opt or pdf file</param>
        /// <param name="displayString">display string</param>
        public ComparisonDataValue(bool isDefined, string displayString)
        {
            // An invalid value carries no wrapped value; IsEquivalentTo never touches Value unless
            // both sides are valid.
            Value = null;
            _StringValue = displayString;
            Validity = false;
            IsDefined = isDefined;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Is Equivalent to parity state
        /// </summary>
        /// <param name="targetValue">Comparison dataValue</param>
        /// <returns>Parity state</returns>
        public ComparisonTreeNode.ParityState IsEquivalentTo (ComparisonDataValue targetValue)
        {
            // Initialy not comparable
            ComparisonTreeNode.ParityState parity = ComparisonTreeNode.ParityState.notComparable;

            // If either side is invalid the result stays notComparable, whatever IsDefined says.
            if (targetValue.Validity && Validity)
            {
                Type selfType =Value.BoxedValue.GetType();
                Type targetType = targetValue.Value.BoxedValue.GetType();
                // Values of different runtime types are never compared and stay notComparable, so
                // a UInt16 and a UInt32 holding 5 do not count as equal.
                if (selfType == targetType)
                {
                    // From here on equal types start as nonParity and only a successful match
                    // below turns them into parity.
                    parity = ComparisonTreeNode.ParityState.nonParity;

                    if (selfType == typeof (UInt32))
                    {
                        if ((UInt32) Value.BoxedValue == (UInt32) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (UInt16))
                    {
                        if ((UInt16) Value.BoxedValue == (UInt16) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (Single))
                    {
                        Single first = (Single) Value.BoxedValue;
                        Single second = (Single) targetValue.Value.BoxedValue;
                        if (SingleIsEqual(first, second)) { parity = ComparisonTreeNode.ParityState.parity; }
                    }
                    else if (selfType == typeof (String))
                    {
                        // Only spaces are trimmed, so "ab " and " ab" match, but tabs or other
                        // whitespace still make values differ.
                        string srcValue = ((String) Value.BoxedValue).TrimStart(' ').TrimEnd(' '); // Values aren't consistent with ' ' so we trim them
                        string targetStringValue = ((String) targetValue.Value.BoxedValue).TrimStart(' ').TrimEnd(' '); // Values aren't consistent with ' ' so we trim them
                        if (srcValue == targetStringValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }                        
                    }
                    else if (selfType == typeof (Byte))
                    {
                        if ((Byte) Value.BoxedValue == (Byte) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (SByte))
                    {
                        if ((SByte) Value.BoxedValue == (SByte) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (TimeSpan))
                    {
                        if ((TimeSpan) Value.BoxedValue == (TimeSpan) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (IP4))
                    {
                        if ((IP4) Value.BoxedValue == (IP4) targetValue.Value.BoxedValue)
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == typeof (Double))
                    {
                        // Doubles use exact equality with no tolerance, unlike Single, so a NaN
                        // double never equals itself.
                        if ((Double) Value.BoxedValue == ((Double) targetValue.Value.BoxedValue))
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else if (selfType == targetType)
                    {
                        // Enums are compared here as well
                        if (Value.BoxedValue.Equals(targetValue.Value.BoxedValue))
                        {
                            parity = ComparisonTreeNode.ParityState.parity;
                        }
                    }
                    else
                    {
                        parity = ComparisonTreeNode.ParityState.nonParity;
                        // This branch only runs if the types differ, and the outer check already
                        // rules that out.
                        Log.Error(this, "Cannot compare value of type: " + selfType);
                        DbC.Fail(this, "Cannot compare value of type: " + selfType);
                    }
                }
            }

            return parity;

        }

        /// <summary>
        /// Compares two float values.
        /// </summary>
        /// <param name="firstValue">First value</param>
        /// <param name="secondValue">Second value</param>
        /// <returns>True if values are equal, false otherwise</returns>
        private bool SingleIsEqual(Single firstValue, Single secondValue)
        {
            bool isEqual = false;

            // NaN never passes this test or the infinity checks below, so two NaN values always
            // report as different.
            if (Math.Abs(firstValue - secondValue) < c_FloatComparisonTolerance)
            {
                //The difference is within the tolerance
                isEqual = true;
            }
            else if (Single.IsPositiveInfinity(firstValue) && Single.IsPositiveInfinity(secondValue))
            {
                //Positive infinity == positive infinity
                isEqual = true;
            }
            else if (Single.IsNegativeInfinity(firstValue) && Single.IsNegativeInfinity(secondValue))
            {
                //Negative infinity == negative infinity
                isEqual = true;
            }

            return isEqual;
        }

        /// <summary>
        /// This hides object.ToString instead of overriding it, so a call through an object
        /// reference returns the default type name, not the display string.
        /// </summary>
        public new string ToString()
		{
            return _StringValue;
        }
	
        #endregion Methods

    }
}

/*
 * Declares plain enums for alarm, data, signal and substitute types. Their values are implicit and
 * count up from zero in declaration order, so reordering members changes their numbers.
 */
namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer
{
  public enum alarmType
  {
    highHighAlarm,
    highAlarm,
    lowLowAlarm,
    lowAlarm
  }

  public enum dataType
  {
    /// <summary>
    /// The @ prefix lets keywords serve as member names; this member is named byte.
    /// </summary>
    @byte,
    @float,
    @double,
    @int,
    unsigned,
    enumerator,
    bitEnumerator,
    index,
    ascii,
    packedAscii,
    password,
    bitString,
    hexString,
    date,
    time,
    dateAndTime,
    duration,
    binary,
    structured,
    dtmSpecific
  }

  public enum signalType
  {
    input,
    output
  }

  public enum substituteType
  {
    lastValue,
    lastValidValue,
    upperRange,
    lowerRange
  }
}

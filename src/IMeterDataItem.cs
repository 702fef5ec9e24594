using System;

namespace RENTADEX.ServiceSolutions.Generics.Interfaces
{
    /// <summary>
    /// Whether a data item takes any value in a range or one of a list of valid values.
    /// </summary>
    public enum eMeterDataType
    {
        Discrete,
        Continuous
    }

    /// <summary>
    /// One data item that a meter shows. The library's caller implements it and raises each event
    /// when the matching value changes.
    /// </summary>
    public interface IMeterDataItem
    {
        event EventHandler ValueChanged;
        event EventHandler MinChanged;
        event EventHandler MaxChanged;
        event EventHandler NameChanged;
        event EventHandler UnitsChanged;
        event EventHandler ValidValuesChanged;
        event EventHandler RawValueChanged;

        string Value { get; }
        string Min { get; }
        string Max { get; }
        string DataItemName { get; }
        string Units { get; }
        string[] ValidValues { get; }
        string RawValue { get; set; }
        eMeterDataType DataType { get; }
    }
}

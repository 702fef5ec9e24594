using System;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace MeterExample
{
    /// <summary>
    /// A plain data item, the caller's part of the meter library: each property raises its change
    /// event only when the value really changes, so a meter that writes a value back does not loop.
    /// </summary>
    public class SampleDataItem : IMeterDataItem
    {
        private string _value, _min, _max, _dataItemName, _units, _rawValue;
        private string[] _validValues;

        public event EventHandler ValueChanged, MinChanged, MaxChanged, NameChanged, UnitsChanged, ValidValuesChanged, RawValueChanged;

        public eMeterDataType DataType { get; set; }
        public string Value { get { return _value; } set { Set(ref _value, value, ValueChanged); } }
        public string Min { get { return _min; } set { Set(ref _min, value, MinChanged); } }
        public string Max { get { return _max; } set { Set(ref _max, value, MaxChanged); } }
        public string DataItemName { get { return _dataItemName; } set { Set(ref _dataItemName, value, NameChanged); } }
        public string Units { get { return _units; } set { Set(ref _units, value, UnitsChanged); } }
        public string[] ValidValues { get { return _validValues; } set { Set(ref _validValues, value, ValidValuesChanged); } }
        public string RawValue { get { return _rawValue; } set { Set(ref _rawValue, value, RawValueChanged); } }

        private void Set<T>(ref T field, T value, EventHandler changed)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio {
    /// <summary>
    ///  ----------------------------------------------------------------------------------------------------------------------
    ///  Class RenviRio
    ///  Inherits:   WinForms.UserControl
    ///  Implements: IRenviRio
    ///  
    ///  The standard meter: it draws a meter data item by itself, with its name, value, units and a
    ///  bar from Min to Max filled up to the value.
    ///  
    /// </summary>
    public class RenviRio : UserControl, IRenviRio {
        private IMeterDataItem _mainDataObject;
        private List<Color> _colorList;
        private string _dataItemName, _dataTag, _displayValue, _min, _max, _units;
        private string _displayModeText, _cutpointText;
        private string[] _validValues;
        private int _valueFontSize = 24;
        private int _unitFontSize = 12;
        private Color _valueColor = SystemColors.ControlText;

        #region Constructors

        /// <summary>
        /// The RenviRio class may be used as a user control. This control displays the data object
        /// added with AddMeterObject.
        /// </summary>
        public RenviRio() {
            this.Name = "RenviRio";
            this.Size = new Size(310, 164);
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// The RenviRio class may be used as a user control. This control displays the data object
        /// added with AddMeterObject.
        /// </summary>
        /// <param name="specifiedColorList">the ColorList specified to initialize the meter with.</param>
        public RenviRio(List<Color> specifiedColorList)
            : this() {
            ColorList = specifiedColorList;
        }
        #endregion

        #region Events
        /// <summary>
        /// Used to set Events, it adds hooks to catch events thrown from MainDataObject
        /// </summary>
        private void SetEvents() {
            _mainDataObject.ValueChanged += new EventHandler(_mainDataObject_ValueChanged);
            _mainDataObject.MinChanged += new EventHandler(_mainDataObject_MinChanged);
            _mainDataObject.MaxChanged += new EventHandler(_mainDataObject_MaxChanged);
            _mainDataObject.NameChanged += new EventHandler(_mainDataObject_NameChanged);
            _mainDataObject.UnitsChanged += new EventHandler(_mainDataObject_UnitsChanged);
            _mainDataObject.ValidValuesChanged += new EventHandler(_mainDataObject_ValidValuesChanged);
        }

        /// <summary>
        /// Removes the hooks added by SetEvents from MainDataObject
        /// </summary>
        private void ClearEvents() {
            _mainDataObject.ValueChanged -= new EventHandler(_mainDataObject_ValueChanged);
            _mainDataObject.MinChanged -= new EventHandler(_mainDataObject_MinChanged);
            _mainDataObject.MaxChanged -= new EventHandler(_mainDataObject_MaxChanged);
            _mainDataObject.NameChanged -= new EventHandler(_mainDataObject_NameChanged);
            _mainDataObject.UnitsChanged -= new EventHandler(_mainDataObject_UnitsChanged);
            _mainDataObject.ValidValuesChanged -= new EventHandler(_mainDataObject_ValidValuesChanged);
        }

        void _mainDataObject_ValidValuesChanged(object sender, EventArgs e) {
            ValidValues = _mainDataObject.ValidValues;
        }

        void _mainDataObject_UnitsChanged(object sender, EventArgs e) {
            Units = _mainDataObject.Units;
        }

        void _mainDataObject_NameChanged(object sender, EventArgs e) {
            DataItemName = _mainDataObject.DataItemName;
        }

        void _mainDataObject_MaxChanged(object sender, EventArgs e) {
            Max = _mainDataObject.Max;
        }

        void _mainDataObject_MinChanged(object sender, EventArgs e) {
            Min = _mainDataObject.Min;
        }

        void _mainDataObject_ValueChanged(object sender, EventArgs e) {
            DisplayValue = _mainDataObject.Value;
        }
        #endregion

        /// <summary>
        /// Copies the item's current values; with no item attached, every value stays as it is.
        /// </summary>
        private void SetProperties() {
            if (_mainDataObject != null) {
                DisplayValue = _mainDataObject.Value;
                Min = _mainDataObject.Min;
                Max = _mainDataObject.Max;
                DataItemName = _mainDataObject.DataItemName;
                Units = _mainDataObject.Units;
                ValidValues = _mainDataObject.ValidValues;
            }
        }

        /// <summary>
        /// Lets go of the item, so that it no longer holds this control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                RemoveMeterObject(_mainDataObject);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Paints the name, the value with its units, the bar from Min to Max and the two texts.
        /// The bar is drawn only where the value, Min and Max parse with the invariant culture.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (Brush textBrush = new SolidBrush(ForeColor), valueBrush = new SolidBrush(_valueColor))
            using (Font valueFont = new Font(Font.FontFamily, _valueFontSize), unitFont = new Font(Font.FontFamily, _unitFontSize)) {
                g.DrawString(_dataItemName + "", Font, textBrush, 4, 4);
                float top = 8 + Font.Height;
                SizeF valueSize = g.MeasureString(_displayValue + "", valueFont);
                g.DrawString(_displayValue + "", valueFont, valueBrush, 4, top);
                g.DrawString(_units + "", unitFont, textBrush, 4 + valueSize.Width, top + valueSize.Height - unitFont.Height);
                top += valueSize.Height + 4;
                Double value, min, max;
                if (Double.TryParse(_displayValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value)
                    && Double.TryParse(_min, NumberStyles.Any, CultureInfo.InvariantCulture, out min)
                    && Double.TryParse(_max, NumberStyles.Any, CultureInfo.InvariantCulture, out max) && max > min) {
                    float width = ClientSize.Width - 8;
                    float fraction = (float)Math.Max(0, Math.Min(1, (value - min) / (max - min)));
                    g.FillRectangle(valueBrush, 4, top, width * fraction, 16);
                    using (Pen pen = new Pen(ForeColor)) {
                        g.DrawRectangle(pen, 4, top, width, 16);
                    }
                    g.DrawString(_min, Font, textBrush, 4, top + 18);
                    g.DrawString(_max, Font, textBrush, 4 + width - g.MeasureString(_max, Font).Width, top + 18);
                }
                g.DrawString(_displayModeText + "   " + _cutpointText, Font, textBrush, 4, ClientSize.Height - Font.Height - 4);
            }
        }

        #region IRenviRio Members

        /// <summary>
        /// Adds an IMeterDataItem to the IRenviRio object: lets go of the previous one, copies its
        /// values, then follows its changes.
        /// </summary>
        public void AddMeterObject(IMeterDataItem meterObject) {
            RemoveMeterObject(_mainDataObject);
            _mainDataObject = meterObject;
            SetProperties();
            SetEvents();
        }

        /// <summary>
        /// Removes the IMeterDataItem from the IRenviRio; the meter no longer follows it.
        /// </summary>
        public bool RemoveMeterObject(IMeterDataItem meterObject) {
            if (_mainDataObject != null) {
                ClearEvents();
            }
            _mainDataObject = null;
            return true;
        }

        /// <summary>
        /// Gets or Sets the ColorList; the first color, where the list is not empty, colors the value.
        /// </summary>
        public List<Color> ColorList {
            get { return _colorList; }
            set {
                _colorList = value;
                if (value != null && value.Count > 0) {
                    _valueColor = value[0];
                    Invalidate();
                }
            }
        }

        public string DataItemName {
            get { return _dataItemName; }
            set { _dataItemName = value; Invalidate(); }
        }

        public string DataTag {
            get { return _dataTag; }
            set { _dataTag = value; }
        }

        public string DisplayValue {
            get { return _displayValue; }
            set { _displayValue = value; Invalidate(); }
        }

        public string Max {
            get { return _max; }
            set { _max = value; Invalidate(); }
        }

        public string Min {
            get { return _min; }
            set { _min = value; Invalidate(); }
        }

        public string Units {
            get { return _units; }
            set { _units = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or Sets the IMeterDataItem; this lets go of a different previous item and copies
        /// the item's current values only. Change events are hooked by AddMeterObject.
        /// </summary>
        public IMeterDataItem MeterDataObject {
            get { return _mainDataObject; }
            set {
                if (value != _mainDataObject) {
                    RemoveMeterObject(_mainDataObject);
                }
                _mainDataObject = value;
                SetProperties();
            }
        }

        public string[] ValidValues {
            get { return _validValues; }
            set { _validValues = value; }
        }

        public void SetDisplayModeText(String displayModeText) {
            _displayModeText = displayModeText;
            Invalidate();
        }

        public void SetCutpointText(String cutpointText) {
            _cutpointText = cutpointText;
            Invalidate();
        }

        public int ValueFontSize {
            get { return _valueFontSize; }
            set { _valueFontSize = value; Invalidate(); }
        }

        public int UnitFontSize {
            get { return _unitFontSize; }
            set { _unitFontSize = value; Invalidate(); }
        }

        #endregion
    }
}

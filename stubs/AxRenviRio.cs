// Stand-in for AxPANEL3DLib.AxRenviRio, the Windows Forms wrapper of the PANEL3D ActiveX panel
// meter, which needs COM and cannot be had here. It keeps what CSPXPanelMeter sets and paints it.
using System.Drawing;
using System.Windows.Forms;
using Stubs;

namespace AxPANEL3DLib {
    /// <summary>
    /// Shows a caption, a value with its units, the range and two texts.
    /// </summary>
    public class AxRenviRio : AxControlStandIn {
        private string _caption, _uom, _displayModeText, _cutPointText;
        private double _value, _minValue, _maxValue;
        private short _decimalPlaces;
        private Color _colorCaption = Color.Black, _colorValue = Color.Black;

        public string caption { get { return _caption; } set { _caption = Changed(value); } }
        public string uom { get { return _uom; } set { _uom = Changed(value); } }
        public string displayModeText { get { return _displayModeText; } set { _displayModeText = Changed(value); } }
        public string cutPointText { get { return _cutPointText; } set { _cutPointText = Changed(value); } }
        public double value { get { return _value; } set { _value = Changed(value); } }
        public double minValue { get { return _minValue; } set { _minValue = Changed(value); } }
        public double maxValue { get { return _maxValue; } set { _maxValue = Changed(value); } }
        public short decimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = Changed(value); } }
        public Color colorCaption { get { return _colorCaption; } set { _colorCaption = Changed(value); } }
        public Color colorValue { get { return _colorValue; } set { _colorValue = Changed(value); } }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            using (Brush captionBrush = new SolidBrush(_colorCaption), valueBrush = new SolidBrush(_colorValue), textBrush = new SolidBrush(ForeColor))
            using (Font valueFont = new Font(Font.FontFamily, Font.Size * 2.5f)) {
                e.Graphics.DrawString(_caption + "", Font, captionBrush, 4, 4);
                e.Graphics.DrawString(_value.ToString("F" + _decimalPlaces) + " " + _uom, valueFont, valueBrush, 4, 24);
                e.Graphics.DrawString(_minValue + " .. " + _maxValue, Font, textBrush, 4, 24 + valueFont.Height);
                e.Graphics.DrawString(_displayModeText + "   " + _cutPointText, Font, textBrush, 4, Height - Font.Height - 4);
            }
        }
    }
}

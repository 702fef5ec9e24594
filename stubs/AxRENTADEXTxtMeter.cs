// Stand-in for AxPSPXTxtMeter.AxRENTADEXTxtMeter, the Windows Forms wrapper of the ActiveX text
// meter, which needs COM and cannot be had here. It keeps what CSPXTextMeter sets and paints it.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Stubs;

namespace AxPSPXTxtMeter {
    /// <summary>
    /// Shows a caption, a value with its units, a scale text and the display mode text, each at its
    /// own font size.
    /// </summary>
    public class AxRENTADEXTxtMeter : AxControlStandIn {
        private string _caption, _value, _uom, _scaleText;
        private Color _ctlForeColor = Color.Black, _valueColor = Color.Black;
        private float _captionFontSize = 20f, _scaleFontSize = 16f, _uomFontSize = 16f, _valueFontSize = 36f;
        private Dictionary<short, string> _captionList = new Dictionary<short, string>();

        public string Caption { get { return _caption; } set { _caption = Changed(value); } }
        public string Value { get { return _value; } set { _value = Changed(value); } }
        public string UOM { get { return _uom; } set { _uom = Changed(value); } }
        public string ScaleText { get { return _scaleText; } set { _scaleText = Changed(value); } }
        public Color CtlForeColor { get { return _ctlForeColor; } set { _ctlForeColor = Changed(value); } }
        public Color ValueColor { get { return _valueColor; } set { _valueColor = Changed(value); } }
        public float CaptionFontSize { get { return _captionFontSize; } set { _captionFontSize = Changed(value); } }
        public float ScaleFontSize { get { return _scaleFontSize; } set { _scaleFontSize = Changed(value); } }
        public float UOMFontSize { get { return _uomFontSize; } set { _uomFontSize = Changed(value); } }
        public float ValueFontSize { get { return _valueFontSize; } set { _valueFontSize = Changed(value); } }

        public string get_CaptionList(short index) {
            string text;
            _captionList.TryGetValue(index, out text);
            return text;
        }

        public void set_CaptionList(short index, ref string text) {
            _captionList[index] = Changed(text);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            float y = 4;
            y = Draw(e.Graphics, _caption, _captionFontSize, _ctlForeColor, 4, y).Height + y;
            SizeF valueSize = Draw(e.Graphics, _value, _valueFontSize, _valueColor, 4, y);
            Draw(e.Graphics, _uom, _uomFontSize, _valueColor, 4 + valueSize.Width, y);
            y += valueSize.Height;
            y = Draw(e.Graphics, _scaleText, _scaleFontSize, _ctlForeColor, 4, y).Height + y;
            Draw(e.Graphics, get_CaptionList(2), _scaleFontSize, _ctlForeColor, 4, y);
        }

        /// <summary>
        /// Draws one text at the given size and returns the room it took.
        /// </summary>
        private SizeF Draw(Graphics graphics, string text, float size, Color color, float x, float y) {
            using (Font font = new Font(Font.FontFamily, size, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color)) {
                graphics.DrawString(text + "", font, brush, x, y);
                return graphics.MeasureString(text + "", font);
            }
        }
    }
}

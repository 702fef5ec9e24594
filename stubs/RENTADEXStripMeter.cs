// Stand-in for RENTADEXStripMeter, the strip-chart control of another library that cannot be had
// here. It keeps what CSPXStripMeter sets and paints the readout with a bar or a strip chart, with
// the limits and display-mode buttons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RENTADEX.ServiceSolutions.Generic.RENTADEXStripMeter
{
   /// <summary>
   /// Shows a caption and a readout, and under them a bar (BarAndData), a strip chart of the value
   /// over time (StripAndData) or nothing (CutpointAndData).
   /// </summary>
   public class RENTADEXStripMeter : UserControl
   {
      public enum eDisplayConfig { BarAndData, StripAndData, CutpointAndData }
      public enum eValueType { Numeric, String }
      public enum eLineStyle { Solid }
      public enum eSimulationType { Sine }

      private const int ButtonHeight = 24;
      private readonly Button _modeButton = new Button();
      private readonly Button _limitsButton = new Button();
      private readonly Timer _timer = new Timer();
      private readonly List<float> _history = new List<float>();
      private readonly Font _smallFont = new Font(FontFamily.GenericSansSerif, 8f);
      private bool _limitsShown;

      private string _textValue, _unitOfMeasure, _stripUnitsText, _dataOnlyLabel, _dataAndBarLabel,
         _dataAndBarAndStripLabel, _limitsButtonOnLabel, _limitsButtonOffLabel;
      private string[] _scaleArray;
      private float _value, _minValue, _maxValue = 100f, _cutpointLow, _cutpointHigh;
      private int _valueFontSize = 24, _unitFontSize = 12, _stripXIncrement = 2;
      private Color _valueColor = Color.White, _unitsColor = Color.White, _stripColor = Color.White,
         _scaleColor = Color.White, _legendColor = Color.White, _cutpointLabelColor = Color.White;
      private bool _cutpointsEnabled, _allowUserToChangeStyle;
      private eDisplayConfig _style;

      public RENTADEXStripMeter()
      {
         _modeButton.Font = _limitsButton.Font = _smallFont;
         _modeButton.Click += delegate { Style = (eDisplayConfig)(((int)_style + 1) % 3); };
         _limitsButton.Click += delegate { _limitsShown = !_limitsShown; Changed(); };
         _timer.Tick += delegate
         {
            _history.Add(_value);
            int kept = ClientSize.Width / _stripXIncrement + 1;
            if (_history.Count > kept)
            {
               _history.RemoveRange(0, _history.Count - kept);
            }
            Invalidate();
         };
         Controls.Add(_modeButton);
         Controls.Add(_limitsButton);
         Changed();
      }

      public bool AutoAdjustCutpoints { get; set; }
      public bool DisallowStripChart { get; set; }
      public string Format { get; set; }
      public eLineStyle LineStyle { get; set; }
      public bool Rounded { get; set; }
      public eSimulationType SimulationType { get; set; }
      public eValueType ValueType { get; set; }

      /// <summary>
      /// While true, the value is added to the strip chart every AutoRunTickRate milliseconds.
      /// </summary>
      public bool AutoRun { get { return _timer.Enabled; } set { _timer.Enabled = value; } }
      public int AutoRunTickRate { get { return _timer.Interval; } set { _timer.Interval = value; } }

      /// <summary>
      /// The readout. It also sets Value: the number it reads as (Numeric), or its index in
      /// ScaleArray (String). Other text leaves Value as it was.
      /// </summary>
      public string TextValue
      {
         get { return _textValue; }
         set
         {
            _textValue = value;
            float number;
            if (ValueType == eValueType.Numeric && float.TryParse(value, out number))
            {
               _value = number;
            }
            else if (ValueType == eValueType.String && _scaleArray != null && Array.IndexOf(_scaleArray, value) >= 0)
            {
               _value = Array.IndexOf(_scaleArray, value);
            }
            Changed();
         }
      }

      public float Value { get { return _value; } set { _value = value; Changed(); } }
      public float MinValue { get { return _minValue; } set { _minValue = value; Changed(); } }
      public float MaxValue { get { return _maxValue; } set { _maxValue = value; Changed(); } }
      public float CutpointLow { get { return _cutpointLow; } set { _cutpointLow = value; Changed(); } }
      public float CutpointHigh { get { return _cutpointHigh; } set { _cutpointHigh = value; Changed(); } }
      public string[] ScaleArray { get { return _scaleArray; } set { _scaleArray = value; Changed(); } }
      public string UnitOfMeasure { get { return _unitOfMeasure; } set { _unitOfMeasure = value; Changed(); } }
      public string StripUnitsText { get { return _stripUnitsText; } set { _stripUnitsText = value; Changed(); } }
      public string DataOnlyLabel { get { return _dataOnlyLabel; } set { _dataOnlyLabel = value; Changed(); } }
      public string DataAndBarLabel { get { return _dataAndBarLabel; } set { _dataAndBarLabel = value; Changed(); } }
      public string DataAndBarAndStripLabel { get { return _dataAndBarAndStripLabel; } set { _dataAndBarAndStripLabel = value; Changed(); } }
      public string LimitsButtonOnLabel { get { return _limitsButtonOnLabel; } set { _limitsButtonOnLabel = value; Changed(); } }
      public string LimitsButtonOffLabel { get { return _limitsButtonOffLabel; } set { _limitsButtonOffLabel = value; Changed(); } }
      public int ValueFontSize { get { return _valueFontSize; } set { _valueFontSize = value; Changed(); } }
      public int UnitFontSize { get { return _unitFontSize; } set { _unitFontSize = value; Changed(); } }
      public int StripXIncrement { get { return _stripXIncrement; } set { _stripXIncrement = value; Changed(); } }
      public Color ValueColor { get { return _valueColor; } set { _valueColor = value; Changed(); } }
      public Color UnitsColor { get { return _unitsColor; } set { _unitsColor = value; Changed(); } }
      public Color StripColor { get { return _stripColor; } set { _stripColor = value; Changed(); } }
      public Color ScaleColor { get { return _scaleColor; } set { _scaleColor = value; Changed(); } }
      public Color LegendColor { get { return _legendColor; } set { _legendColor = value; Changed(); } }
      public Color CutpointLabelColor { get { return _cutpointLabelColor; } set { _cutpointLabelColor = value; Changed(); } }
      public bool CutpointsEnabled { get { return _cutpointsEnabled; } set { _cutpointsEnabled = value; Changed(); } }
      public bool AllowUserToChangeStyle { get { return _allowUserToChangeStyle; } set { _allowUserToChangeStyle = value; Changed(); } }
      public eDisplayConfig Style { get { return _style; } set { _style = value; Changed(); } }

      /// <summary>
      /// Brings the buttons up to date and asks for a repaint.
      /// </summary>
      private void Changed()
      {
         _modeButton.Visible = _allowUserToChangeStyle;
         _modeButton.Text = _style == eDisplayConfig.BarAndData ? _dataAndBarLabel
            : _style == eDisplayConfig.StripAndData ? _dataAndBarAndStripLabel : _dataOnlyLabel;
         _limitsButton.Visible = _cutpointsEnabled;
         _limitsButton.Text = _limitsShown ? _limitsButtonOnLabel : _limitsButtonOffLabel;
         Invalidate();
      }

      protected override void OnTextChanged(EventArgs e)
      {
         base.OnTextChanged(e);
         Invalidate();
      }

      protected override void OnLayout(LayoutEventArgs e)
      {
         base.OnLayout(e);
         int half = ClientSize.Width / 2, top = ClientSize.Height - ButtonHeight;
         _modeButton.SetBounds(0, top, half, ButtonHeight);
         _limitsButton.SetBounds(half, top, ClientSize.Width - half, ButtonHeight);
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            _timer.Dispose();
            _smallFont.Dispose();
         }
         base.Dispose(disposing);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         Graphics g = e.Graphics;
         using (Brush brush = new SolidBrush(ForeColor))
         {
            g.DrawString(Text, Font, brush, 2, 2);
         }
         float top = 2 + Font.Height;
         SizeF valueSize = DrawText(g, _textValue, _valueFontSize, _valueColor, 2, top);
         DrawText(g, _unitOfMeasure, _unitFontSize, _unitsColor, 2 + valueSize.Width, top);
         RectangleF area = RectangleF.FromLTRB(4, top + valueSize.Height, ClientSize.Width - 4, ClientSize.Height - ButtonHeight - 4);
         if (_style == eDisplayConfig.BarAndData)
         {
            RectangleF bar = new RectangleF(area.X, area.Y, area.Width, area.Height - _smallFont.Height);
            using (Brush brush = new SolidBrush(_stripColor))
            using (Pen pen = new Pen(_stripColor))
            {
               g.FillRectangle(brush, bar.X, bar.Y, bar.Width * Fraction(_value), bar.Height);
               g.DrawRectangle(pen, bar.X, bar.Y, bar.Width, bar.Height);
            }
            DrawScale(g, new PointF(bar.Left, bar.Bottom), new PointF(bar.Right, bar.Bottom));
            DrawCutpoints(g, bar, false);
         }
         else if (_style == eDisplayConfig.StripAndData)
         {
            RectangleF chart = RectangleF.FromLTRB(area.Left + 40, area.Top, area.Right, area.Bottom - _smallFont.Height);
            DrawScale(g, new PointF(area.Left, chart.Bottom - _smallFont.Height), new PointF(area.Left, chart.Top));
            DrawText(g, _stripUnitsText, _smallFont.Height, _legendColor, chart.Left, chart.Bottom);
            PointF[] points = new PointF[_history.Count];
            for (int i = 0; i < points.Length; i++)
            {
               points[i] = new PointF(chart.Right - (points.Length - 1 - i) * _stripXIncrement,
                  chart.Bottom - chart.Height * Fraction(_history[i]));
            }
            if (points.Length > 1)
            {
               using (Pen pen = new Pen(_stripColor))
               {
                  g.DrawLines(pen, points);
               }
            }
            DrawCutpoints(g, chart, true);
         }
      }

      /// <summary>
      /// Where a value lies between MinValue and MaxValue, from 0 to 1.
      /// </summary>
      private float Fraction(float value)
      {
         return Math.Max(0f, Math.Min(1f, (value - _minValue) / (_maxValue - _minValue)));
      }

      /// <summary>
      /// Spreads the ScaleArray labels evenly from one point to the other.
      /// </summary>
      private void DrawScale(Graphics g, PointF first, PointF last)
      {
         if (_scaleArray == null || _scaleArray.Length == 0)
         {
            return;
         }
         using (Brush brush = new SolidBrush(_scaleColor))
         {
            for (int i = 0; i < _scaleArray.Length; i++)
            {
               float step = _scaleArray.Length > 1 ? (float)i / (_scaleArray.Length - 1) : 0f;
               // Along a bar, the labels shift left by their width so that the last ends at the bar's end.
               float shift = last.X > first.X ? g.MeasureString(_scaleArray[i], _smallFont).Width * step : 0f;
               g.DrawString(_scaleArray[i], _smallFont, brush, first.X + (last.X - first.X) * step - shift, first.Y + (last.Y - first.Y) * step);
            }
         }
      }

      /// <summary>
      /// Draws CutpointLow and CutpointHigh as labelled lines, across the chart or up the bar, while
      /// the limits are shown and where they lie inside the range.
      /// </summary>
      private void DrawCutpoints(Graphics g, RectangleF chart, bool across)
      {
         if (!_cutpointsEnabled || !_limitsShown)
         {
            return;
         }
         using (Pen pen = new Pen(_cutpointLabelColor) { DashStyle = DashStyle.Dash })
         using (Brush brush = new SolidBrush(_cutpointLabelColor))
         {
            foreach (float cutpoint in new float[] { _cutpointLow, _cutpointHigh })
            {
               if (cutpoint >= _minValue && cutpoint <= _maxValue)
               {
                  PointF from = across ? new PointF(chart.Left, chart.Bottom - chart.Height * Fraction(cutpoint))
                     : new PointF(chart.Left + chart.Width * Fraction(cutpoint), chart.Top);
                  PointF to = across ? new PointF(chart.Right, from.Y) : new PointF(from.X, chart.Bottom);
                  g.DrawLine(pen, from, to);
                  g.DrawString(cutpoint.ToString(), _smallFont, brush, from);
               }
            }
         }
      }

      /// <summary>
      /// Draws a text at a size in pixels and returns the room it took.
      /// </summary>
      private SizeF DrawText(Graphics g, string text, float size, Color color, float x, float y)
      {
         using (Font font = new Font(Font.FontFamily, size, GraphicsUnit.Pixel))
         using (Brush brush = new SolidBrush(color))
         {
            g.DrawString(text + "", font, brush, x, y);
            return g.MeasureString(text + "", font);
         }
      }
   }
}

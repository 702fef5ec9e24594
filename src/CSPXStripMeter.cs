/*
 * Wraps a strip meter control in a UserControl that shows one meter data item. AddMeterObject
 * releases any earlier item and copies the new item's name, raw value, units, range and value into
 * the child control through SetProperties. It then subscribes to the item's change events, so each
 * later change is copied over again. The Min and Max setters accept only values that keep Min
 * below Max, and they rebuild the scale labels after each accepted change. That is why bounds are
 * set in runs of three. Dispose releases the item so its events stop reaching the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio
{
   public class CSPXStripMeter : UserControl, IRenviRio
   {
      /// <summary>
      /// The item whose values are shown, or null when none is bound. Only AddMeterObject attaches
      /// event handlers to it.
      /// </summary>
      private IMeterDataItem _mainDataObject = null;
      private List<Color> _colorList = null;
      private string _dataTag = null;
      /// <summary>
      /// A copy of the item's valid values made by SetProperties; the scale labels are built from
      /// the item itself, not from this field.
      /// </summary>
      private string[] _validValues = null;
      /// <summary>
      /// The child control that draws the meter; every display property of this class reads or
      /// writes it.
      /// </summary>
      private ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter stripMeter;

      public CSPXStripMeter()
         : this(null)
      {
      }

      /// <summary>
      /// A null or empty list keeps the value colour set in InitializeComponent.
      /// </summary>
      public CSPXStripMeter(List<Color> specifiedColorList)
      {
         this.InitializeComponent();

         //Set default display mode
         this.stripMeter.Style = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eDisplayConfig.StripAndData;
         // Users may switch styles by default; the factory turns this off for discrete strip
         // meters.
         this.stripMeter.AllowUserToChangeStyle = true;

         //Set the colors
         this.ColorList = specifiedColorList;

      }

      /// <summary>
      /// Handlers are added on each call; AddMeterObject lets go of the previous item first.
      /// </summary>
      private void SetEvents()
      {
        _mainDataObject.ValueChanged += new System.EventHandler(_mainDataObject_ValueChanged);
        _mainDataObject.MinChanged += new System.EventHandler(_mainDataObject_MinChanged);
        _mainDataObject.MaxChanged += new System.EventHandler(_mainDataObject_MaxChanged);
        _mainDataObject.NameChanged += new System.EventHandler(_mainDataObject_NameChanged);
        _mainDataObject.UnitsChanged += new System.EventHandler(_mainDataObject_UnitsChanged);
        _mainDataObject.ValidValuesChanged += new System.EventHandler(_mainDataObject_ValidValuesChanged);
        _mainDataObject.RawValueChanged += new System.EventHandler(_mainDataObject_RawValueChanged);

      }

      void _mainDataObject_ValidValuesChanged(object sender, EventArgs e)
      {
        // The valid values set a discrete item's range and scale, so all are worked out again.
        SetProperties();
      }

      void _mainDataObject_UnitsChanged(object sender, EventArgs e)
      {
        Units = _mainDataObject.Units;
        // The units decide whether a continuous item gets the fixed 0..1 range, so the range is
        // worked out again. SetProperties then copies the units once more.
        SetProperties();
      }

      void _mainDataObject_NameChanged(object sender, EventArgs e)
      {
        DataItemName = _mainDataObject.DataItemName;
      }

      void _mainDataObject_MaxChanged(object sender, EventArgs e)
      {
        // A discrete item with named values keeps its 0..count+1 range, so the range is worked
        // out again instead of just copying the bound.
        SetProperties();
      }

      void _mainDataObject_MinChanged(object sender, EventArgs e)
      {
        // As for MaxChanged.
        SetProperties();
      }

      void _mainDataObject_ValueChanged(object sender, EventArgs e)
      {
        // The item's Value is written as the child's text value, the same property RawValue
        // writes, so whichever of the two events comes last decides what is shown.
        DisplayValue = _mainDataObject.Value;
      }

      void _mainDataObject_RawValueChanged(object sender, EventArgs e)
      {
        RawValue = _mainDataObject.RawValue;
      }

      private void SetProperties()
      {
        if (_mainDataObject != null)
        {
          DataItemName = _mainDataObject.DataItemName;
          RawValue = _mainDataObject.RawValue;
          Units = _mainDataObject.Units;
          // This only fills the field; the range and labels below read the item's own ValidValues.
          ValidValues = _mainDataObject.ValidValues;

          // A discrete item with named values is drawn as text on a scale from 0 to count+1. The
          // first and last slots stay blank so the labels sit inside the ends. For example, 3
          // values give Min 0, Max 4. Each bound's setter only accepts a value on the correct
          // side of the other bound, so the first bound is set again once the second has moved.
          if (_mainDataObject.DataType == eMeterDataType.Discrete)
          {
            // A non-null but empty array has an upper bound of -1. That gives Max "1" and a scale
            // of just two blank labels.
            if (_mainDataObject.ValidValues != null)
            {
              stripMeter.ValueType = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eValueType.String;
              Min = "0";
              Max = (_mainDataObject.ValidValues.GetUpperBound(0)+2).ToString();
              Min = "0";
            }
            else
            {
              Max = _mainDataObject.Max;
              Min = _mainDataObject.Min;
              Max = _mainDataObject.Max;
            }

          }
          else
          {
            // "OFF" in any case means a two-state 0..1 range; no units is not "OFF".
            if (_mainDataObject.Units == null || _mainDataObject.Units.ToUpper() != "OFF")
            {
              // Example: the range is 0..100000 and the item asks for 200000..300000. Min 200000
              // is rejected because it is not below 100000. Max 300000 is accepted, and the second
              // Min 200000 now succeeds.
              Min = _mainDataObject.Min;
              Max = _mainDataObject.Max;
              Min = _mainDataObject.Min;
            }
            else
            {
              // If the child control throws while the bounds are set, a message box shows the
              // error and the rest of this method is skipped. The value, scale labels and AutoRun
              // are then left as they were.
              try
              {
                Min = "0";
                Max = "1";
                Min = "0";
              }
              catch (Exception err)
              {
                MessageBox.Show(err.Message);
                return;
              }
            }

          }

          stripMeter.CutpointsEnabled = true;
          DisplayValue = _mainDataObject.Value;
          // Rebuilt once more because a bound setter rebuilds the labels only when it accepts a
          // value. If every bound was rejected or could not be parsed, the labels would still show
          // the earlier ones.
          AdjustScaleArray();

          stripMeter.AutoRun = true;

        }

      }

      private void AdjustScaleArray()
      {
        string[] scaleLabels = null;

        // A discrete item without named values leaves scaleLabels null, and that null is written
        // to ScaleArray.
        if (_mainDataObject != null && _mainDataObject.DataType == eMeterDataType.Discrete)
        {
          if (_mainDataObject.ValidValues != null)
          {
            // Example: 3 values give an upper bound of 2 and an array of 5. Slot 0 is blank, the
            // loop fills slots 1 to 3 with values 0 to 2, and slot 4 is blank. This matches the
            // 0..4 range set in SetProperties.
            scaleLabels = new string[_mainDataObject.ValidValues.GetUpperBound(0) + 3];
            scaleLabels[0] = "";
            for (int i = 1; i <= _mainDataObject.ValidValues.GetUpperBound(0) + 1; i++)
            {
              scaleLabels[i] = _mainDataObject.ValidValues[i - 1];
            }
            scaleLabels[scaleLabels.GetUpperBound(0)] = "";
          }
        }
        else
        {
          // Example: Min 20 and Max 100 give (100 - 20) / 2 + 20 = 60, so the labels are 20,
          // blank, 60, blank, 100.
          string middle = (((stripMeter.MaxValue - stripMeter.MinValue) / 2) + stripMeter.MinValue).ToString();
          scaleLabels = new string[] { Min, "", middle, "", Max };
        }
        stripMeter.ScaleArray = scaleLabels;
      }

      #region IRenviRio

      public void AddMeterObject(IMeterDataItem meterObject)
      {
        // Releases the earlier item so its events no longer drive this meter; the state is copied
        // before the new item's events are subscribed.
        RemoveMeterObject(_mainDataObject);
        _mainDataObject = meterObject;
        SetProperties();
        SetEvents();
      }

      public List<Color> ColorList
      {
        get { return _colorList; }
        set
        {
          _colorList = value;
          // A null or empty list still replaces the stored list but leaves the child's value
          // colour as it was.
          if (_colorList != null && _colorList.Count > 0)
          {
            // Only the first colour is used.
            stripMeter.ValueColor = _colorList[0] ;
          }
        }
      }

      public string DataItemName
      {
        get { return this.stripMeter.Text; }
        set
        {
          this.stripMeter.Text = value;
        }
      }

      public string RawValue
      {
        get
        {
          return this.stripMeter.TextValue;
        }
        set
        {
          this.stripMeter.TextValue = value;
        }
      }

      public string DataTag
      {
        get { return _dataTag; }
        set
        {
          _dataTag = value;
        }
      }

      public string DisplayValue
      {
        get { return this.stripMeter.Value.ToString(); }
        set
        {
          // Writes the text value, the same target as RawValue, while the getter reads the child's
          // numeric Value.
          this.stripMeter.TextValue = value;
        }
      }

      public string Max
      {
        get
        {
          return this.stripMeter.MaxValue.ToString() ;
        }
        set
        {
          float param;
          // Text that does not parse as a float, including null, is ignored and leaves both the
          // range and the labels unchanged.
          if (float.TryParse(value, out param))
          {
            // A value equal to Min is rejected too. With Min 10, Max "10" is ignored but "10.5" is
            // accepted.
            if (param > this.stripMeter.MinValue)
            {
              this.stripMeter.MaxValue = param;
              AdjustScaleArray();
            }
          }
        }
      }

      public IMeterDataItem MeterDataObject
      {
        get { return _mainDataObject; }
        set
        {
          // Unlike AddMeterObject, this does not subscribe to the item's events, so the meter will
          // not follow later changes. A different previous item is let go.
          if (value != _mainDataObject)
          {
            RemoveMeterObject(_mainDataObject);
          }
          // Setting null leaves no item, and SetProperties then changes nothing.
          _mainDataObject = value;
          SetProperties();
        }
      }

      public string Min
      {
        get
        {
          return this.stripMeter.MinValue.ToString();
        }
        set
        {
          float param;
          if (float.TryParse(value, out param))
          {
            if (param < this.stripMeter.MaxValue)
            {
              this.stripMeter.MinValue = param;
              AdjustScaleArray();
            }
          }
        }
      }

      /// <summary>
      /// Acts on the current item rather than the argument, then clears it; the result is true in
      /// every case.
      /// </summary>
      public System.Boolean RemoveMeterObject(IMeterDataItem meterObject)
      {
        // Unsubscribes the handlers that SetEvents added, so later events from the item do nothing here.
        if (_mainDataObject != null)
        {
          _mainDataObject.ValueChanged -= new System.EventHandler(_mainDataObject_ValueChanged);
          _mainDataObject.MinChanged -= new System.EventHandler(_mainDataObject_MinChanged);
          _mainDataObject.MaxChanged -= new System.EventHandler(_mainDataObject_MaxChanged);
          _mainDataObject.NameChanged -= new System.EventHandler(_mainDataObject_NameChanged);
          _mainDataObject.UnitsChanged -= new System.EventHandler(_mainDataObject_UnitsChanged);
          _mainDataObject.ValidValuesChanged -= new System.EventHandler(_mainDataObject_ValidValuesChanged);
          _mainDataObject.RawValueChanged -= new System.EventHandler(_mainDataObject_RawValueChanged);
        }
        _mainDataObject = null;
        return true;
      }

      public string Units
      {
        get { return stripMeter.UnitOfMeasure; }
        set { stripMeter.UnitOfMeasure = value; }
      }

      public string[] ValidValues
      {
        get { return _validValues; }
        set { _validValues = value; }
      }

      public void SetDisplayModeText(string displayModeText)
      {
        // The same text goes on all three display-mode labels.
        stripMeter.DataOnlyLabel = displayModeText;
        stripMeter.DataAndBarAndStripLabel = displayModeText;
        stripMeter.DataAndBarLabel = displayModeText;
      }

      public void SetCutpointText(string cutpointText)
      {
        // The same text is used whether cutpoints are on or off.
        stripMeter.LimitsButtonOffLabel = cutpointText;
        stripMeter.LimitsButtonOnLabel = cutpointText;
      }

      public int ValueFontSize
      {
        get
        {
          // Falls back to 0 when there is no child control; the setter then does nothing.
          if (stripMeter != null)
          { return stripMeter.ValueFontSize; }
          return 0;
        }
        set
        {
          if (stripMeter != null)
          {
             stripMeter.ValueFontSize = value;
          }
        }
      }

      public int UnitFontSize
      {
        get
        {
          if (stripMeter != null)
          { return stripMeter.UnitFontSize; }
          return 0;
        }
        set
        {
          if (stripMeter != null)
          {
            stripMeter.UnitFontSize = value;
          }
        }
      }
      public bool AllowUserToChangeStyle
      {
        get
        {
          if (stripMeter != null)
          {
            return stripMeter.AllowUserToChangeStyle;
          }
          return false;
        }
        set
        {
          if (stripMeter != null)
          {
            stripMeter.AllowUserToChangeStyle = value;
          }
        }
      }

      public ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eDisplayConfig Style
      {
        get
        {
          if (stripMeter != null)
          {
            return stripMeter.Style;
          }
          // Falls back to CutpointAndData when there is no child control.
          return ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eDisplayConfig.CutpointAndData;
        }
        set
        {
          if (stripMeter != null)
          {
            stripMeter.Style = value;
          }
        }
      }

      #endregion

      #region Component Designer generated code

      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          // Unsubscribes before disposal so events from an item that outlives this control no
          // longer reach it.
          RemoveMeterObject(_mainDataObject);
        }
        if (disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

      /// <summary>
      /// Sets the starting look of the child control. The range, scale labels, units and value set
      /// here are replaced once SetProperties runs for a bound item.
      /// </summary>
      private void InitializeComponent()
      {
        this.stripMeter = new ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter();
        this.SuspendLayout();
        // 
        // stripMeter
        // 
        this.stripMeter.AutoAdjustCutpoints = true;
        this.stripMeter.AutoRunTickRate = 250;
        this.stripMeter.BackColor = System.Drawing.Color.Black;
        this.stripMeter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.stripMeter.CutpointHigh = 599F;
        this.stripMeter.CutpointLabelColor = System.Drawing.Color.White;
        this.stripMeter.CutpointLow = 499F;
        this.stripMeter.DataAndBarAndStripLabel = "Display Mode";
        this.stripMeter.DataAndBarLabel = "Display Mode";
        this.stripMeter.DataOnlyLabel = "Display Mode";
        this.stripMeter.DisallowStripChart = true;
        this.stripMeter.Dock = System.Windows.Forms.DockStyle.Fill;
        this.stripMeter.Font = new System.Drawing.Font("MS Gothic", 20F);
        this.stripMeter.ForeColor = System.Drawing.Color.Cyan;
        this.stripMeter.Format = "";
        this.stripMeter.LegendColor = System.Drawing.Color.Lavender;
        this.stripMeter.LineStyle = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eLineStyle.Solid;
        this.stripMeter.Location = new System.Drawing.Point(0, 0);
        this.stripMeter.MaxValue = 100000F;
        this.stripMeter.Name = "stripMeter";
        this.stripMeter.Rounded = true;
        this.stripMeter.ScaleArray = new string[] {
            "0",
            " ",
            "1000",
            " ",
            "2000",
            " ",
            "3000",
            " ",
            "4000",
            " ",
            "5000",
            " ",
            "6000"};
        this.stripMeter.ScaleColor = System.Drawing.Color.Coral;
        this.stripMeter.SimulationType = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eSimulationType.Sine;
        this.stripMeter.Size = new System.Drawing.Size(235, 150);
        this.stripMeter.StripColor = System.Drawing.Color.Cyan;
        this.stripMeter.StripUnitsText = "Time Per Division";
        this.stripMeter.StripXIncrement = 2;
        this.stripMeter.Style = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eDisplayConfig.StripAndData;
        this.stripMeter.TabIndex = 0;
        this.stripMeter.TextValue = "?";
        this.stripMeter.UnitFontSize = 35;
        this.stripMeter.UnitsColor = System.Drawing.Color.Yellow;
        this.stripMeter.Value = -1F;
        this.stripMeter.ValueColor = System.Drawing.Color.White;
        this.stripMeter.ValueFontSize = 69;
        this.stripMeter.ValueType = ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter.eValueType.Numeric;
        // 
        // CSPXStripMeter
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.stripMeter);
        this.Name = "CSPXStripMeter";
        this.Size = new System.Drawing.Size(235, 150);
        this.ResumeLayout(false);
      }

      #endregion

    }
}

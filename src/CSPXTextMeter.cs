/*
 * Wraps an ActiveX text meter in a WinForms user control that mirrors one meter data item.
 * AddMeterObject detaches any earlier item, copies the new item's current value, limits, name, raw
 * value, units and valid values into this control, then subscribes to the item's change events,
 * and each handler pushes one changed property across. The value, name, units and valid values
 * reach the ActiveX meter, while Min and Max are only held in fields and RawValue passes through
 * to the item itself. Resizing picks one of three font-size sets by height, and Dispose
 * unsubscribes from the item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio
{
	public class CSPXTextMeter : UserControl, IRenviRio
	{
		/// <summary>
		/// The mirrored item, or null when none is attached; RawValue dereferences it directly, so
		/// that property needs an attached item.
		/// </summary>
		private IMeterDataItem _mainDataObject;
		/// <summary>
		/// Stored as given; the setter applies only the first entry to the meter.
		/// </summary>
		private System.Collections.Generic.List<Color> _colorList;
		private string _dataTag;
		private string[] _validValues;
		/// <summary>
		/// Min and Max are only held in these fields and are never passed to the meter.
		/// </summary>
		private string _min;
		private string _max;
		/// <summary>
		/// The ActiveX meter that fills this control and shows caption, value, units and scale
		/// text.
		/// </summary>
		private AxPSPXTxtMeter.AxRENTADEXTxtMeter textMeter;
		private IContainer components = null;
		public CSPXTextMeter()
		{
			InitializeComponent();
		}
		public CSPXTextMeter(System.Collections.Generic.List<Color> specifiedColorList)
		{
			// Must run before ColorList is set, because the setter writes to textMeter, which
			// InitializeComponent creates.
			InitializeComponent();
			this.ColorList = specifiedColorList;
		}
		/// <summary>
		/// Each handler below copies one property from the item into this control. AddMeterObject
		/// removes before calling this, so re-adding the same item does not subscribe it twice.
		/// </summary>
		private void SetEvents()
		{
			this._mainDataObject.ValueChanged += this._mainDataObject_ValueChanged;
			this._mainDataObject.MinChanged += this._mainDataObject_MinChanged;
			this._mainDataObject.MaxChanged += this._mainDataObject_MaxChanged;
			this._mainDataObject.NameChanged += this._mainDataObject_NameChanged;
			this._mainDataObject.RawValueChanged += this._mainDataObject_RawValueChanged;
			this._mainDataObject.UnitsChanged += this._mainDataObject_UnitsChanged;
			this._mainDataObject.ValidValuesChanged += this._mainDataObject_ValidValuesChanged;
		}
		private void _mainDataObject_ValidValuesChanged(object sender, EventArgs e)
		{
			this.ValidValues = this._mainDataObject.ValidValues;
		}
		private void _mainDataObject_UnitsChanged(object sender, EventArgs e)
		{
			this.Units = this._mainDataObject.Units;
		}
		private void _mainDataObject_NameChanged(object sender, EventArgs e)
		{
			this.DataItemName = this._mainDataObject.DataItemName;
		}
		private void _mainDataObject_RawValueChanged(object sender, EventArgs e)
		{
			// RawValue passes through to the item, so this assigns the item's raw value back onto
			// the same item.
			this.RawValue = this._mainDataObject.RawValue;
		}
		private void _mainDataObject_MaxChanged(object sender, EventArgs e)
		{
			this.Max = this._mainDataObject.Max;
		}
		private void _mainDataObject_MinChanged(object sender, EventArgs e)
		{
			this.Min = this._mainDataObject.Min;
		}
		private void _mainDataObject_ValueChanged(object sender, EventArgs e)
		{
			this.DisplayValue = this._mainDataObject.Value;
		}
		/// <summary>
		/// Does nothing when no item is attached, leaving the previous display in place.
		/// </summary>
		private void SetProperties()
		{
			if (this._mainDataObject != null)
			{
				this.DisplayValue = this._mainDataObject.Value;
				this.Min = this._mainDataObject.Min;
				this.Max = this._mainDataObject.Max;
				this.DataItemName = this._mainDataObject.DataItemName;
				this.RawValue = this._mainDataObject.RawValue;
				this.Units = this._mainDataObject.Units;
				this.ValidValues = this._mainDataObject.ValidValues;
			}
		}
		public void AddMeterObject(IMeterDataItem meterObject)
		{
			// A previous item is let go first. Properties are copied before subscribing, so the
			// display shows the item's current values before any change event arrives.
			this.RemoveMeterObject(this._mainDataObject);
			this._mainDataObject = meterObject;
			this.SetProperties();
			this.SetEvents();
		}
		public System.Collections.Generic.List<Color> ColorList
		{
			// Returns the list as stored, which may be null or empty.
			get
			{
				return this._colorList;
			}
			set
			{
				this._colorList = value;
				if (value != null && value.Count > 0)
				{
					// Only the first colour is used.
					this.textMeter.CtlForeColor = this._colorList[0];
					this.textMeter.ValueColor = this._colorList[0];
				}
			}
		}
		public string DataItemName
		{
			get
			{
				return this.textMeter.Caption;
			}
			set
			{
				this.textMeter.Caption = value;
			}
		}
		/// <summary>
		/// Not backed by the meter: reads and writes go to the attached item, and throw
		/// NullReferenceException when no item is attached.
		/// </summary>
		public string RawValue
		{
			get
			{
				return this.MeterDataObject.RawValue;
			}
			set
			{
				this.MeterDataObject.RawValue = value;
			}
		}
		public string DataTag
		{
			get
			{
				return this._dataTag;
			}
			set
			{
				this._dataTag = value;
			}
		}
		/// <summary>
		/// Reads and writes the meter's Value text; the item's ValueChanged event lands here.
		/// </summary>
		public string DisplayValue
		{
			get
			{
				return this.textMeter.Value;
			}
			set
			{
				this.textMeter.Value = value;
			}
		}
		public string Max
		{
			get
			{
				return this._max;
			}
			set
			{
				this._max = value;
			}
		}
		public IMeterDataItem MeterDataObject
		{
			get
			{
				return this._mainDataObject;
			}
			set
			{
				// Only copies the current values, after letting go of a different previous item.
				// Change events are subscribed only through AddMeterObject.
				if (value != this._mainDataObject)
				{
					this.RemoveMeterObject(this._mainDataObject);
				}
				this._mainDataObject = value;
				this.SetProperties();
			}
		}
		public string Min
		{
			get
			{
				return this._min;
			}
			set
			{
				this._min = value;
			}
		}
		/// <summary>
		/// Detaches whichever item is currently held, regardless of the argument, and returns true
		/// in every case. Values already shown on the meter are left as they are.
		/// </summary>
		public bool RemoveMeterObject(IMeterDataItem meterObject)
		{
			if (this._mainDataObject != null)
			{
				this._mainDataObject.ValueChanged -= this._mainDataObject_ValueChanged;
				this._mainDataObject.MinChanged -= this._mainDataObject_MinChanged;
				this._mainDataObject.MaxChanged -= this._mainDataObject_MaxChanged;
				this._mainDataObject.NameChanged -= this._mainDataObject_NameChanged;
				this._mainDataObject.RawValueChanged -= this._mainDataObject_RawValueChanged;
				this._mainDataObject.UnitsChanged -= this._mainDataObject_UnitsChanged;
				this._mainDataObject.ValidValuesChanged -= this._mainDataObject_ValidValuesChanged;
			}
			// Cleared even when already null, so repeated calls have no further effect.
			this._mainDataObject = null;
			return true;
		}
		public string Units
		{
			get
			{
				return this.textMeter.UOM;
			}
			set
			{
				this.textMeter.UOM = value;
			}
		}
		public string[] ValidValues
		{
			get
			{
				return this._validValues;
			}
			set
			{
				// A null array is stored but leaves the meter's previous scale text unchanged.
				this._validValues = value;
				if (this._validValues != null)
				{
					// Builds a bar-delimited list with leading and trailing bars, for example
					// {"Off","On"} gives "|Off|On|" and an empty array gives "|".
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append("|");
					foreach (string validValue in this._validValues)
					{
						stringBuilder.Append(validValue);
						stringBuilder.Append("|");
					}
					this.textMeter.ScaleText = stringBuilder.ToString();
				}
			}
		}
		public void SetDisplayModeText(string displayModeText)
		{
			// The indexed interop setter takes the text by ref.
			// Entry 2 of the caption list holds the display mode text.
			this.textMeter.set_CaptionList(2, ref displayModeText);
		}
		public void SetCutpointText(string cutpointText)
		{
		}
		public int ValueFontSize
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
		public int UnitFontSize
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			} 
		}
		/// <summary>
		/// Three height bands that do not overlap, so exactly one branch sets the fonts and
		/// refreshes: up to 150 gives scale/units/value sizes 12/12/28, 151 to 200 gives 16/16/36,
		/// above 200 gives 24/24/60. For example a height of 180 takes the middle band. The caption
		/// is always 20.
		/// </summary>
		private void CSPXTextMeter_Resize(object sender, EventArgs e)
		{
			Control control = sender as Control;
			if (control != null)
			{
				this.textMeter.CaptionFontSize = 20f;
				if (control.Height <= 150)
				{
					this.textMeter.ScaleFontSize = 12f;
					this.textMeter.UOMFontSize = 12f;
					this.textMeter.ValueFontSize = 28f;
					this.textMeter.Refresh();
				}
				if (control.Height > 150 && control.Height <= 200)
				{
					this.textMeter.ScaleFontSize = 16f;
					this.textMeter.UOMFontSize = 16f;
					this.textMeter.ValueFontSize = 36f;
					this.textMeter.Refresh();
				}
				if (control.Height > 200)
				{
					this.textMeter.ScaleFontSize = 24f;
					this.textMeter.UOMFontSize = 24f;
					this.textMeter.ValueFontSize = 60f;
					this.textMeter.Refresh();
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribes first so the item's events no longer call into this disposed
				// control.
				this.RemoveMeterObject(this._mainDataObject);
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The meter's saved ActiveX state is loaded from resources between BeginInit and EndInit.
		/// The Resize handler is attached after the 329×160 size is set, so font sizes come from
		/// that saved state until the first later resize.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CSPXTextMeter));
			this.textMeter = new AxPSPXTxtMeter.AxRENTADEXTxtMeter();
			((ISupportInitialize)this.textMeter).BeginInit();
			base.SuspendLayout();
			this.textMeter.Dock = DockStyle.Fill;
			this.textMeter.Enabled = true;
			this.textMeter.Location = new Point(0, 0);
			this.textMeter.Name = "textMeter";
			this.textMeter.OcxState = ((AxHost.State)componentResourceManager.GetObject("textMeter.OcxState"));
			this.textMeter.Size = new Size(329, 160);
			this.textMeter.TabIndex = 0;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.textMeter);
			base.Name = "CSPXTextMeter";
			base.Size = new Size(329, 160);
			base.Resize += new EventHandler(this.CSPXTextMeter_Resize);
			((ISupportInitialize)this.textMeter).EndInit();
			base.ResumeLayout(false);
		}
	}
}

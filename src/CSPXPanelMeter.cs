using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio {
    /// <summary>
    /// The eMeterType Enum may be used to determine the specific type of meter.
    /// </summary>
    public enum eMeterType {
        /// <summary>
        /// The standard meter.
        /// </summary>
        RenviRio = 0,
        /// <summary>
        /// The panel meter.
        /// </summary>
        PanelMeter = 1,
        /// <summary>
        /// The strip meter.
        /// </summary>
        StripMeter = 2,
    }

    /// <summary>
    ///  ----------------------------------------------------------------------------------------------------------------------
    ///  Class CSPXPanelMeter
    ///  Inherits:   WinForms.UserControl
    ///  Implements: IRenviRio
    ///  
    ///  This control displays a meter data item on a panel meter.
    ///  
    /// </summary>
    public class CSPXPanelMeter : UserControl, IRenviRio {
        /// <summary>
        /// This hosted ActiveX control holds the actual display state. Caption, value, range, units
        /// and decimal places are all read from and written to it directly.
        /// </summary>
        private AxPANEL3DLib.AxRenviRio panelMeter;
        private IMeterDataItem _mainDataObject;
        private IContainer components = null;

        /// <summary>
        /// Clean Up any resources being used
        /// </summary>
        /// <param name="disposing">@c true if managed resources should be disposed; Otherwise @c false.</param>
        protected override void Dispose(Boolean disposing) {
            // panelMeter is in Controls, so base.Dispose releases it along with the other child
            // controls. The item's events are unhooked, so the item no longer holds this control.
            if (disposing) {
                RemoveMeterObject(_mainDataObject);
            }
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Used to Initialize the RenviRio component
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSPXPanelMeter));
            this.panelMeter = new AxPANEL3DLib.AxRenviRio();
            ((System.ComponentModel.ISupportInitialize)(this.panelMeter)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMeter
            // 
            this.panelMeter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMeter.Enabled = true;
            this.panelMeter.Location = new System.Drawing.Point(0, 0);
            this.panelMeter.Name = "panelMeter";
            this.panelMeter.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("panelMeter.OcxState")));
            this.panelMeter.Size = new System.Drawing.Size(310, 164);
            this.panelMeter.TabIndex = 0;
            // 
            // CSPXPanelMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelMeter);
            this.Name = "CSPXPanelMeter";
            this.Size = new System.Drawing.Size(310, 164);
            ((System.ComponentModel.ISupportInitialize)(this.panelMeter)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructors

        /// <summary>
        /// The CSPXPanelMeter class may be used as a user control.  This control displays the data object defined
        /// in the "MeterDataObject" property.
        /// </summary>
        public CSPXPanelMeter() {
            // InitializeComponent() is generated in code, or via the Designer
            InitializeComponent();
        }

        /// <summary>
        /// The CSPXPanelMeter class may be used as a user control. This control displays the data object defined
        /// in the "MeterDataObject" property.
        /// </summary>
        /// <param name="specifiedColorList">the ColorList specified to initialize the meter with.</param>
        public CSPXPanelMeter(List<Color> specifiedColorList) {
            // InitializeComponent() is generated in code, or via the Designer
            InitializeComponent();

            // ColorList is set after InitializeComponent because its setter writes to panelMeter,
            // which is created there.
            ColorList = specifiedColorList;
        }
        #endregion

        /// <summary>
        /// Instantiate new CultureInfo object.
        /// </summary>
        CultureInfo ci = new CultureInfo(CultureInfo.InvariantCulture.ToString());

        #region Events
        /// <summary>
        /// Used to set Events, it adds hooks to catch events thrown from MainDataObject
        /// </summary>
        private void SetEvents() {
            // Each handler pushes one data item field into the matching property on the ActiveX
            // meter. ClearEvents must remove exactly this set.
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
            // A newly created delegate still unsubscribes, because delegate equality compares the
            // target and method, not the instance.
            _mainDataObject.ValueChanged -= new EventHandler(_mainDataObject_ValueChanged);
            _mainDataObject.MinChanged -= new EventHandler(_mainDataObject_MinChanged);
            _mainDataObject.MaxChanged -= new EventHandler(_mainDataObject_MaxChanged);
            _mainDataObject.NameChanged -= new EventHandler(_mainDataObject_NameChanged);
            _mainDataObject.UnitsChanged -= new EventHandler(_mainDataObject_UnitsChanged);
            _mainDataObject.ValidValuesChanged -= new EventHandler(_mainDataObject_ValidValuesChanged);
        }

        /// <summary>
        /// This Function Represents a hook to catch the ValidValuesChanged event.
        /// It sets the ValidValues Property with ValidValues From the DataObject.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_ValidValuesChanged(object sender, EventArgs e) {
            ValidValues = _mainDataObject.ValidValues;
        }

        /// <summary>
        /// This Function Represents a hook to catch the UnitsChanged event.
        /// It sets the Units Property with Units From the DataObject.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_UnitsChanged(object sender, EventArgs e) {
            Units = _mainDataObject.Units;
        }

        /// <summary>
        /// This Function Represents a hook to catch the NameChanged event.
        /// It sets the DataItemName Property with Name From the DataObject.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_NameChanged(object sender, EventArgs e) {
            DataItemName = _mainDataObject.DataItemName;
        }

        /// <summary>
        /// This Function Represents a hook to catch the MaxChanged event.
        /// It sets the Max Property with Max From the DataObject.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_MaxChanged(object sender, EventArgs e) {
            Max = _mainDataObject.Max;
        }

        /// <summary>
        /// This Function Represents a hook to catch the MinChanged event.
        /// It sets the Min Property with Min From the DataObject.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_MinChanged(object sender, EventArgs e) {
            Min = _mainDataObject.Min;
        }

        /// <summary>
        /// This Function Represents a hook to catch the ValueChanged event.
        /// It sets the DisplayValue Property with Value From the DataObject
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The Event Args.</param>
        void _mainDataObject_ValueChanged(object sender, EventArgs e) {
            DisplayValue = _mainDataObject.Value;
        }
        #endregion

        /// <summary>
        /// Sets the properties.
        /// </summary>
        private void SetProperties() {
            // With no item attached, every display property keeps its current value.
            if(_mainDataObject != null) {
                DisplayValue = _mainDataObject.Value;
                Min = _mainDataObject.Min;
                Max = _mainDataObject.Max;
                DataItemName = _mainDataObject.DataItemName;
                Units = _mainDataObject.Units;
                ValidValues = _mainDataObject.ValidValues;
            }
        }

        #region IRenviRio Members

        /// <summary>
        /// Adds an IMeterDataItem to the IRenviRio object
        /// </summary>
        /// <param name="meterObject"></param>
        public void AddMeterObject(IMeterDataItem meterObject) {
            // The current values are copied before events are hooked, so the meter shows the
            // item's state at once instead of waiting for the first change event. A previous
            // item is let go first.
            RemoveMeterObject(_mainDataObject);
            _mainDataObject = meterObject;
            SetProperties();
            SetEvents();
        }

        /// <summary>
        /// Gets or Sets the ColorList for the RenviRio Control
        /// </summary>
        public List<Color> ColorList {
            get { return _colorList; }
            set {
                // The list is stored even when it is null or empty. In that case the meter's
                // caption and value colors keep whatever they were.
                _colorList = value;
                if(value != null && value.Count > 0) {
                    // Only the first color is used, for both the caption and the value.
                    panelMeter.colorCaption = value[0];
                    panelMeter.colorValue = value[0];
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Display Name for the RenviRio objects.
        /// </summary>
        public string DataItemName {
            // The name is stored only on the meter's caption, so reading it returns whatever the
            // control currently holds.
            get { return panelMeter.caption; }
            set { panelMeter.caption = value; }
        }

        /// <summary>
        /// Gets or Sets a DataTag for the RenviRio objects.
        /// </summary>
        public string DataTag {
            get { return _dataTag; }
            set { _dataTag = value; }
        }

        /// <summary>
        /// Gets or Sets the Value to Be Displayed by the RenviRio.
        /// </summary>
        public string DisplayValue {
            // The value is read back from the meter as a double and formatted with the invariant
            // culture, the one the setter parses with.
            get { return panelMeter.value.ToString(ci); }
            set {
                Double tmpDisplayValue;
                // The string is parsed with the invariant culture, so "." is the decimal separator
                // whatever the machine locale. If the parse fails, the meter keeps its previous
                // value and decimal places.
                if (Double.TryParse(value, NumberStyles.Any, ci, out tmpDisplayValue))
                {
                    // Decimal places shown follow the digits after the last invariant decimal
                    // separator in the input string. For example, "12.340" gives index 3, so the
                    // fraction is "340" and the meter shows 3 places with value 12.34. For "42",
                    // LastIndexOf returns -1, so the +1 makes the index 0 and the fraction empty,
                    // giving 0 places.
                    Int32 decimalIndex = value.LastIndexOf(ci.NumberFormat.NumberDecimalSeparator) + 1;
                    String decimalPartOfValue;
                    if (decimalIndex > 0)
                    {
                        decimalPartOfValue = value.Substring(decimalIndex, value.Length - decimalIndex);
                    }
                    else
                    {
                        decimalPartOfValue = "";
                    }

                    // The value is written to the ActiveX control only when it differs, so
                    // repeated updates with the same formatting leave the control untouched.
                    if (panelMeter.decimalPlaces != decimalPartOfValue.Length)
                    {
                        panelMeter.decimalPlaces = (short)(decimalPartOfValue.Length);
                    }

                    // The exact double comparison means a string that parses to the current value,
                    // such as "5.0" after "5", changes only the decimal places.
                    if (panelMeter.value != tmpDisplayValue)
                    {
                        panelMeter.value = tmpDisplayValue;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Maximum Value that the RenviRio can display.
        /// </summary>
        public string Max {
            get { return panelMeter.maxValue.ToString(ci); }
            set {
                Double tmpValue; // Holds the value after a successful parse.
                // A string that fails to parse leaves the previous maximum in place.
                if(Double.TryParse(value, NumberStyles.Any, ci, out tmpValue)) {
                    panelMeter.maxValue = tmpValue;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the IMeterDataItem that the RenviRio represents.
        /// </summary>
        public IMeterDataItem MeterDataObject {
            get { return _mainDataObject; }
            set { if (value != _mainDataObject) { RemoveMeterObject(_mainDataObject); }
            _mainDataObject = value;
            // This copies the item's current values only, after letting go of a different previous
            // item. Change events are hooked by AddMeterObject.
            SetProperties();}
        }

        /// <summary>
        /// Gets or Sets the Minimum Value that the RenviRio can display.
        /// </summary>
        public string Min {
            get { return panelMeter.minValue.ToString(ci); }
            set {
                Double tmpValue; // Holds the value after a successful parse.
                // A string that fails to parse leaves the previous minimum in place.
                if(Double.TryParse(value, NumberStyles.Any, ci, out tmpValue)) {
                    panelMeter.minValue = tmpValue;
                }
            }
        }

        /// <summary>
        /// Removes the IMeterDataItem from the IRenviRio.
        /// </summary>
        /// <param name="meterObject"></param>
        /// <returns></returns>
        public bool RemoveMeterObject(IMeterDataItem meterObject) {
            // ClearEvents dereferences _mainDataObject, so it is skipped when no item is attached.
            if (_mainDataObject != null) {
                ClearEvents();
            }
            _mainDataObject = null;
            // The result is always true, whether or not an item was attached.
            return true;
        }

        /// <summary>
        /// Gets or Sets the Units that the represented IMeterDataItem displays in the RenviRio.
        /// </summary>
        public string Units {
            get { return panelMeter.uom; }
            set {
                panelMeter.uom = value;
                // The control is repainted right away so the new unit text appears without waiting
                // for a value change.
                panelMeter.Refresh();
            }
        }

        /// <summary>
        /// Gets or Sets the Valid Values string[] 
        /// </summary>
        public string[] ValidValues {
            get { return _validValues; }
            // These values are kept only on this control and are not passed to the meter.
            set { _validValues = value; }
        }
        private List<Color> _colorList;
        private String _dataTag;
        private string[] _validValues;

        /// <summary>
        /// Sets the display mode text shown by the meter.
        /// </summary>
        /// <param name="displayModeText">A text string the user wishes to display.</param>
        public void SetDisplayModeText(String displayModeText)
        {
            panelMeter.displayModeText = displayModeText;
        }

        /// <summary>
        /// Sets the cutpoint text shown by the meter.
        /// </summary>
        /// <param name="cutpointText">A text string the user wishes to display.</param>
        public void SetCutpointText(String cutpointText)
        {
            panelMeter.cutPointText = cutpointText;
        }

        #endregion

        #region IRenviRio Members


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

      #endregion
    }
}

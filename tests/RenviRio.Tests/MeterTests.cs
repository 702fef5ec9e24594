/*
 * Exercises the meter wrappers from the factory, the panel, text and plain RenviRio classes
 * against SampleDataItem sources, and checks what each wrapper pushes into its hosted display
 * control. Most tests attach an item with AddMeterObject, change the item's fields, and expect the
 * meter to follow those changes until RemoveMeterObject detaches it. The private helpers reach the
 * hosted strip control and its buttons, so assertions can read what is actually shown rather than
 * only the wrapper's own properties.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AxPANEL3DLib;
using AxPSPXTxtMeter;
using MeterExample;
using RENTADEX.ServiceSolutions.Generics.Interfaces;
using Xunit;
using StripControl = RENTADEX.ServiceSolutions.Generic.RENTADEXStripMeter.RENTADEXStripMeter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENTADEX.Generic.RenviRio.Tests
{
    public class MeterTests
    {
        /// <summary>
        /// A continuous source with range 0 to 6000, so the scale midpoint works out to 3000.
        /// </summary>
        private static SampleDataItem Speed()
        {
            return new SampleDataItem { DataType = eMeterDataType.Continuous, DataItemName = "Engine speed", Units = "rpm", Min = "0", Max = "6000", Value = "800", RawValue = "800" };
        }

        /// <summary>
        /// A discrete source with four valid values and "N" third in the list, which the discrete
        /// strip test relies on for its bar position.
        /// </summary>
        private static SampleDataItem Gear()
        {
            return new SampleDataItem { DataType = eMeterDataType.Discrete, DataItemName = "Gear", Units = "", ValidValues = new[] { "P", "R", "N", "D" }, Value = "N" };
        }

        /// <summary>
        /// Assumes the wrapper hosts the strip control as its first child; the cast throws if that
        /// ever changes.
        /// </summary>
        private static StripControl Strip(IRenviRio meter)
        {
            return (StripControl)((Control)meter).Controls[0];
        }

        /// <summary>
        /// Single throws when no button, or more than one, carries the text, so each call also
        /// checks that a label was applied exactly once.
        /// </summary>
        private static Button ButtonLabelled(IRenviRio meter, string text)
        {
            return Strip(meter).Controls.OfType<Button>().Single(b => b.Text == text);
        }

        [Fact]
        public void Factory_PicksStripMeterByDataType()
        {
            // The overload without a colour list is used here, so only the style and style-lock
            // rules are checked for discrete.
            CSPXStripMeter discrete = (CSPXStripMeter)CRenviRioFactory.GetMeter(eMeterDataType.Discrete);
            Assert.False(discrete.AllowUserToChangeStyle);
            Assert.Equal(StripControl.eDisplayConfig.BarAndData, discrete.Style);

            // The undefined value 7 is expected to fall back to the continuous configuration, like
            // Continuous itself.
            foreach (eMeterDataType other in new[] { eMeterDataType.Continuous, (eMeterDataType)7 })
            {
                CSPXStripMeter continuous = (CSPXStripMeter)CRenviRioFactory.GetMeter(new List<Color> { Color.Red }, other);
                Assert.True(continuous.AllowUserToChangeStyle);
                Assert.Equal(StripControl.eDisplayConfig.StripAndData, continuous.Style);
                Assert.Equal(Color.Red, Strip(continuous).ValueColor);
            }
        }

        [Fact]
        public void ColorList_EmptyOrNullLeavesTheColours()
        {
            // An empty list and a null list both leave the default white value colour, and the
            // text meter keeps its default black.
            Assert.Equal(Color.White, Strip(CRenviRioFactory.GetMeter(new List<Color>(), eMeterDataType.Discrete)).ValueColor);
            Assert.Equal(Color.White, Strip(CRenviRioFactory.GetMeter(null, eMeterDataType.Continuous)).ValueColor);
            CSPXTextMeter text = new CSPXTextMeter(new List<Color>());
            Assert.Equal(Color.Black, ((AxRENTADEXTxtMeter)text.Controls[0]).ValueColor);
        }

        [Fact]
        public void StripMeter_ShowsAndFollowsContinuousItem()
        {
            SampleDataItem speed = Speed();
            IRenviRio meter = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            meter.AddMeterObject(speed);
            Assert.Equal(new[] { "Engine speed", "rpm", "0", "6000", "800" }, new[] { meter.DataItemName, meter.Units, meter.Min, meter.Max, meter.DisplayValue });
            // Five scale slots hold min, blank, midpoint, blank, max: (0 + 6000) / 2 = 3000.
            Assert.Equal(new[] { "0", "", "3000", "", "6000" }, Strip(meter).ScaleArray);

            speed.Value = "1200";
            speed.Max = "8000";
            speed.Min = "2000";
            speed.DataItemName = "Speed";
            speed.ValidValues = new[] { "x" };
            // After the attach, changes made to the item are expected to show through the meter
            // without any further call; the scale is rebuilt too, (2000 + 8000) / 2 = 5000.
            Assert.Equal(new[] { "Speed", "2000", "8000", "1200" }, new[] { meter.DataItemName, meter.Min, meter.Max, meter.DisplayValue });
            Assert.Equal(new[] { "2000", "", "5000", "", "8000" }, Strip(meter).ScaleArray);
            Assert.Equal(speed.ValidValues, meter.ValidValues);
            speed.RawValue = "77";
            Assert.Equal("77", ((CSPXStripMeter)meter).RawValue);
            speed.Units = "Off";
            // Units of "Off" switch the range to 0..1, overriding the item's 2000..8000.
            Assert.Equal(new[] { "Off", "0", "1" }, new[] { meter.Units, meter.Min, meter.Max });

            SampleDataItem unitless = Speed();
            unitless.Units = null;
            IRenviRio plain = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            plain.AddMeterObject(unitless);
            // Null units must not trigger that on/off range, so the item's own limits stay.
            Assert.Equal(new[] { "0", "6000" }, new[] { plain.Min, plain.Max });
        }

        [Fact]
        public void StripMeter_IgnoresMinNotBelowMaxAndMaxNotAboveMin()
        {
            IRenviRio meter = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            meter.AddMeterObject(Speed());
            // 6000 is not below the current max of 6000, so it is rejected; likewise 0 is not
            // above min 0, and "low" does not parse, so all three writes leave 0..6000.
            meter.Min = "6000";
            meter.Max = "0";
            meter.Min = "low";
            Assert.Equal(new[] { "0", "6000" }, new[] { meter.Min, meter.Max });
        }

        [Fact]
        public void StripMeter_CopiesWithoutFollowingAndStopsFollowingOnRemove()
        {
            SampleDataItem copied = Speed(), removed = Speed();
            IRenviRio meter = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            // Assigning MeterDataObject takes the item's values once, unlike AddMeterObject, so
            // the later change to 900 is not seen.
            meter.MeterDataObject = copied;
            Assert.Equal("800", meter.DisplayValue);
            copied.Value = "900";
            Assert.Equal("800", meter.DisplayValue);

            meter.AddMeterObject(removed);
            // Values from the first assignment remain after removal, and none of the later
            // changes, including "OFF" units, reach the meter.
            Assert.True(meter.RemoveMeterObject(removed));
            removed.Value = "1500";
            removed.RawValue = "1500";
            removed.Units = "OFF";
            Assert.Equal(new[] { "800", "rpm", "6000" }, new[] { meter.DisplayValue, meter.Units, meter.Max });
        }

        [Fact]
        public void StripMeter_ShowsDiscreteValueAsTextWithBarAtItsIndex()
        {
            SampleDataItem gear = Gear();
            IRenviRio meter = CRenviRioFactory.GetMeter(eMeterDataType.Discrete);
            meter.AddMeterObject(gear);
            // Four valid values give a 0..5 range: one slot per value plus a blank slot at each
            // end.
            Assert.Equal(new[] { "0", "5" }, new[] { meter.Min, meter.Max });
            Assert.Equal(new[] { "", "P", "R", "N", "D", "" }, Strip(meter).ScaleArray);
            Assert.Equal("N", Strip(meter).TextValue);
            // "N" sits at index 3 of the padded scale {"", P, R, N, D, ""}, so the bar value is 3;
            // "D" moves it to 4.
            Assert.Equal(3f, Strip(meter).Value);
            gear.Value = "D";
            Assert.Equal("D", Strip(meter).TextValue);
            Assert.Equal(4f, Strip(meter).Value);
        }

        [Fact]
        public void StripMeter_LabelsFontsAndUserStyleChange()
        {
            IRenviRio continuous = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            IRenviRio discrete = CRenviRioFactory.GetMeter(eMeterDataType.Discrete);
            continuous.AddMeterObject(Speed());
            discrete.AddMeterObject(Gear());
            continuous.ValueFontSize = 30;
            continuous.UnitFontSize = 15;
            Assert.Equal(new[] { 30, 15 }, new[] { Strip(continuous).ValueFontSize, Strip(continuous).UnitFontSize });

            // The meters must sit on a shown form, otherwise WinForms reports Visible as false for
            // every button and the visibility checks below would mean nothing.
            using (Form form = new Form())
            {
                form.Controls.Add((Control)continuous);
                form.Controls.Add((Control)discrete);
                form.Show();
                foreach (IRenviRio meter in new[] { continuous, discrete })
                {
                    meter.SetDisplayModeText("Mode");
                    meter.SetCutpointText("Limits");
                    Assert.True(ButtonLabelled(meter, "Limits").Visible);
                }
                // A click on a user-changeable meter moves the style on from StripAndData to
                // CutpointAndData.
                ButtonLabelled(continuous, "Mode").PerformClick();
                Assert.Equal(StripControl.eDisplayConfig.CutpointAndData, ((CSPXStripMeter)continuous).Style);
                Button fixedStyle = ButtonLabelled(discrete, "Mode");
                // The discrete meter locks its style, so its mode button is hidden and even a
                // programmatic click leaves BarAndData in place.
                Assert.False(fixedStyle.Visible);
                fixedStyle.PerformClick();
                Assert.Equal(StripControl.eDisplayConfig.BarAndData, ((CSPXStripMeter)discrete).Style);
            }
        }

        [Fact]
        public void PanelMeter_ShowsAndFollowsItem()
        {
            SampleDataItem coolant = new SampleDataItem { DataItemName = "Coolant", Units = "C", Min = "0", Max = "130", Value = "12.340" };
            CSPXPanelMeter meter = new CSPXPanelMeter(new List<Color> { Color.Red });
            AxRenviRio shown = (AxRenviRio)meter.Controls[0];
            meter.AddMeterObject(coolant);
            meter.SetDisplayModeText("Mode");
            meter.SetCutpointText("Limits");
            // "12.340" yields value 12.34 with three decimal places counted from the digits in the
            // text, and the single list colour is used for both caption and value.
            Assert.Equal(new object[] { 12.34, (short)3, 0.0, 130.0, "C", "Coolant", Color.Red, Color.Red, "Mode", "Limits" },
                new object[] { shown.value, shown.decimalPlaces, shown.minValue, shown.maxValue, shown.uom, shown.caption, shown.colorCaption, shown.colorValue, shown.displayModeText, shown.cutPointText });
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under German culture the comma is the decimal separator; reassigning the display
            // value there must still give 12.34, so the number does not depend on the thread
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                meter.DisplayValue = meter.DisplayValue;
            }
            finally
            {
                // Restored in finally, so a failure above cannot leave the German culture set on
                // this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(12.34, shown.value);

            coolant.Value = "42";
            // A whole number gives zero decimal places.
            Assert.Equal(new object[] { 42.0, (short)0 }, new object[] { shown.value, shown.decimalPlaces });
            coolant.Value = "hot";
            coolant.Max = "150";
            coolant.Units = "F";
            // "hot" does not parse, so the value stays at 42, while the max and unit changes still
            // come through.
            Assert.Equal(new object[] { 42.0, 150.0, "F" }, new object[] { shown.value, shown.maxValue, shown.uom });

            meter.RemoveMeterObject(coolant);
            coolant.Value = "50";
            Assert.Equal(42.0, shown.value);
        }

        [Fact]
        public void TextMeter_ShowsAndFollowsItem()
        {
            SampleDataItem fan = new SampleDataItem { DataType = eMeterDataType.Discrete, DataItemName = "Fan", Units = "speed", ValidValues = new[] { "LO", "HI" }, Value = "LO", RawValue = "0" };
            CSPXTextMeter meter = new CSPXTextMeter(new List<Color> { Color.Red });
            AxRENTADEXTxtMeter shown = (AxRENTADEXTxtMeter)meter.Controls[0];
            meter.AddMeterObject(fan);
            meter.SetDisplayModeText("Mode");
            // Valid values are shown as one bar-delimited string, and the display mode text goes
            // into caption slot 2.
            Assert.Equal(new[] { "Fan", "LO", "speed", "|LO|HI|", "Mode" }, new[] { shown.Caption, shown.Value, shown.UOM, shown.ScaleText, shown.get_CaptionList(2) });
            Assert.Equal(Color.Red, shown.ValueColor);

            fan.Value = "HI";
            fan.RawValue = "1";
            // Setting the meter's raw value writes back into the attached item, overwriting the
            // "1" just set on it.
            meter.RawValue = "2";
            Assert.Equal(new[] { "HI", "2" }, new[] { shown.Value, fan.RawValue });

            meter.RemoveMeterObject(fan);
            fan.Value = "LO";
            // After removal the display keeps "HI" even though the item went back to "LO".
            Assert.Equal("HI", shown.Value);
        }

        /// <summary>
        /// Heights 150, 200 and 201 probe the edges of the font bands; the caption stays at 20 in
        /// every band.
        /// </summary>
        [Theory]
        [InlineData(150, 12f, 28f)]
        [InlineData(200, 16f, 36f)]
        [InlineData(201, 24f, 60f)]
        public void TextMeter_HeightBandsSetFontSizes(int height, float scaleAndUnits, float value)
        {
            CSPXTextMeter meter = new CSPXTextMeter();
            AxRENTADEXTxtMeter shown = (AxRENTADEXTxtMeter)meter.Controls[0];
            meter.Height = height;
            Assert.Equal(new[] { 20f, scaleAndUnits, scaleAndUnits, value }, new[] { shown.CaptionFontSize, shown.ScaleFontSize, shown.UOMFontSize, shown.ValueFontSize });
        }

        [Fact]
        public void RenviRio_ShowsFollowsAndStopsFollowing()
        {
            SampleDataItem battery = new SampleDataItem { DataItemName = "Battery", Units = "V", Min = "10", Max = "15", Value = "15" };
            RenviRio meter = new RenviRio(new List<Color> { Color.Blue });
            meter.AddMeterObject(battery);
            Assert.Equal(new[] { "Battery", "V", "10", "15", "15" }, new[] { meter.DataItemName, meter.Units, meter.Min, meter.Max, meter.DisplayValue });
            using (Bitmap bitmap = new Bitmap(meter.Width, meter.Height))
            {
                meter.DrawToBitmap(bitmap, new Rectangle(Point.Empty, meter.Size));
                // A pixel near the right edge is expected in the blue from the colour list,
                // confirming the list reaches the drawn output and not only a property.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(meter.Width - 10, 70).ToArgb());
            }

            battery.Value = "12.5";
            battery.DataItemName = "Volts";
            Assert.Equal(new[] { "Volts", "12.5" }, new[] { meter.DataItemName, meter.DisplayValue });

            // RemoveMeterObject returns true for an attached item; the value read afterwards stays
            // at 12.5.
            Assert.True(meter.RemoveMeterObject(battery));
            battery.Value = "13";
            Assert.Equal("12.5", meter.DisplayValue);
        }
    }
}

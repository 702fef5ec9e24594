/*
 * Builds a window of five meters, each bound to its own sample data item, and a one-second timer
 * that rewrites the items' values so that the meters follow. Main creates the items first and then
 * the meters: two come from the factory and three are built directly. Each meter goes through
 * Show, which binds its item before placing the meter on the panel. Only then does Main start the
 * timer and run the form. The timer is the Windows Forms one, so its ticks and the meters'
 * repaints all run on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RENTADEX.Generic.RenviRio;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace MeterExample
{
    /// <summary>
    /// Shows every meter of the library, each bound to its own data item, and changes the items
    /// every second so that the meters follow.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            SampleDataItem speed = new SampleDataItem { DataType = eMeterDataType.Continuous, DataItemName = "Engine speed", Units = "rpm", Min = "0", Max = "6000", Value = "800" };
            SampleDataItem gear = new SampleDataItem { DataType = eMeterDataType.Discrete, DataItemName = "Gear", Units = "", ValidValues = new string[] { "P", "R", "N", "D" }, Value = "P" };
            SampleDataItem coolant = new SampleDataItem { DataType = eMeterDataType.Continuous, DataItemName = "Coolant", Units = "°C", Min = "0", Max = "130", Value = "85.0" };
            SampleDataItem fan = new SampleDataItem { DataType = eMeterDataType.Discrete, DataItemName = "Fan", Units = "speed", ValidValues = new string[] { "LO", "HI" }, Value = "LO" };
            SampleDataItem battery = new SampleDataItem { DataType = eMeterDataType.Continuous, DataItemName = "Battery", Units = "V", Min = "10", Max = "15", Value = "12.6" };

            IRenviRio speedMeter = CRenviRioFactory.GetMeter(eMeterDataType.Continuous);
            // The factory overload takes a color list; in RenviRio the first color of such a list
            // colors the value.
            IRenviRio gearMeter = CRenviRioFactory.GetMeter(new List<Color> { Color.Lime }, eMeterDataType.Discrete);
            // A chained assignment, so both meters get the same size.
            speedMeter.ValueFontSize = gearMeter.ValueFontSize = 28;
            speedMeter.UnitFontSize = gearMeter.UnitFontSize = 14;
            speedMeter.SetCutpointText("Limits");
            gearMeter.SetCutpointText("Limits");

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            Show(panel, speedMeter, speed);
            Show(panel, gearMeter, gear);
            Show(panel, new CSPXPanelMeter(), coolant);
            Show(panel, new CSPXTextMeter(), fan);
            // DarkBlue becomes the value color, because ColorList takes its first entry when the
            // list is not empty.
            Show(panel, new RenviRio(new List<Color> { Color.DarkBlue }), battery);

            int tick = 0;
            Timer timer = new Timer { Interval = 1000 };
            timer.Tick += delegate
            {
                tick++;
                // The multiplication and the remainder bind left to right, so this is (tick * 350)
                // % 5200. At tick 15 that is 5250 % 5200 = 50, which gives 850. The remainder is
                // under 5200, so the speed stays below the item's Max of 6000.
                speed.Value = (800 + tick * 350 % 5200).ToString(CultureInfo.InvariantCulture);
                // The index wraps with the list length, so the gear cycles P, R, N, D; tick 1
                // gives R.
                gear.Value = gear.ValidValues[tick % gear.ValidValues.Length];
                // This is (tick % 20) * 0.5, so the coolant runs from 85.0 to 94.5; tick 7 gives
                // 88.5. The invariant culture keeps a '.' decimal point, which RenviRio's
                // invariant parse of the value needs.
                coolant.Value = (85 + tick % 20 * 0.5).ToString("0.0", CultureInfo.InvariantCulture);
                fan.Value = fan.ValidValues[tick % fan.ValidValues.Length];
                // The battery runs from 12.0 to 13.4 and then wraps; tick 3 gives 12.3.
                battery.Value = (12.0 + tick % 15 * 0.1).ToString("0.0", CultureInfo.InvariantCulture);
            };
            // The timer starts before the form exists, but its ticks are only handled once
            // Application.Run pumps messages.
            timer.Start();

            Form form = new Form { Text = "Meter example", ClientSize = new Size(1000, 380) };
            form.Controls.Add(panel);
            Application.Run(form);
        }

        /// <summary>
        /// Binds the item to the meter and puts the meter on the panel.
        /// </summary>
        private static void Show(FlowLayoutPanel panel, IRenviRio meter, IMeterDataItem item)
        {
            // Binding first copies the item's current values into the meter and hooks its change
            // events, so the meter paints real data on its first showing.
            meter.AddMeterObject(item);
            // The interface does not make a meter a Control, so this cast throws
            // InvalidCastException for any implementation that is not one.
            panel.Controls.Add((Control)meter);
        }
    }
}

/*
 * Declares a meter that binds to one data item, copies the item's values into its own display
 * properties and repaints as they change.
 */
using System.Collections.Generic;
using System.Drawing;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio
{
    /// <summary>
    /// A meter control that shows one IMeterDataItem and follows its changes once it is added.
    /// </summary>
    public interface IRenviRio
    {
        /// <summary>
        /// Binds the item, replacing any item bound before, and hooks its change events.
        /// </summary>
        void AddMeterObject(IMeterDataItem meterObject);
        bool RemoveMeterObject(IMeterDataItem meterObject);
        List<Color> ColorList { get; set; }
        string DataItemName { get; set; }
        string DataTag { get; set; }
        string DisplayValue { get; set; }
        string Max { get; set; }
        string Min { get; set; }
        string Units { get; set; }
        /// <summary>
        /// Setting this in RenviRio copies the item's values but hooks no events, so later changes
        /// are not followed.
        /// </summary>
        IMeterDataItem MeterDataObject { get; set; }
        string[] ValidValues { get; set; }
        void SetDisplayModeText(string displayModeText);
        void SetCutpointText(string cutpointText);
        int ValueFontSize { get; set; }
        int UnitFontSize { get; set; }
    }
}

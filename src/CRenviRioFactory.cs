/*
 * Builds a meter control for the IRenviRio interface. The concrete class depends on two inputs:
 * the data type passed in and the private _meterType setting. Both GetMeter overloads follow the
 * same table, and the second only passes a colour list on to each constructor. Discrete data gets
 * a text meter or a strip meter locked to bar-and-data. Continuous data, and any other data type,
 * gets a panel meter or a strip meter with its constructor defaults.
 */
using System.Collections.Generic;
using System.Drawing;
using RENTADEX.ServiceSolutions.Generic.RENTADEXStripMeter;
using RENTADEX.ServiceSolutions.Generics.Interfaces;

namespace RENTADEX.Generic.RenviRio
{
    public static class CRenviRioFactory
    {
        /// <summary>
        /// Selects the kind of control for every call. It is not assigned anywhere else in this
        /// class, so as set here both overloads return a CSPXStripMeter.
        /// </summary>
        private static eMeterType _meterType = eMeterType.StripMeter;

        /// <summary>
        /// Returns a new meter on each call, with no data item attached and no colour list.
        /// </summary>
        public static IRenviRio GetMeter(eMeterDataType dataType)
        {
            IRenviRio meter;
            switch (dataType)
            {
                // For discrete data the strip meter is fixed to the bar-and-data style and the
                // user cannot change it. This replaces the constructor's default of
                // strip-and-data, which users may change.
                case eMeterDataType.Discrete:
                    switch (_meterType)
                    {
                        case eMeterType.RenviRio:
                            meter = new RenviRio();
                            break;
                        case eMeterType.PanelMeter:
                            meter = new CSPXTextMeter();
                            break;
                        case eMeterType.StripMeter:
                            CSPXStripMeter nuMeter = new CSPXStripMeter();
                            nuMeter.AllowUserToChangeStyle = false;
                            nuMeter.Style = RENTADEXStripMeter.eDisplayConfig.BarAndData;
                            meter = nuMeter;
                            break;
                        default:
                            meter = new CSPXStripMeter();
                            break;
                    }
                    break;
                case eMeterDataType.Continuous:
                // Any value other than Discrete lands here, so an unknown data type is treated as
                // continuous.
                default:
                    {
                        switch (_meterType)
                        {
                            case eMeterType.RenviRio:
                                meter = new RenviRio();
                                break;
                            case eMeterType.PanelMeter:
                                meter = new CSPXPanelMeter();
                                break;
                            case eMeterType.StripMeter:
                                meter = new CSPXStripMeter();
                                break;
                            default:
                                // An unknown _meterType value falls back to a plain strip meter,
                                // the same as the StripMeter case.
                                meter = new CSPXStripMeter();
                                break;
                        }
                    }
                    break;
            }
            return meter;
        }

        /// <summary>
        /// Makes the same choice as the overload above, and colors goes unchanged to the chosen
        /// constructor. A strip meter uses only the first entry, and a null or empty list leaves
        /// its default value colour.
        /// </summary>
        public static IRenviRio GetMeter(List<Color> colors, eMeterDataType dataType)
        {
            IRenviRio meter;
            switch (dataType)
            {
                case eMeterDataType.Discrete:
                    switch (_meterType)
                    {
                        case eMeterType.RenviRio:
                            meter = new RenviRio(colors);
                            break;
                        case eMeterType.PanelMeter:
                            meter = new CSPXTextMeter(colors);
                            break;
                        case eMeterType.StripMeter:
                            // Gets the same fixed style as in the first overload; the constructor
                            // applies the colour list before the style is set here.
                            CSPXStripMeter nuMeter = new CSPXStripMeter(colors);
                            nuMeter.AllowUserToChangeStyle = false;
                            nuMeter.Style = RENTADEXStripMeter.eDisplayConfig.BarAndData;
                            meter = nuMeter;
                            break;
                        default:
                            meter = new CSPXStripMeter(colors);
                            break;
                    }
                    break;
                case eMeterDataType.Continuous:
                default:
                    {
                        switch (_meterType)
                        {
                            case eMeterType.RenviRio:
                                meter = new RenviRio(colors);
                                break;
                            case eMeterType.PanelMeter:
                                meter = new CSPXPanelMeter(colors);
                                break;
                            case eMeterType.StripMeter:
                                meter = new CSPXStripMeter(colors);
                                break;
                            default:
                                meter = new CSPXStripMeter(colors);
                                break;
                        }
                    }
                    break;
            }
            return meter;
        }

    }
}

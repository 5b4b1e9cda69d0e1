/*
 * Declares the concrete ENET device kind for the 100 model; its Name hides the Name of the
 * abstract ENET kind.
 */
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibEnet100DeviceKind))]
    public class GpibEnet100DeviceKind : GpibEnetDeviceKind
    {
        public static new readonly KindName Name = KindName.Get("GPIBEnet100DeviceDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

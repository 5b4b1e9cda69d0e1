/*
 * Declares the concrete ENET device kind for the 1000 model; its Name hides the Name of the
 * abstract ENET kind.
 */
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibEnet1000DeviceKind))]
    public class GpibEnet1000DeviceKind : GpibEnetDeviceKind
    {
        public static new readonly KindName Name = KindName.Get("GPIBEnet1000DeviceDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

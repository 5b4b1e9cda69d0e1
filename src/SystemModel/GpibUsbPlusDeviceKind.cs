/*
 * Registers the Plus USB device kind for the HS+ item; its Name hides the base USB kind's Name.
 */
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibUsbPlusDeviceKind))]
    public class GpibUsbPlusDeviceKind : GpibUsbDeviceKind
    {
        public static new readonly KindName Name = KindName.Get("GPIBUsbPlusDeviceDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

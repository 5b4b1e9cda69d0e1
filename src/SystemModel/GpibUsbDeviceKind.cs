/*
 * Registers the USB GPIB device kind that the USB B and HS items use; it is also the base of the
 * Plus kind.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibUsbDeviceKind))]
    public class GpibUsbDeviceKind : DeviceKind
    {
        public static readonly KindName Name = KindName.Get("GPIBUsbDeviceDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

/*
 * Registers an abstract ENET device kind that the 100 and 1000 device kinds derive from, and each
 * of those hides Name with its own.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibEnetDeviceKind), IsAbstract = true)]
    public class GpibEnetDeviceKind : DeviceKind
    {
        public static readonly KindName Name = KindName.Get("GPIBEnetDeviceDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

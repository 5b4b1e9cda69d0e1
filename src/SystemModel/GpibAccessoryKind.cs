/*
 * Registers a device kind for GPIB accessories, named by its own kind name in the GPIB system
 * model namespace.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibAccessoryKind))]
    public class GpibAccessoryKind : DeviceKind
    {
        public static readonly KindName Name = KindName.Get("GPIBAccessoryDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

/*
 * Registers the desktop module kind that the PCI, PCIe and PMC GPIB catalog items use for their
 * module roots.
 */
using NationalInstruments.Desktop.SystemModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibDesktopModuleKind))]
    public class GpibDesktopModuleKind : DesktopModuleKind
    {
        public static readonly KindName Name = KindName.Get("GPIBDesktopModuleDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

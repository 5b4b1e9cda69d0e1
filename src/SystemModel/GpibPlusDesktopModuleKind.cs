/*
 * Registers the Plus desktop module kind for the PCI and PCIe GPIB+ items; its Name hides the base
 * desktop kind's Name.
 */
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibPlusDesktopModuleKind))]
    public class GpibPlusDesktopModuleKind : GpibDesktopModuleKind
    {
        public static new readonly KindName Name = KindName.Get("GPIBPlusDesktopModuleDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

/*
 * Exports the catalog entry for a PMC GPIB board, with full platform support and hardware
 * identifier numbers. It is built like the PCI board, but from its own hardware info.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPciMezzanineCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments",
                                    "NI PMC-GPIB",
                                    1,
                                    4243,
                                    51249)]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.Full)]
    public class GpibPciMezzanineCatalogItem : ICatalogItemExport<GpibDesktopModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPmc", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // Shares GpibDesktopModuleKind with the PCI and PCIe items; only the hardware info
            // passed to the helper tells them apart.
            new GpibDesktopModuleCatalogItemBuilderHelper(new GpibPciMezzanineInfo()).BuildGpibItem(builder, GpibDesktopModuleKind.Name);
        }
    }
}

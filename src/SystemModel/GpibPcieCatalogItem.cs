/*
 * Exports the catalog entry for a PCIe GPIB board, which is never hardware-detected and is built
 * as a GpibDesktopModuleKind module.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPcieCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments", "NI PCIe-GPIB")]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.UnComparabilityTarget)]
    public class GpibPcieCatalogItem : ICatalogItemExport<GpibDesktopModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPcie", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // Same helper and kind as the PCI item; the PCIe hardware info supplies the product
            // family and item names for the root.
            new GpibDesktopModuleCatalogItemBuilderHelper(new GpibPcieInfo()).BuildGpibItem(builder, GpibDesktopModuleKind.Name);
        }
    }
}

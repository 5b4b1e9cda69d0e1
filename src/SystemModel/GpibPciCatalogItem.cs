/*
 * Exports the catalog entry for a PCI GPIB board, which is never hardware-detected and is built as
 * a GpibDesktopModuleKind module.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPciCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments", "NI PCI-GPIB")]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.UnComparabilityTarget)]
    public class GpibPciCatalogItem : ICatalogItemExport<GpibDesktopModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPci", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        { 
            // The desktop helper creates a module root from the kind and the hardware info's
            // names, then adds the GPIB controller; it adds no connector.
            new GpibDesktopModuleCatalogItemBuilderHelper(new GpibPciInfo()).BuildGpibItem(builder, GpibDesktopModuleKind.Name);
        }
    }
}

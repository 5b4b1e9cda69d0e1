/*
 * Exports the catalog entry for the PCIe GPIB+ board, built through the desktop module helper but
 * against the derived GpibPlusDesktopModuleKind.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPciePlusCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments", "NI PCIe-GPIB+")]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.UnComparabilityTarget)]    
    public class GpibPciePlusCatalogItem : ICatalogItemExport<GpibPlusDesktopModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPciePlus", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // Passing GpibPlusDesktopModuleKind.Name keeps the root kind in step with the generic
            // argument; the hidden base Name would give the plain desktop kind.
            new GpibDesktopModuleCatalogItemBuilderHelper(new GpibPciePlusInfo()).BuildGpibItem(builder, GpibPlusDesktopModuleKind.Name);
        }
    }
}

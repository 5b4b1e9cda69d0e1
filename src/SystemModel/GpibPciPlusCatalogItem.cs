/*
 * Exports the catalog entry for the PCI GPIB+ board, built through the desktop module helper but
 * against the derived GpibPlusDesktopModuleKind.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPciPlusCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments", "NI PCI-GPIB+")]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.UnComparabilityTarget)]
    public class GpibPciPlusCatalogItem : ICatalogItemExport<GpibPlusDesktopModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPciPlus", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // GpibPlusDesktopModuleKind.Name hides the base Name, so the root kind matches the
            // generic argument; GpibDesktopModuleKind.Name would name a different kind.
            new GpibDesktopModuleCatalogItemBuilderHelper(new GpibPciPlusInfo()).BuildGpibItem(builder, GpibPlusDesktopModuleKind.Name);
        }
    }
}

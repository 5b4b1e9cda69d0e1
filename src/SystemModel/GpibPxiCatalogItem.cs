/*
 * Exports the catalog entry for a PXI GPIB module. Its module metadata declares a CompactPCI
 * hybrid slot connector, and it is built as a GpibPxiModuleKind.
 */
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibPxiCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments",
                                    "NI PXI-GPIB",
                                    1,
                                    4243,
                                    51233)]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithModuleMetadata(typeof(CompactPciHybridConnectorCatalogItem))]
    public class GpibPxiCatalogItem : ICatalogItemExport<GpibPxiModuleKind>
    {
        public static readonly XName Name = XName.Get("GpibPxi", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // The PXI helper creates the module root, adds a slot connector labelled PXI of the
            // CompactPciHybridConnectorCatalogItem type, and then adds the GPIB controller.
            new GpibPxiModuleCatalogItemBuilderHelper(new GpibPxiInfo()).BuildGpibItem(builder, GpibPxiModuleKind.Name);
        }
    }
}

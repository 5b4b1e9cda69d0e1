/*
 * Exports the catalog entry for an Ethernet GPIB device that the user defines and that is never
 * detected. It is built as a GpibEnet1000DeviceKind through the shared ENET helper.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibEnet1000CatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments", "NI GPIB-ENET/1000")]
    [WithHardwareDetectionMetadata(HardwareDetection.UserDefinitionOnly)]
    public class GpibEnet1000CatalogItem : ICatalogItemExport<GpibEnet1000DeviceKind>
    {
        public static readonly XName Name = XName.Get("GpibEnet1000", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // The ENET helper creates a device root and adds a required Ethernet input connector,
            // then the GPIB controller.
            new GpibEnetCatalogItemBuilderHelper(new GpibEnet1000Info()).BuildGpibItem(builder, GpibEnet1000DeviceKind.Name);
        }
    }
}

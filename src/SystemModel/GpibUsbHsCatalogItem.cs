/*
 * Exports the catalog entry for the USB HS device, with full platform support and hardware
 * identifier numbers. It shares GpibUsbDeviceKind with the deprecated USB B item.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibUsbHsCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments",
                                    "NI GPIB-USB-HS",
                                    2,
                                    14627,
                                    28827)]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.Full)]
    public class GpibUsbHsCatalogItem : ICatalogItemExport<GpibUsbDeviceKind>
    {
        public static readonly XName Name = XName.Get("GpibUsbHs", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // The USB helper builds the root with the builder's BuildUsbDevice and then adds the
            // GPIB controller; unlike the ENET helper, it adds no connector itself.
            new GpibUsbCatalogItemBuilderHelper(new GpibUsbHsInfo()).BuildGpibItem(builder, GpibUsbDeviceKind.Name);
        }
    }
}

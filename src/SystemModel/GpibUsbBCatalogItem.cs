/*
 * Exports a deprecated catalog entry for the USB B device, supported without controllers. It is
 * built as a GpibUsbDeviceKind through the USB helper and then marked end of life.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibUsbBCatalogItem),
        AccessModifier = CatalogAccessModifier.Deprecated)]
    [WithHardwareIdentifierMetadata("National Instruments", "NI GPIB-USB-B")]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.SupportedWithoutControllers)]
    public class GpibUsbBCatalogItem : ICatalogItemExport<GpibUsbDeviceKind>
    {
        public static readonly XName Name = XName.Get("GpibUsbB", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            IProcess gpibUsb = new GpibUsbCatalogItemBuilderHelper(new GpibUsbBInfo()).BuildGpibItem(builder, GpibUsbDeviceKind.Name);
            // Runs after the build because it takes the root process returned by BuildGpibItem;
            // calling it first would leave nothing to mark.
            GpibCatalogItemBuilderHelper.MarkAsEndOfLife(builder, gpibUsb);
        }
    }
}

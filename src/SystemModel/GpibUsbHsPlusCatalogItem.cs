/*
 * Exports the catalog entry for the USB HS+ device, built through the same USB helper but as the
 * derived GpibUsbPlusDeviceKind.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Gives one more identifier number than the HS item does; the attribute receives the values as
    /// they are written.
    /// </summary>
    [ExportItemToCatalog(typeof(GpibUsbHsPlusCatalogItem))]
    [WithHardwareIdentifierMetadata("National Instruments",
                                    "NI GPIB-USB-HS+",
                                    2,
                                    14627,
                                    30232,
                                    30238)]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.Full)]
    public class GpibUsbHsPlusCatalogItem : ICatalogItemExport<GpibUsbPlusDeviceKind>
    {
        public static readonly XName Name = XName.Get("GpibUsbHsPlus", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // GpibUsbPlusDeviceKind.Name hides the base kind's Name, so this names the Plus kind,
            // which matches the generic argument.
            new GpibUsbCatalogItemBuilderHelper(new GpibUsbHsPlusInfo()).BuildGpibItem(builder, GpibUsbPlusDeviceKind.Name);
        }
    }
}

using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Helper class that builds the Usb device catalog items.
    /// </summary>
    internal class GpibUsbCatalogItemBuilderHelper : GpibCatalogItemBuilderHelper
    {
        /// <summary>
        /// Builder constructor.
        /// </summary>
        /// <param name="hardwareInfo"> Hardware Info required by the helper class. </param>
        public GpibUsbCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo) : base(hardwareInfo)
        {
        }

        /// <summary>
        /// The USB device root comes from the builder's BuildUsbDevice extension rather than from a
        /// high-level helper. The controller is added afterwards.
        /// </summary>
        public override IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind)
        {
            IProcess result = builder.BuildUsbDevice(kind, ProductFamilyName, GpibCatalogItemName);
            BuildGpibController(result, builder);
            return result;
        }
    }
}

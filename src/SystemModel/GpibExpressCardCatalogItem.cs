using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Obsolete entry, a stronger access modifier than Deprecated. It has full platform support and
    /// numeric hardware identifiers, which are kept as given.
    /// </summary>
    [ExportItemToCatalog(typeof(GpibExpressCardCatalogItem),
        AccessModifier = CatalogAccessModifier.Obsolete)]
    [WithHardwareIdentifierMetadata("National Instruments",
                                    "NI ExpressCard-GPIB",
                                    2,
                                    14627,
                                    29033)]
    [WithHardwareDetectionMetadata(HardwareDetection.None)]
    [WithPlatformSupportMetadata(PlatformSupportType.Full)]
    public class GpibExpressCardCatalogItem : ICatalogItemExport<GpibExpressCardModuleKind>
    {
        /// <summary>
        /// Catalog identity for this item within the shared namespace.
        /// </summary>
        public static readonly XName Name = XName.Get("GpibExpressCard", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            // Uses its own helper, which builds a module root just like the desktop helper.
            // The kind passed here must match the generic argument, GpibExpressCardModuleKind.
            new GpibExpressCardCatalogItemBuilderHelper(new GpibExpressCardInfo()).BuildGpibItem(builder, GpibExpressCardModuleKind.Name);
        }
    }
}

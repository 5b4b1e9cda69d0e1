/*
 * Exports a deprecated, user-defined-only catalog entry for the older ENET device, supported
 * without controllers. It is built the same way as the 1000 entry through the ENET helper and is
 * then marked end of life.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportItemToCatalog(typeof(GpibEnet100CatalogItem),
        AccessModifier = CatalogAccessModifier.Deprecated)]
    [WithHardwareIdentifierMetadata("National Instruments", "NI GPIB-ENET/100")]
    [WithHardwareDetectionMetadata(HardwareDetection.UserDefinitionOnly)]
    [WithPlatformSupportMetadata(PlatformSupportType.SupportedWithoutControllers)]
    public class GpibEnet100CatalogItem : ICatalogItemExport<GpibEnet100DeviceKind>
    {
        public static readonly XName Name = XName.Get("GpibEnet100", "http://www.ni.com/Gpib/SystemModel");

        public void Build(ICatalogItemBuilder builder)
        {
            IProcess enet = new GpibEnetCatalogItemBuilderHelper(new GpibEnet100Info()).BuildGpibItem(builder, GpibEnet100DeviceKind.Name);
            // This call has to come after the build because it acts on the root process that
            // BuildGpibItem returns.
            GpibCatalogItemBuilderHelper.MarkAsEndOfLife(builder, enet);
        }
    }
}

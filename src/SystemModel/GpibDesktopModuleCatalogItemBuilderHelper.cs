using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Helper class that builds the Desktop Module catalog items.
    /// </summary>
    internal class GpibDesktopModuleCatalogItemBuilderHelper : GpibCatalogItemBuilderHelper
    {
        /// <summary>
        /// Builder constructor.
        /// </summary>
        /// <param name="hardwareInfo"> Hardware Info required by the helper class. </param>
        public GpibDesktopModuleCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo) : base(hardwareInfo)
        {
        }

        /// <summary>
        /// Method to build the pci module nodes.
        /// </summary>
        /// <param name="builder"> Catalog builder. </param>
        /// <param name="kind"> Desktop Module definition Kind </param>
        /// <returns>The catalog item root process.</returns>
        public override IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind)
        {
            // The root is created through the module helper, so the item is a module rather than a
            // standalone device. The two names come from the hardware info passed to the
            // constructor.
            IProcess catalogRoot = builder.GetHighLevelHelper<IModuleHighLevelHelper>().CreateRoot(kind, ProductFamilyName, GpibCatalogItemName);
            // The controller is added only after the root exists, because it is attached beneath
            // it.
            BuildGpibController(catalogRoot, builder);
            return catalogRoot;
        }
    }
}

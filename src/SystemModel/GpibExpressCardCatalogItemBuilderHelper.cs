using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Helper class that builds the GpibExpressCardModuleDefinition catalog items.
    /// </summary>
    internal class GpibExpressCardCatalogItemBuilderHelper : GpibCatalogItemBuilderHelper
    {
        /// <summary>
        /// Builder constructor.
        /// </summary>
        /// <param name="hardwareInfo"> Hardware Info required by the helper class. </param>
        public GpibExpressCardCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo) : base(hardwareInfo)
        {
        }

        /// <summary>
        /// Method to build corresponding Desktop Module nodes.
        /// </summary>
        /// <param name="builder"> Catalog builder. </param>
        /// <param name="kind"> Desktop Module model Kind </param>
        /// <returns>The catalog item root process.</returns>
        public override IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind)
        {
            // Creates a module root from the kind and the names supplied by the hardware info. No
            // connectors are added before the controller.
            IProcess catalogRoot = builder.GetHighLevelHelper<IModuleHighLevelHelper>().CreateRoot(kind, ProductFamilyName, GpibCatalogItemName);
            // The controller is attached beneath the root that was just created.
            BuildGpibController(catalogRoot, builder);
            return catalogRoot;
        }
    }
}

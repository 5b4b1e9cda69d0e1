using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Helper class that builds the PXI module catalog items.
    /// </summary>
    internal class GpibPxiModuleCatalogItemBuilderHelper : GpibCatalogItemBuilderHelper
    {
        /// <summary>
        /// Builder constructor.
        /// </summary>
        /// <param name="hardwareInfo"> Hardware Info required by the helper class. </param>
        public GpibPxiModuleCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo) : base(hardwareInfo)
        {
        }

        /// <summary>
        /// Method to build the pxi module nodes.
        /// </summary>
        /// <param name="builder"> Catalog builder. </param>
        /// <param name="kind"> Pxi module model Kind </param>
        /// <returns>The catalog item root process.</returns>
        public override IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind)
        {
            // The module helper is fetched once and used both to create the root and to add the
            // slot connector.
            IModuleHighLevelHelper module = builder.GetHighLevelHelper<IModuleHighLevelHelper>();
            IProcess catalogRoot = module.CreateRoot(kind, ProductFamilyName, GpibCatalogItemName);
            // Adds a slot connector named "PXI" of the hybrid connector type, the same type
            // declared in the export's module metadata. Changing one without the other makes them
            // disagree.
            module.AddModuleConnector(catalogRoot,
                new SlotConnectorInfo("PXI", CompactPciHybridConnectorCatalogItem.Name));
            // The controller is added last, after the root and its slot connector are in place.
            BuildGpibController(catalogRoot, builder);
            return catalogRoot;
        }
    }
}

using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Helper class that builds the ENET device catalog items.
    /// </summary>
    internal class GpibEnetCatalogItemBuilderHelper : GpibCatalogItemBuilderHelper
    {
        /// <summary>
        /// Builder constructor.
        /// </summary>
        /// <param name="hardwareInfo"> Hardware Info required by the helper class. </param>
        public GpibEnetCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo) : base(hardwareInfo)
        {
        }

        /// <summary>
        /// Builds a device root, attaches its single Ethernet connector, and then adds the
        /// controller beneath it.
        /// </summary>
        public override IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind)
        {
            // The device helper is fetched once and reused for creating the root and for adding
            // the connector.
            IDeviceHighLevelHelper device = builder.GetHighLevelHelper<IDeviceHighLevelHelper>();
            IProcess catalogRoot = device.CreateRoot(kind, ProductFamilyName, GpibCatalogItemName);
            // The connector is added before the controller, so the root already has its port when
            // the controller is attached.
            device.AddConnector(catalogRoot, GetEthernetPort(builder));
            BuildGpibController(catalogRoot, builder);
            return catalogRoot;
        }

        /// <summary>
        /// Creates Ethernet port for device catalog item.
        /// </summary>
        /// <param name="builder"> Catalog builder. </param>
        /// <returns>Instance of Ethernet port.</returns>
        private static IProcess GetEthernetPort(ICatalogItemBuilder builder)
        {
            // Creates a fresh instance on every call, so each catalog item gets its own port
            // rather than a shared one.
            var connectorHelper = builder.GetHighLevelHelper<IConnectorHighLevelHelper>();
            IProcess result = connectorHelper.CreateInstance(
                EthernetConnectorCatalogItem.Name,
                EthernetConnectorCatalogItem.DisplayName,
                GpibConstants.GpibEthernetConnectorName);
            // The port is required and is an input, so the device must be reached through this
            // connection.
            connectorHelper.SetRequired(result, true);
            connectorHelper.SetConnectorDirection(result, ConnectorDirection.Input);
            // Network configuration is switched off on this port, so the port itself exposes no
            // network settings.
            builder.SetValue(result, NetworkConfigurationSymbols.SupportsConfiguration, false);
            return result;
        }
    }
}

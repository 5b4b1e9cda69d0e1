/*
 * Gives GPIB catalog item builders a shared base: the constructor copies the short name, product
 * family and display name out of an IGpibHardwareInfo, and each subclass supplies BuildGpibItem.
 * The static helpers fill in a controller process, create accessory connector processes and mark a
 * process as end of life. Each helper does its work by writing values through the
 * ICatalogItemBuilder it is handed and keeps no state of its own.
 */
using System.Collections.Generic;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    internal abstract class GpibCatalogItemBuilderHelper
    {
        public string GpibCatalogItemName { get; }
        public string ProductFamilyName { get; }
        public string DisplayName { get; }

        protected GpibCatalogItemBuilderHelper(IGpibHardwareInfo hardwareInfo)
        {
            // hardwareInfo is read at once with no null check, so a null argument fails here; the
            // three values are copied once and are not refreshed afterwards.
            GpibCatalogItemName = hardwareInfo.ShortName;
            ProductFamilyName = hardwareInfo.ProductFamilyName;
            DisplayName = hardwareInfo.DisplayName;
        }

        public abstract IProcess BuildGpibItem(ICatalogItemBuilder builder, KindName kind);

        protected static void BuildGpibController(IProcess gpibController, ICatalogItemBuilder builder)
        {
            // The controller gets one GPIB interface in the Target direction, while the connectors
            // made below are Initiators.
            builder.GetHighLevelHelper<IGpibInterfaceHighLevelHelper>().AddGpibInterface(
                gpibController, GpibInterfaceCatalogItem.DisplayName, ConnectorDirection.Target);
            builder.SetValue(gpibController, DiscoverySymbols.SupportedResetModes, (int)ResetModes.All);
            builder.SetValue(gpibController, DiscoverySymbols.SupportedSelfTestModes, (int)SelfTestModes.Device);
        }

        protected static IEnumerable<IProcess> CreateGpibAccessoryConnectors(ICatalogItemBuilder builder, uint connectorCount)
        {
            // This is an iterator, so no connector exists until the sequence is enumerated, and
            // each enumeration creates a fresh set; a count of 3 yields ids ending _0, _1 and _2,
            // and a count of 0 yields nothing.
            for (var i = 0u; i < connectorCount; i++)
            {
                yield return CreateGpibConnector(builder, $"{GpibConnectorCatalogItem.DisplayName}_{i}", ConnectorDirection.Initiator);
            }
        }

        private static IProcess CreateGpibConnector(ICatalogItemBuilder builder, string uniqueId, ConnectorDirection direction)
        {
            var helper = builder.GetHighLevelHelper<IConnectorHighLevelHelper>();
            var gpibConnector = helper.CreateInstance(GpibConnectorCatalogItem.Name, GpibConnectorCatalogItem.DisplayName, uniqueId);
            helper.SetConnectorDirection(gpibConnector, direction);
            builder.SetValue(gpibConnector, DiscoverySymbols.SupportedResetModes, (int)ResetModes.All);
            builder.SetValue(gpibConnector, DiscoverySymbols.SupportedSelfTestModes, (int)SelfTestModes.Device);
            return gpibConnector;
        }

        public static void MarkAsEndOfLife(ICatalogItemBuilder builder, IProcess process)
        {
            // Pairs the Unusable state with the end-of-life message descriptor from
            // GpibErrorMessageProvider.
            builder.SetValue(process, DiscoverySymbols.OperationalState, OperationalState.Unusable);
            builder.SetValue(process, DiscoverySymbols.OperationalStateMessageDescriptor, GpibErrorMessageProvider.EndOfLifeErrorMessage);
        }
    }
}

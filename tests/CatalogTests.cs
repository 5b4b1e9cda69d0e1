/*
 * Checks the catalog that the plug-in exports through TestHost, building each item's root with
 * host.Build. The tests check the item count and that every root carries its own kind, exactly one
 * GPIB target connector, and the reset and self-test support values. They also check that only the
 * ENET items get a required Ethernet input port, that only the PXI item gets a slot connector, and
 * that exactly two items carry an end-of-life state whose message translates to text. Each test
 * creates and disposes its own TestHost.
 */
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class CatalogTests
    {
        [Fact]
        public void EveryCatalogItemBuildsARootWithItsGpibInterface()
        {
            using (var host = new TestHost())
            {
                var items = host.Catalog.Items.ToList();
                // Pins the catalog at twelve items, so adding or removing an item means changing
                // this number.
                Assert.Equal(12, items.Count);
                foreach (var item in items)
                {
                    var root = host.Build(item.Name);
                    Assert.Equal(item.KindType, root.Kind.KindType);
                    Assert.Equal(KindName.Of(item.KindType), root.Kind.Name);
                    // Fails when a root has no GPIB connector child or more than one, and returns
                    // the single match for the checks that follow.
                    var gpib = Assert.Single(root.Children, c => c.IsKind<GpibConnectorKind>());
                    Assert.Equal(ConnectorDirection.Target, gpib.Direction);
                    Assert.True(gpib.IsConnectorDownstream());
                    // Both support symbols hold their modes as int, so the expected enum values
                    // are cast before comparing.
                    Assert.Equal((int)ResetModes.All, root.GetValue(DiscoverySymbols.SupportedResetModes));
                    Assert.Equal((int)SelfTestModes.Device, root.GetValue(DiscoverySymbols.SupportedSelfTestModes));
                }
            }
        }

        [Fact]
        public void EnetItemsGetARequiredEthernetInputPortWithoutNetworkConfiguration()
        {
            using (var host = new TestHost())
            {
                foreach (var item in new[] { GpibEnet1000CatalogItem.Name, GpibEnet100CatalogItem.Name })
                {
                    var port = Assert.Single(host.Build(item).Children, c => c.IsKind<EthernetConnectorKind>());
                    // The port id is the "GPIBEnetDeviceDefinition." prefix plus the Ethernet
                    // catalog item's local name, and it is the same for both ENET items.
                    Assert.Equal("GPIBEnetDeviceDefinition." + EthernetConnectorCatalogItem.Name.LocalName, port.UniqueId);
                    Assert.True(port.IsRequired);
                    Assert.Equal(ConnectorDirection.Input, port.Direction);
                    Assert.False(port.GetValue(NetworkConfigurationSymbols.SupportsConfiguration));
                    // A false from GetValue cannot tell a stored false from a missing value, so
                    // this checks that the key is actually present on the port.
                    Assert.True(port.Values.ContainsKey(NetworkConfigurationSymbols.SupportsConfiguration));
                }

                Assert.DoesNotContain(host.Build(GpibUsbHsCatalogItem.Name).Children, c => c.IsKind<EthernetConnectorKind>());
            }
        }

        [Fact]
        public void OnlyThePxiItemGetsThePxiHybridSlotConnector()
        {
            using (var host = new TestHost())
            {
                var slot = Assert.Single(host.Build(GpibPxiCatalogItem.Name).Children, c => c.IsKind<SlotConnectorKind>());
                Assert.Equal("PXI", slot.Name);
                // The slot uses the hybrid connector item from the Pxi system model, and its
                // parent is the PXI module kind itself, not some intermediate content.
                Assert.Equal(NationalInstruments.Pxi.SystemModel.CompactPciHybridConnectorCatalogItem.Name, slot.CatalogItemName);
                Assert.Equal(typeof(GpibPxiModuleKind), slot.Parent.Kind.KindType);
                Assert.DoesNotContain(host.Build(GpibPciCatalogItem.Name).Children, c => c.IsKind<SlotConnectorKind>());
            }
        }

        [Fact]
        public void UsbBAndEnet100AreMarkedEndOfLife()
        {
            using (var host = new TestHost())
            {
                var translator = host.Get<IMessageDescriptorTranslator>();
                foreach (var item in host.Catalog.Items)
                {
                    var root = host.Build(item.Name);
                    var endOfLife = item.Name == GpibUsbBCatalogItem.Name || item.Name == GpibEnet100CatalogItem.Name;
                    // For the other ten items TryGetValue must return false, which shows they
                    // carry no operational state at all rather than a usable one.
                    Assert.Equal(endOfLife, root.TryGetValue(DiscoverySymbols.OperationalState, out var state));
                    if (endOfLife)
                    {
                        Assert.Equal(OperationalState.Unusable, state);
                        var message = root.GetValue(DiscoverySymbols.OperationalStateMessageDescriptor);
                        Assert.Equal(NationalInstruments.Gpib.SystemDesign.SystemModel.GpibErrorMessageProvider.EndOfLifeErrorMessage, message);
                        // Only the phrase "end of life" is required, so the translated wording
                        // around it may change.
                        Assert.Contains("end of life", translator.TranslateMessage(message));
                    }
                }
            }
        }
    }
}

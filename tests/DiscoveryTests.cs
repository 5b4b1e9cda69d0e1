/*
 * Builds property bags with TestHost.Resource and passes them to the plug-in's discovery through
 * host.Discover, with or without a controller. The tests then check the content that discovery
 * creates and the associations it records from each resource to content. They cover hardware
 * matched by tagged vendor and product ids or by vendor and model name, and the placement of
 * boards by slot number or by the kind of controller. They also cover the reuse of an embedded
 * controller's single GPIB port and resources that make nothing at all.
 */
using System.Linq;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class DiscoveryTests
    {
        /// <summary>
        /// Shared by three tests. This bag has the driver alias "GPIB0" but no slot number, so
        /// where its board goes depends on the controller it is discovered under.
        /// </summary>
        private static readonly DiscoveryResource PciBoard = TestHost.Resource(
            (AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.TaggedHardwareKind, 1), (AttributeTag.VendorId, 0x1093u), (AttributeTag.ProductId, 0xC801u), (AttributeTag.DriverUserAlias0, "GPIB0"));

        [Fact]
        public void KnownHardwareCreatesItsCatalogItemAndAssociatesItsGpibConnector()
        {
            using (var host = new TestHost())
            {
                var usbHs = TestHost.Resource((AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.TaggedHardwareKind, 2), (AttributeTag.VendorId, 0x3923u), (AttributeTag.ProductId, 0x709Bu), (AttributeTag.DriverUserAlias0, "GPIB4"));
                // Unlike usbHs, this bag has no tagged ids and no alias; it is matched by vendor
                // and model name and carries only a serial number.
                var usbB = TestHost.Resource((AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.VendorName, "National Instruments"), (AttributeTag.ModelName, "NI GPIB-USB-B"), (AttributeTag.SerialNumber, "0042"));
                var context = host.Discover(null, usbHs, usbB);

                // Created content comes back in the same order as the resources passed in.
                Assert.Equal(new[] { GpibUsbHsCatalogItem.Name, GpibUsbBCatalogItem.Name }, context.CreatedContent.Select(c => c.CatalogItemName));
                var board = context.CreatedContent[0];
                var connector = board.Children.Single(c => c.IsKind<GpibConnectorKind>());
                // One resource is associated with two pieces of content: the board first, then its
                // GPIB connector.
                Assert.Equal(new ISystemModelContent[] { board, connector }, context.Associations.Where(a => a.Key == usbHs).Select(a => a.Value));
                Assert.Equal("GPIB4", board.GetValue(DiscoverySymbols.DiscoveryAddress));
                // The connector's address is the board's address, the alias "GPIB4", with
                // "-GPIBConnector" appended.
                Assert.Equal("GPIB4-GPIBConnector", connector.GetValue(DiscoverySymbols.DiscoveryAddress));
                Assert.Equal((int)ResetModes.Write, connector.GetValue(DiscoverySymbols.SupportedResetModes));
                Assert.Equal((int)SelfTestModes.Execute, connector.GetValue(DiscoverySymbols.SupportedSelfTestModes));
                // With no alias in its bag, usbB's connector address is built from the serial
                // "0042" instead.
                Assert.Equal("0042-GPIBConnector", context.CreatedContent[1].Children.Single().GetValue(DiscoverySymbols.DiscoveryAddress));
                // Everything discovery creates also lands in DiscoveryCatalog.Content, in the same
                // order.
                Assert.Equal(context.CreatedContent, host.Get<DiscoveryCatalog>().Content);
            }
        }

        [Fact]
        public void PciBoardsArePlacedByChassisSlotAndSystemController()
        {
            using (var host = new TestHost())
            {
                var inChassis = TestHost.Resource((AttributeTag.DriverProgName0, "nisyscfg"), (AttributeTag.TaggedHardwareKind, 1), (AttributeTag.VendorId, 0x1093u), (AttributeTag.ProductId, 0xC840u), (AttributeTag.SlotNumber, 2));
                // With slot number 2 and no controller, the board becomes the PXI item.
                Assert.Equal(GpibPxiCatalogItem.Name, Assert.Single(host.Discover(null, inChassis).CreatedContent).CatalogItemName);
            }

            using (var host = new TestHost())
            {
                // The same family of board with no slot and no controller is neither created nor
                // associated.
                Assert.Empty(host.Discover(null, PciBoard).Associations);
            }

            using (var host = new TestHost())
            {
                var desktop = new SystemModelContent(typeof(DeviceKind), "Desktop computer");
                // Under a desktop controller, the same bag becomes the PCI item.
                Assert.Equal(GpibPciCatalogItem.Name, Assert.Single(host.Discover(desktop, PciBoard).CreatedContent).CatalogItemName);
            }

            using (var host = new TestHost())
            {
                var controller = TestHost.EmbeddedController(host.System);
                var builtIn = TestHost.Resource((AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.VendorName, "National Instruments"), (AttributeTag.ModelName, "Built-in GPIB"), (AttributeTag.DriverUserAlias0, "GPIB1"));
                var context = host.Discover(controller, builtIn);
                // The built-in resource creates nothing; instead it is associated with the
                // controller's one existing port.
                Assert.Empty(context.CreatedContent);
                var port = controller.Children.Single();
                Assert.Same(port, Assert.Single(context.Associations).Value);
                Assert.Equal("GPIB1-GPIBConnector", port.GetValue(DiscoverySymbols.DiscoveryAddress));
                // The claimed port receives the address from the alias "GPIB1" and a hardware
                // identifier whose model name comes from the bag.
                Assert.Equal("Built-in GPIB", port.GetValue(Symbols.HardwareIdentifier).ModelName);
            }
        }

        [Fact]
        public void AnEmbeddedGpibConnectorIsNotClaimedTwice()
        {
            using (var host = new TestHost())
            {
                var controller = TestHost.EmbeddedController(host.System);
                var second = TestHost.Resource((AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.TaggedHardwareKind, 1), (AttributeTag.VendorId, 0x1093u), (AttributeTag.ProductId, 0xC801u), (AttributeTag.DriverUserAlias0, "GPIB1"));
                var context = host.Discover(controller, PciBoard, second);
                // Two resources compete for the one embedded port. PciBoard, passed first, claims
                // it, and the second resource, with alias "GPIB1", gets no association.
                Assert.Equal(PciBoard, Assert.Single(context.Associations).Key);
                // The port keeps the address derived from the first claimant's alias, "GPIB0".
                Assert.Equal("GPIB0-GPIBConnector", controller.Children.Single().GetValue(DiscoverySymbols.DiscoveryAddress));
            }
        }

        [Fact]
        public void UnknownBoardsAndResourcesWithoutABagMakeNothing()
        {
            using (var host = new TestHost())
            {
                var unknown = TestHost.Resource((AttributeTag.DriverProgName0, "nisyscfg"), (AttributeTag.TaggedHardwareKind, 1), (AttributeTag.VendorId, 0x1093u), (AttributeTag.ProductId, 0x1234u), (AttributeTag.ModelName, "Other board"));
                // A product id that discovery does not know yields no associations, even under a
                // desktop controller.
                Assert.Empty(host.Discover(new SystemModelContent(typeof(DeviceKind), "Desktop"), unknown).Associations);

                var service = host.Get<IDiscoveryCreationService<ISystemApiBackEnd>>();
                var context = new DiscoveryCreationContext(host.System, host.Catalog);
                // Calls the creation service directly with a resource that has a tag but a null
                // bag, and expects it to add no associations.
                service.CreateContentForResource(new SystemApiBackEnd(), new DiscoveryResource(new[] { "ni-488.2" }, null), context);
                Assert.Empty(context.Associations);
                // The service handles exactly these three driver tags, in this order.
                Assert.Equal(new[] { "ni-488.2", "nisyscfg", "ni-pxi" }, service.SupportedTags);
            }
        }
    }
}

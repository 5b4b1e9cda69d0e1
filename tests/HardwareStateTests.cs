/*
 * Exercises the resource change service that TestHost supplies for GPIB content, in both
 * directions. UpdateContent reads a system API property bag into a content's symbol values.
 * ApplyChange takes a descriptor with a mode, the content and optional symbol changes, and writes
 * the content's values back into a bag. The static Settings table ties each bag tag to its symbol
 * and a non-default value, so one table drives SettingsBag and the read assertions as well as the
 * write assertions. Each test builds fresh content through a TestHost that is disposed at the end
 * of its using block.
 */
using System;
using System.Linq;
using System.Net;
using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class HardwareStateTests
    {
        /// <summary>
        /// Shorthand for the operational state tag; the counterfeit tests pair it with
        /// SelfTestResult.
        /// </summary>
        private static readonly AttributeTag OperationalStateTag = AttributeTag.OperationalState;
        /// <summary>
        /// A U32 tag built from a raw number. Together with the operational state, it holds the
        /// self-test result that the counterfeit tests vary.
        /// </summary>
        private static readonly AttributeTag SelfTestResult = new AttributeTag(50388992, PropertyType.U32);

        /// <summary>
        /// The 14 settings: the bag's tag, the content's symbol and a value that is not the
        /// symbol type's default.
        /// </summary>
        private static readonly (AttributeTag Tag, DynamicPropertySymbol Symbol, object Value)[] Settings =
        {
            (AttributeTag.GpibPrimary, GpibSymbols.PrimaryAddress, 7),
            (AttributeTag.GpibSecondary, GpibSymbols.SecondaryAddress, 3),
            (new AttributeTag(50331648, PropertyType.Boolean), GpibSymbols.SystemController, true),
            (new AttributeTag(50339840, PropertyType.Boolean), GpibSymbols.AutoPolling, true),
            (new AttributeTag(50343936, PropertyType.Boolean), GpibSymbols.SendEoiAtEndOfWrite, true),
            (new AttributeTag(50348032, PropertyType.Boolean), GpibSymbols.TerminateReadOnEos, true),
            (new AttributeTag(50356224, PropertyType.Boolean), GpibSymbols.EightBitEosCompare, true),
            (new AttributeTag(50360320, PropertyType.Boolean), GpibSymbols.SetEoiWithEosOnWrite, true),
            (new AttributeTag(50372608, PropertyType.Boolean), GpibSymbols.AssertRenWhenSystemController, true),
            (new AttributeTag(50335744, PropertyType.U32), GpibSymbols.IoTimeout, 13u),
            (new AttributeTag(50352128, PropertyType.U32), GpibSymbols.EosByte, 10u),
            (new AttributeTag(50364416, PropertyType.U32), GpibSymbols.Hs488CableLength, 4u),
            (new AttributeTag(50368512, PropertyType.U32), GpibSymbols.ParallelPollDuration, 2u),
            (new AttributeTag(50376704, PropertyType.U32), GpibSymbols.BusTiming, 3u),
        };

        /// <summary>
        /// Reading a bag for real hardware copies the settings and clears the not-genuine flag. The
        /// model and vendor names come out fixed rather than as the bag gives them.
        /// </summary>
        [Fact]
        public void GenuineHardwareReadsItsSettingsAndNamesFromTheBag()
        {
            using (var host = new TestHost())
            {
                var board = host.Build(GpibPciCatalogItem.Name);
                // Set true first, so the later assertion proves that the update clears the flag
                // rather than leaving it unset.
                board.SetValue(GpibSymbols.GpibHardwareNotGenuine, true);
                var bag = SettingsBag();
                bag[AttributeTag.DriverProgName0] = "nisyscfg";
                bag[AttributeTag.VendorName] = "Somebody";
                bag[AttributeTag.ModelName] = "PCI-GPIB";
                Update(host, board, bag);

                // Each of the 14 symbols must hold exactly the table's value. Since every value
                // differs from its symbol type's default, a symbol the update skipped would fail
                // here.
                Assert.All(Settings, setting => Assert.Equal(setting.Value, board.Values[setting.Symbol]));
                Assert.False(board.GetValue(GpibSymbols.GpibHardwareNotGenuine));
                // The bag said "PCI-GPIB" with vendor "Somebody", yet the board gets a prefixed
                // model name and a fixed vendor name, so neither bag string is copied as is.
                Assert.Equal("NI PCI-GPIB", board.GetValue(Symbols.ModelName));
                Assert.Equal("National Instruments", board.GetValue(DiscoverySymbols.VendorName));

                // A different catalog item gets a bag with another driver prog name, a hardware
                // kind, and vendor and product ids, but no settings and no model name.
                var otherDriver = host.Build(GpibPcieCatalogItem.Name);
                otherDriver.SetValue(Symbols.ModelName, "as built");
                otherDriver.SetValue(GpibSymbols.PrimaryAddress, 1);
                Update(host, otherDriver, new PropertyBag { [AttributeTag.DriverProgName0] = "ni-488.2", [AttributeTag.TaggedHardwareKind] = 1, [AttributeTag.VendorId] = 0x1093u, [AttributeTag.ProductId] = 0x70CFu });
                // Both values set before the update survive, so this bag changes neither the model
                // name nor the primary address.
                Assert.Equal("as built", otherDriver.GetValue(Symbols.ModelName));
                Assert.Equal(1, otherDriver.GetValue(GpibSymbols.PrimaryAddress));
            }
        }

        /// <summary>
        /// Covers tags specific to one kind of content: network identity for the ENET item and
        /// model name for the PXI item. It also covers alias, serial number and driver presence for
        /// the single port under a board or an embedded controller.
        /// </summary>
        [Fact]
        public void EnetPxiAndConnectorContentReadTheirOwnProperties()
        {
            using (var host = new TestHost())
            {
                var enet = host.Build(GpibEnet1000CatalogItem.Name);
                Update(host, enet, new PropertyBag { [AttributeTag.TcpPrimaryHostname] = "enet1", [AttributeTag.TcpAddrIP0] = "10.0.0.7" });
                Assert.Equal("enet1", enet.GetValue(GpibSymbols.EnetHostname));
                Assert.Equal(IPAddress.Parse("10.0.0.7"), enet.GetValue(NetworkConfigurationSymbols.IPv4Address));
                Update(host, enet, new PropertyBag { [AttributeTag.TcpAddrIP0] = "not an address" });
                Assert.Equal(IPAddress.Any, enet.GetValue(NetworkConfigurationSymbols.IPv4Address));

                var pxi = host.Build(GpibPxiCatalogItem.Name);
                // As with the board, the bag's model string is replaced by the fixed model name.
                Update(host, pxi, new PropertyBag { [AttributeTag.ModelName] = "PXI-GPIB variant" });
                Assert.Equal("NI PXI-GPIB", pxi.GetValue(Symbols.ModelName));

                // Children.Single throws unless the board has exactly one child, its port.
                var boardPort = host.Build(GpibPciCatalogItem.Name).Children.Single();
                var portBag = new PropertyBag { [AttributeTag.DriverUserAlias0] = "GPIB5", [AttributeTag.SerialNumber] = "01F2" };
                Update(host, boardPort, portBag);
                Assert.Equal("GPIB5", boardPort.GetValue(DiscoverySymbols.HardwareAlias));
                Assert.Equal("01F2", boardPort.GetValue(DiscoverySymbols.SerialNumber));
                // On a board's port the update adds no DriverNotInstalled symbol at all, even
                // though the bag has no HasDriver tag.
                Assert.False(boardPort.TryGetValue(DiscoverySymbols.DriverNotInstalled, out _));

                // The same port bag behaves differently on an embedded controller's port: without
                // HasDriver, the port is flagged as lacking a driver.
                var embeddedPort = TestHost.EmbeddedController(host.System).Children.Single();
                Update(host, embeddedPort, portBag);
                Assert.True(embeddedPort.GetValue(DiscoverySymbols.DriverNotInstalled));
                // portBag is mutated in place, so the second update sees the alias, the serial and
                // HasDriver.Yes, and the flag is cleared rather than left true.
                portBag[AttributeTag.HasDriver] = (int)HasDriver.Yes;
                Update(host, embeddedPort, portBag);
                Assert.False(embeddedPort.GetValue(DiscoverySymbols.DriverNotInstalled));
            }
        }

        /// <summary>
        /// Self-test results 5, 6 and 7, each with operational state 513, mark a fresh board as not
        /// genuine.
        /// </summary>
        [Fact]
        public void CounterfeitHardwareIsMarkedNotGenuineWithTheReasonOfItsSelfTestResult()
        {
            // Indexed by result minus 5: result 5 expects message 0, result 6 expects message 1
            // and result 7 expects message 2.
            var reasons = new[] { GpibErrorMessageProvider.CounterfeitErrorMessage0, GpibErrorMessageProvider.CounterfeitErrorMessage1, GpibErrorMessageProvider.CounterfeitErrorMessage2 };
            using (var host = new TestHost())
            {
                for (var result = 5u; result <= 7u; result++)
                {
                    // A new board per result, so no state from an earlier iteration carries over.
                    var board = host.Build(GpibPciePlusCatalogItem.Name);
                    var bag = SettingsBag();
                    bag[OperationalStateTag] = 513u;
                    bag[SelfTestResult] = result;
                    Update(host, board, bag);

                    // The model name lacks the prefix that the genuine case gets, and the vendor
                    // becomes the localized counterfeit display text.
                    Assert.Equal("PCIe-GPIB+", board.GetValue(Symbols.ModelName));
                    Assert.Equal(TestHost.Text("GpibDisplayName_Counterfeit"), board.GetValue(DiscoverySymbols.VendorName));
                    Assert.True(board.GetValue(GpibSymbols.GpibHardwareNotGenuine));
                    Assert.Equal(OperationalState.HardwareNotGenuine, board.GetValue(DiscoverySymbols.OperationalState));
                    Assert.Equal(reasons[result - 5], board.GetValue(DiscoverySymbols.OperationalStateMessageDescriptor));
                    // No reset modes are offered. PrimaryAddress is absent even though the bag
                    // carried all 14 settings, so settings are not read for counterfeit hardware.
                    Assert.Equal(0, board.GetValue(DiscoverySymbols.SupportedResetModes));
                    Assert.False(board.TryGetValue(GpibSymbols.PrimaryAddress, out _));
                }
            }
        }

        /// <summary>
        /// Each bag changes one condition of the counterfeit case: result 4, outside 5..7; state 1
        /// with a counterfeit result; or state 512 with no result at all. None may mark the board.
        /// </summary>
        [Fact]
        public void TheNotGenuineFlagAloneOrACounterfeitResultAloneStaysGenuine()
        {
            using (var host = new TestHost())
            {
                foreach (var bag in new[] { new PropertyBag { [OperationalStateTag] = 512u, [SelfTestResult] = 4u }, new PropertyBag { [OperationalStateTag] = 1u, [SelfTestResult] = 6u }, new PropertyBag { [OperationalStateTag] = 512u } })
                {
                    var board = host.Build(GpibPciePlusCatalogItem.Name);
                    Update(host, board, bag);
                    Assert.False(board.GetValue(GpibSymbols.GpibHardwareNotGenuine));
                    Assert.Equal("NI PCIe-GPIB+", board.GetValue(Symbols.ModelName));
                    // Genuine hardware gets the prefixed name and no OperationalState symbol at
                    // all, not merely a different value.
                    Assert.False(board.TryGetValue(DiscoverySymbols.OperationalState, out _));
                }
            }
        }

        /// <summary>
        /// Create empties the supplied bag before writing: the 15 tags from SettingsBag are gone
        /// and only the device tags remain.
        /// </summary>
        [Fact]
        public void CreateClearsTheBagAndMarksAGpibProvidingDevice()
        {
            using (var host = new TestHost())
            {
                var enet = host.Build(GpibEnet1000CatalogItem.Name);
                var bag = SettingsBag();
                // The descriptor carries a hostname change from null to enet2. That new value, not
                // the content's own hostname, lands in TcpPrimaryHostname.
                Change(host, ResourceChangeMode.Create, enet, bag, b => b.WithSymbolValueChange(GpibSymbols.EnetHostname, null, "enet2"));
                // Both sides are ordered by tag name, so the test compares only the set of tags,
                // not the order the service wrote them in.
                Assert.Equal(new[] { "ProvidesBusType", "ConnectsToBusType", "ItemIsDevice", "TcpPrimaryHostname" }.OrderBy(t => t), bag.Tags.Select(t => t.ToString()).OrderBy(t => t));
                // To<uint> converts the stored property so it can be compared with the bus type
                // enum cast to uint.
                Assert.Equal((uint)BusType.Gpib, bag[AttributeTag.ProvidesBusType].To<uint>());
                Assert.Equal((uint)BusType.Enet, bag[AttributeTag.ConnectsToBusType].To<uint>());
                Assert.True((bool)bag[AttributeTag.ItemIsDevice]);
                Assert.Equal("enet2", (string)bag[AttributeTag.TcpPrimaryHostname]);

                var usbBag = SettingsBag();
                // A USB-HS board gets only ProvidesBusType: no connection bus, no device flag and
                // no hostname.
                Change(host, ResourceChangeMode.Create, host.Build(GpibUsbHsCatalogItem.Name), usbBag);
                Assert.Equal("ProvidesBusType", usbBag.Tags.Single().ToString());
            }
        }

        /// <summary>
        /// Reset and Downgrade on an embedded controller's port write the port's settings and alias
        /// into the bag. Downgrade writes nothing for a board matched with discovery content.
        /// </summary>
        [Fact]
        public void ResetAndDowngradeWriteTheSettingsBack()
        {
            using (var host = new TestHost())
            {
                var port = TestHost.EmbeddedController(host.System).Children.Single();
                port.SetValue(DiscoverySymbols.HardwareAlias, "GPIB2");
                foreach (var setting in Settings)
                {
                    port.SetValue(setting.Symbol, setting.Value);
                }

                var reset = new PropertyBag();
                // The descriptor changes PrimaryAddress from 7 to 9; the bag gets 9 while the port
                // itself still holds 7.
                Change(host, ResourceChangeMode.Reset, port, reset, b => b.WithSymbolValueChange(GpibSymbols.PrimaryAddress, 7, 9));
                Assert.Equal(9, (int)reset[AttributeTag.GpibPrimary]);
                // Skip(1) drops PrimaryAddress, the table's first entry; the other 13 settings
                // come straight from the port's values.
                Assert.All(Settings.Skip(1), setting => Assert.Equal(setting.Value, reset[setting.Tag].Value));
                Assert.Equal("GPIB2", (string)reset[AttributeTag.DriverUserAlias0]);
                // The reset bag reports no changed tags and gets no driver prog name, unlike the
                // downgrade bag below.
                Assert.Empty(reset.ChangedTags);
                Assert.False(reset.TryGetProperty(AttributeTag.DriverProgName0, out _));

                var downgrade = new PropertyBag();
                Change(host, ResourceChangeMode.Downgrade, port, downgrade);
                // Downgrade marks 15 tags as changed and also writes the driver prog name and the
                // provided bus type.
                Assert.Equal(15, downgrade.ChangedTags.Count);
                Assert.Equal("ni-488.2", (string)downgrade[AttributeTag.DriverProgName0]);
                Assert.Equal((uint)BusType.Gpib, downgrade[AttributeTag.ProvidesBusType].To<uint>());

                var board = host.Build(GpibPciCatalogItem.Name);
                board.SetValue(DiscoverySymbols.HardwareAlias, "GPIB3");
                // The board is matched with a second, freshly built board that serves as its
                // discovery content.
                host.System.MatchDiscoveryContent(board, host.Build(GpibPciCatalogItem.Name));
                var matched = new PropertyBag();
                Change(host, ResourceChangeMode.Downgrade, board, matched);
                // With a discovery match, Downgrade writes no tags at all, even though the board
                // has an alias.
                Assert.Empty(matched.Tags);
            }
        }

        /// <summary>
        /// The supported modes are found by asking SupportsChangeMode about every enum value. Where
        /// keeps the enum's declaration order, so the expected array must follow that order.
        /// </summary>
        [Fact]
        public void OnlyCreateResetAndDowngradeAreDeployed()
        {
            using (var host = new TestHost())
            {
                var service = host.Service<SystemApiResourceChangeService>(host.Build(GpibPciCatalogItem.Name));
                var supported = Enum.GetValues(typeof(ResourceChangeMode)).Cast<ResourceChangeMode>().Where(service.SupportsChangeMode);
                Assert.Equal(new[] { "Create", "Reset", "Downgrade" }, supported.Select(mode => mode.ToString()));
            }
        }

        /// <summary>
        /// Builds a new bag on every call, holding SlotNumber 0 and each setting's value wrapped in
        /// a SysProperty under its tag, so callers can add to it freely.
        /// </summary>
        private static PropertyBag SettingsBag()
        {
            var bag = new PropertyBag { [AttributeTag.SlotNumber] = 0 };
            foreach (var setting in Settings)
            {
                bag[setting.Tag] = new SysProperty(setting.Value);
            }

            return bag;
        }

        private static void Update(TestHost host, ISystemModelContent content, IReadOnlyPropertyBag bag)
        {
            // Each call gets a new back end and a new discovery modification context, so updates
            // share nothing but the content itself.
            host.Service<SystemApiResourceChangeService>(content).UpdateContent(new SystemApiBackEnd(), content, bag, new DiscoveryModificationContext());
        }

        /// <summary>
        /// with, when given, adds symbol changes to the descriptor. When it is null, the
        /// null-conditional invoke yields null and the plain builder is used, so the descriptor
        /// carries only mode and content.
        /// </summary>
        private static void Change(TestHost host, ResourceChangeMode mode, ISystemModelContent content, PropertyBag bag, Func<ResourceChangeDescriptorBuilder, ResourceChangeDescriptorBuilder> with = null)
        {
            var builder = ResourceChangeDescriptor.CreateBuilder().WithMode(mode).WithContent(content);
            host.Service<SystemApiResourceChangeService>(content).ApplyChange(new SystemApiBackEnd(), (with?.Invoke(builder) ?? builder).Build(), bag, new ResourceChangeContext());
        }
    }
}

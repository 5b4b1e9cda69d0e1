/*
 * Checks the configuration pane that GpibConnectorConfigurationCommandContentService builds for
 * GPIB controller ports, the symbol commands in that pane, and the GPIB hardware alias display
 * service. Most tests build diagram content through TestHost and pair it with a second build as
 * discovery content through MatchDiscoveryContent. They then assert that commands read and write
 * the discovered side once such a match exists. Pane fills a fresh CommandPresentationContext
 * whose groups map each command to the factory that shows it. Port, Symbol, Values and Labels
 * unwrap content and commands, so the assertions compare plain commands, values and labels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Gpib.SystemDesign.SystemDiagram;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;
using DisplayType = NationalInstruments.MetaDiagram.Design.SystemDocumentCommandHardwareNameDisplayType;

namespace GpibPlugin.Tests
{
    public class PaneTests
    {
        // The 14 settings commands in pane order: settings (5), termination (5), advanced (4).
        private static readonly ICommandEx[] SettingsCommands =
        {
            GpibSettingCommands.PrimaryAddress,
            GpibSettingCommands.SecondaryAddress,
            GpibSettingCommands.IoTimeout,
            GpibSettingCommands.SystemController,
            GpibSettingCommands.AutoPolling,
            GpibTerminationSettingCommands.SendEoiAtEndOfWrite,
            GpibTerminationSettingCommands.SetEoiWithEosOnWrite,
            GpibTerminationSettingCommands.TerminateReadOnEos,
            GpibTerminationSettingCommands.EightBitEosCompare,
            GpibTerminationSettingCommands.EosByte,
            GpibAdvancedSettingCommands.Hs488CableLength,
            GpibAdvancedSettingCommands.ParallelPollDuration,
            GpibAdvancedSettingCommands.BusTiming,
            GpibAdvancedSettingCommands.AssertRenWhenSc,
        };

        /// <summary>
        /// The four groups every controller port pane begins with, in order. The troubleshooting
        /// group follows them only in some cases.
        /// </summary>
        private static readonly ICommandEx[] PortGroups =
        {
            IdentityCommands.Group, GpibSettingCommands.Group, GpibTerminationSettingCommands.Group, GpibAdvancedSettingCommands.Group,
        };

        /// <summary>
        /// GPIB0 through GPIB99, 100 ids, each used as both the label and the value of an interface
        /// ID choice.
        /// </summary>
        private static readonly IEnumerable<string> InterfaceIds = Enumerable.Range(0, 100).Select(i => "GPIB" + i);

        /// <summary>
        /// A matched board port in a remote system gets the full group list, with the settings
        /// split 5, 5 and 4 in SettingsCommands order. The documentation group is removed from the
        /// pane.
        /// </summary>
        [Fact]
        public void BoardPortPaneOnARemoteSystemHasItsGroupsAndNoUtilities()
        {
            using (var host = new TestHost())
            {
                var (board, _) = MatchedBoard(host, Remote(host));
                var pane = Pane(host, Port(board));

                Assert.Equal(1, pane.PaneContentScopes);
                Assert.Equal(PortGroups.Concat(new[] { TroubleshootingCommands.Group }), pane.Groups.Select(g => g.Group));
                Assert.Equal(new[] { ConfigurationPaneCommands.DocumentationGroupCommand }, pane.Pane.Removed);
                // The identity group holds only the interface ID, shown as a combo box; the
                // discovered board here has no DriverNotInstalled flag.
                var identity = Assert.Single(pane.Groups[0].Commands);
                Assert.Same(GpibConnectorIdCommands.GpibPortInterfaceId, identity.Key);
                Assert.Same(ChoiceComboBoxFactory.ForConfigurationPane, identity.Value);
                Assert.Equal(SettingsCommands.Take(5), Commands(pane.Groups[1]));
                Assert.Equal(SettingsCommands.Skip(5).Take(5), Commands(pane.Groups[2]));
                Assert.Equal(SettingsCommands.Skip(10), Commands(pane.Groups[3]));
                // Index 4 of the termination group is the EOS byte, a numeric text box whose range
                // is uint 0 to 255.
                var eosByte = Assert.IsType<NumericTextBoxFactory>(pane.Groups[2].Commands[4].Value);
                var range = Assert.IsType<Range<uint>>(eosByte.Range);
                Assert.Equal((0u, 255u), (range.Minimum, range.Maximum));
                // The fifth group, troubleshooting, holds reset and then self-test.
                Assert.Equal(new[] { TroubleshootingCommands.ResetHardware, TroubleshootingCommands.SelfTestHardware }, Commands(pane.Groups[4]));
            }
        }

        /// <summary>
        /// Which identity command appears depends on whether a discovery match exists and on where
        /// its driver flag is read.
        /// </summary>
        [Fact]
        public void PortPaneShowsTheInterfaceIdAsTextUnlessTheDriverOfTheMatchedHardwareIsInstalled()
        {
            using (var host = new TestHost())
            {
                var system = Remote(host);
                // A board with no discovery match shows the not-available command as static text.
                var unmatched = Pane(host, Port(host.Build(GpibPciCatalogItem.Name, system))).Groups[0].Commands.First();
                Assert.Same(GpibConnectorIdCommands.GpibInterfaceIdNotAvailable, unmatched.Key);
                Assert.Same(StaticTextFactory.ForConfigurationPane, unmatched.Value);

                var (board, discovered) = MatchedBoard(host, system);
                discovered.SetValue(DiscoverySymbols.DriverNotInstalled, true);
                // With a match whose discovered board sets DriverNotInstalled, the interface ID is
                // again not available.
                Assert.Same(GpibConnectorIdCommands.GpibInterfaceIdNotAvailable, Identity(host, Port(board)).First());

                // The alias on the discovered port: the driver is still read from its board.
                Port(discovered).SetValue(DiscoverySymbols.HardwareAlias, "GPIB3");
                Assert.Same(GpibConnectorIdCommands.GpibInterfaceIdNotAvailable, Identity(host, Port(board)).First());

                // A GPIB-ENET/1000 counts as installed whatever its flag says.
                var (enet, discoveredEnet) = MatchedBoard(host, system, GpibEnet1000CatalogItem.Name);
                discoveredEnet.SetValue(DiscoverySymbols.DriverNotInstalled, true);
                // The discovered ENET carries the same flag, yet the editable interface ID still
                // appears.
                Assert.Same(GpibConnectorIdCommands.GpibPortInterfaceId, Identity(host, Port(enet)).First());

                // A port on an embedded controller is read itself, not through the controller.
                var (controller, discoveredController) = MatchedController(system, null);
                Port(discoveredController).SetValue(DiscoverySymbols.DriverNotInstalled, true);
                // Here the flag is on the discovered port rather than on the controller, and that
                // alone makes the ID unavailable.
                Assert.Same(GpibConnectorIdCommands.GpibInterfaceIdNotAvailable, Identity(host, Port(controller)).First());
            }
        }

        [Fact]
        public void PortPaneShowsTheSerialNumberOnlyForAnEmbeddedPortWithADiscoveredSerial()
        {
            using (var host = new TestHost())
            {
                var system = Remote(host);
                var (withSerial, _) = MatchedController(system, "01A2B3C4");
                // A serial on the discovered port adds the serial number row after the interface
                // ID.
                Assert.Equal(new[] { GpibConnectorIdCommands.GpibPortInterfaceId, IdentityCommands.SerialNumber }, Identity(host, Port(withSerial)));

                var (emptySerial, _) = MatchedController(system, string.Empty);
                // An empty serial counts as none, so only the interface ID remains.
                Assert.Equal(new[] { GpibConnectorIdCommands.GpibPortInterfaceId }, Identity(host, Port(emptySerial)));

                var (board, discovered) = MatchedBoard(host, system);
                discovered.SetValue(DiscoverySymbols.SerialNumber, "01A2B3C4");
                // A serial on a discovered board, rather than on an embedded port, never shows.
                Assert.Equal(new[] { GpibConnectorIdCommands.GpibPortInterfaceId }, Identity(host, Port(board)));
            }
        }

        [Fact]
        public void PortPaneHasNoTroubleshootingWhenTheBoardsDiscoveryContentIsNotGenuine()
        {
            using (var host = new TestHost())
            {
                var (board, discovered) = MatchedBoard(host, Remote(host));
                // Flagging the discovered board as not genuine leaves exactly the four port groups
                // and drops troubleshooting.
                discovered.SetValue(GpibSymbols.GpibHardwareNotGenuine, true);

                Assert.Equal(PortGroups, Pane(host, Port(board)).Groups.Select(g => g.Group));
            }
        }

        [Fact]
        public void ContentThatIsNotAGpibControllerPortGetsNoPane()
        {
            using (var host = new TestHost())
            {
                // A GPIB connector with initiator direction, placed directly in the system with no
                // board or controller around it.
                var accessoryPort = new SystemModelContent(typeof(GpibConnectorKind), "GPIB") { Direction = ConnectorDirection.Initiator };
                accessoryPort.PlaceIn(Remote(host));

                var pane = Pane(host, accessoryPort);

                // The service contributes nothing: no scopes, no groups and nothing removed, not
                // even the documentation group.
                Assert.Equal(0, pane.PaneContentScopes);
                Assert.Empty(pane.Groups);
                Assert.Empty(pane.Pane.Removed);
            }
        }

        [Fact]
        public void IoTimeoutShowsAndWritesTheDiscoveredPortsValue()
        {
            using (var host = new TestHost())
            {
                var (board, discovered) = MatchedBoard(host, host.System);
                // 13 is the fourteenth of the IoTimeout values 0..17 checked in the choices test,
                // and its label is "10 s".
                Port(discovered).SetValue(GpibSymbols.IoTimeout, 13u);
                var command = Symbol(GpibSettingCommands.IoTimeout);

                Assert.Equal("10 s", command.GetSelectedChoice(Port(board)).Label);
                // Writing through the diagram port stores 17 on the discovered port, not on the
                // port the command was given.
                command.SetValue(Port(board), 17u);
                Assert.Equal(17u, Port(discovered).GetValue(GpibSymbols.IoTimeout));
            }
        }

        [Fact]
        public void EverySettingsCommandPrefersTheDiscoveryMatchFallsBackToTheSelectionAndNeedsAValue()
        {
            // Each row holds a command, its symbol, a value for the discovered port and a
            // different value for the diagram port, so the test can tell which side a read came
            // from.
            var settings = new (ICommandEx, DynamicPropertySymbol, object, object)[]
            {
                (GpibSettingCommands.PrimaryAddress, GpibSymbols.PrimaryAddress, 5, 7),
                (GpibSettingCommands.SecondaryAddress, GpibSymbols.SecondaryAddress, 5, -1),
                (GpibSettingCommands.IoTimeout, GpibSymbols.IoTimeout, 2u, 3u),
                (GpibSettingCommands.SystemController, GpibSymbols.SystemController, true, false),
                (GpibSettingCommands.AutoPolling, GpibSymbols.AutoPolling, true, false),
                (GpibTerminationSettingCommands.SendEoiAtEndOfWrite, GpibSymbols.SendEoiAtEndOfWrite, true, false),
                (GpibTerminationSettingCommands.SetEoiWithEosOnWrite, GpibSymbols.SetEoiWithEosOnWrite, true, false),
                (GpibTerminationSettingCommands.TerminateReadOnEos, GpibSymbols.TerminateReadOnEos, true, false),
                (GpibTerminationSettingCommands.EightBitEosCompare, GpibSymbols.EightBitEosCompare, true, false),
                (GpibTerminationSettingCommands.EosByte, GpibSymbols.EosByte, 10u, 13u),
                (GpibAdvancedSettingCommands.Hs488CableLength, GpibSymbols.Hs488CableLength, 2u, 3u),
                (GpibAdvancedSettingCommands.ParallelPollDuration, GpibSymbols.ParallelPollDuration, 2u, 3u),
                (GpibAdvancedSettingCommands.BusTiming, GpibSymbols.BusTiming, 2u, 3u),
                (GpibAdvancedSettingCommands.AssertRenWhenSc, GpibSymbols.AssertRenWhenSystemController, true, false),
            };
            // Checks the table against SettingsCommands, so every pane setting is covered, in pane
            // order.
            Assert.Equal(SettingsCommands, settings.Select(s => s.Item1));
            using (var host = new TestHost())
            {
                var (board, discovered) = MatchedBoard(host, host.System);
                // A board with no match, so the command falls back to the selected content itself.
                var unmatched = Port(host.Build(GpibPciCatalogItem.Name));
                foreach (var (setting, symbol, discoveredValue, diagramValue) in settings)
                {
                    var command = Symbol(setting);
                    // While the discovered port lacks the symbol, the command is disabled; setting
                    // the symbol on the matched diagram port alone does not enable it.
                    Assert.False(command.IsEnabled(Port(board)), command.UniqueId);
                    Port(board).SetValue(symbol, diagramValue);
                    unmatched.SetValue(symbol, diagramValue);
                    Assert.False(command.IsEnabled(Port(board)), command.UniqueId);
                    // Unmatched content is enabled by its own value and shows that value.
                    Assert.True(command.IsEnabled(unmatched), command.UniqueId);
                    Assert.Equal(diagramValue, command.GetValue(unmatched));

                    Port(discovered).SetValue(symbol, discoveredValue);
                    Assert.True(command.IsEnabled(Port(board)), command.UniqueId);
                    Assert.Equal(discoveredValue, command.GetValue(Port(board)));
                    // Only commands with choices have a selected choice; its value must equal the
                    // discovered value, so every discovered value in the table must be one of the
                    // choices.
                    if (command.Choices != null)
                    {
                        Assert.Equal(discoveredValue, command.GetSelectedChoice(Port(board))?.Value);
                    }

                    // SetValue on the diagram port writes the discovered port's value, which is
                    // read through Values so the raw boxed object is compared.
                    command.SetValue(Port(board), diagramValue);
                    Assert.Equal(diagramValue, Port(discovered).Values[symbol]);
                }
            }
        }

        [Fact]
        public void SettingsChoicesCoverTheirValuesWithTheirLabels()
        {
            // Primary addresses run from 0 to 30 as boxed ints, matching the Cast to object.
            Assert.Equal(Enumerable.Range(0, 31).Cast<object>(), Values(GpibSettingCommands.PrimaryAddress));

            // Secondary addresses add -1 before 0..30. -1 is labelled None and n is labelled 96
            // plus n with SAn, so 30 gives "126 (SA30)".
            Assert.Equal(Enumerable.Range(-1, 32).Cast<object>(), Values(GpibSettingCommands.SecondaryAddress));
            var secondary = Labels(GpibSettingCommands.SecondaryAddress);
            Assert.Equal(new[] { "None", "96 (SA0)", "97 (SA1)" }, secondary.Take(3));
            Assert.Equal("126 (SA30)", secondary.Last());

            var ioTimeout = Labels(GpibSettingCommands.IoTimeout);
            // IoTimeout offers 18 uint values 0..17, labelled from Disable up to 1000 s, with no
            // two labels alike.
            Assert.Equal(UIntRange(0, 18), Values(GpibSettingCommands.IoTimeout));
            Assert.Equal(new[] { "Disable", "10 us" }, ioTimeout.Take(2));
            Assert.Equal("1000 s", ioTimeout.Last());
            Assert.Equal(18, ioTimeout.Distinct().Count());

            var parallelPoll = Labels(GpibAdvancedSettingCommands.ParallelPollDuration);
            Assert.Equal(UIntRange(0, 18), Values(GpibAdvancedSettingCommands.ParallelPollDuration));
            Assert.Equal("2 us", parallelPoll[0]);
            // Parallel poll duration shares IoTimeout's labels except for value 0, which reads 2
            // us instead of Disable.
            Assert.Equal(ioTimeout.Skip(1), parallelPoll.Skip(1));

            var hs488 = Labels(GpibAdvancedSettingCommands.Hs488CableLength);
            // HS488 cable length offers 0..15: Disable first, then metres, with the singular used
            // for 1.
            Assert.Equal(UIntRange(0, 16), Values(GpibAdvancedSettingCommands.Hs488CableLength));
            Assert.Equal(new[] { "Disable", "1 meter", "2 meters" }, hs488.Take(3));
            Assert.Equal("15 meters", hs488.Last());

            // Bus timing has three values starting at 1, not 0.
            Assert.Equal(UIntRange(1, 3), Values(GpibAdvancedSettingCommands.BusTiming));
            Assert.Equal(new[] { "2 us", "500 ns", "350 ns" }, Labels(GpibAdvancedSettingCommands.BusTiming));
        }

        /// <summary>
        /// The interface ID of a board's port targets the board, an ancestor whose alias is a GPIB
        /// id, and reads and writes that board's alias.
        /// </summary>
        [Fact]
        public void InterfaceIdOfABoardPortAppliesToTheAncestorWithAGpibAlias()
        {
            using (var host = new TestHost())
            {
                var command = Symbol(GpibConnectorIdCommands.GpibPortInterfaceId);
                var board = host.Build(GpibPciCatalogItem.Name);
                board.SetValue(DiscoverySymbols.HardwareAlias, "GPIB3");

                // GetTargetContent returns the board itself, the port's parent.
                Assert.Same(board, command.GetTargetContent(Port(board)));
                Assert.Equal(InterfaceIds, command.Choices.Select(c => c.Label));
                Assert.Equal(InterfaceIds, command.Choices.Select(c => c.Value));
                Assert.Equal("GPIB3", command.GetSelectedChoice(Port(board)).Label);
                Assert.True(command.IsEnabled(Port(board)));
                command.SetValue(Port(board), "GPIB7");
                Assert.Equal("GPIB7", board.GetValue(DiscoverySymbols.HardwareAlias));

                var other = host.Build(GpibPciCatalogItem.Name);
                other.SetValue(DiscoverySymbols.HardwareAlias, "Dev1");
                // With the alias Dev1 there is no target, and the command is disabled.
                Assert.Null(command.GetTargetContent(Port(other)));
                Assert.False(command.IsEnabled(Port(other)));
            }
        }

        [Fact]
        public void InterfaceIdOfAnEmbeddedPortAppliesToItsDiscoveryMatch()
        {
            using (var host = new TestHost())
            {
                var command = Symbol(GpibConnectorIdCommands.GpibPortInterfaceId);
                var (controller, discovered) = MatchedController(host.System, null);
                Port(controller).SetValue(DiscoverySymbols.HardwareAlias, "GPIB4");

                // For an embedded port, the target is the discovered port rather than the
                // controller's own port.
                Assert.Same(Port(discovered), command.GetTargetContent(Port(controller)));
                // The selection reads GPIB0 from the discovered port, although the diagram port
                // says GPIB4.
                Assert.Equal("GPIB0", command.GetSelectedChoice(Port(controller)).Label);
                command.SetValue(Port(controller), "GPIB2");
                Assert.Equal("GPIB2", Port(discovered).GetValue(DiscoverySymbols.HardwareAlias));
                // Writing leaves the diagram port's alias as it was.
                Assert.Equal("GPIB4", Port(controller).GetValue(DiscoverySymbols.HardwareAlias));
            }
        }

        [Fact]
        public void InterfaceIdIsDisabledWhenTheDiscoveryContentIsNotGenuine()
        {
            using (var host = new TestHost())
            {
                var command = Symbol(GpibConnectorIdCommands.GpibPortInterfaceId);
                var (board, discovered) = MatchedBoard(host, host.System);
                board.SetValue(DiscoverySymbols.HardwareAlias, "GPIB3");
                // An explicit false still enables the command; only true disables it.
                Port(discovered).SetValue(GpibSymbols.GpibHardwareNotGenuine, false);
                Assert.True(command.IsEnabled(Port(board)));

                Port(discovered).SetValue(GpibSymbols.GpibHardwareNotGenuine, true);
                Assert.False(command.IsEnabled(Port(board)));
            }
        }

        [Fact]
        public void EnetHostnameAndAddressShowDiscoveredValuesOnlyWithADiscoveryMatch()
        {
            using (var host = new TestHost())
            {
                // Both display commands read only from a discovery match.
                var hostname = Symbol(GpibEnetDisplayCommands.EnetHostname);
                var address = Symbol(GpibEnetDisplayCommands.EnetIPv4);
                var enet = host.Build(GpibEnet1000CatalogItem.Name);
                enet.SetValue(GpibSymbols.EnetHostname, "diagram-enet");
                enet.SetValue(NetworkConfigurationSymbols.IPv4Address, IPAddress.Parse("10.0.0.9"));
                // The diagram ENET's own hostname and address are not shown; both read as empty
                // strings.
                Assert.Equal(string.Empty, hostname.GetValue(enet));
                Assert.Equal(string.Empty, address.GetValue(enet));

                var discovered = host.Build(GpibEnet1000CatalogItem.Name);
                discovered.SetValue(GpibSymbols.EnetHostname, "lab-enet");
                discovered.SetValue(NetworkConfigurationSymbols.IPv4Address, IPAddress.Parse("10.0.0.5"));
                host.System.MatchDiscoveryContent(enet, discovered);
                Assert.Equal("lab-enet", hostname.GetValue(enet));
                // The address comes back in its dotted string form.
                Assert.Equal("10.0.0.5", address.GetValue(enet));
            }
        }

        [Fact]
        public void BoardHardwareAliasIsAChoiceOfInterfaceIdsWithItsAliasSelected()
        {
            using (var host = new TestHost())
            {
                var (board, _) = MatchedBoard(host, host.System);
                board.SetValue(DiscoverySymbols.HardwareAlias, "GPIB5");
                // The hardware alias service resolved for a GPIB board is the GPIB-specific type.
                var service = Assert.IsType<GpibInterfaceHardwareAliasDisplayService>(host.Service<HardwareAliasDisplayService>(board));

                Assert.Equal("Interface ID", service.GetHardwareAliasLabel(board));
                var settings = service.GetHardwareAliasDisplaySettings(board);
                Assert.Equal(DisplayType.Choice, settings.DisplayType);
                Assert.Equal(InterfaceIds, settings.ChoiceCommandParameter.Choices.Select(c => c.Label));
                // The selected choice's value is the board's own alias.
                Assert.Equal("GPIB5", settings.ChoiceCommandParameter.SelectedChoice.Value);
            }
        }

        [Fact]
        public void BoardHardwareAliasIsHiddenWhenItsDiscoveryMatchLacksTheDriverOrIsNotGenuine()
        {
            using (var host = new TestHost())
            {
                // Each flag is checked on its own with a fresh matched board, so the other flag
                // stays unset.
                foreach (var flag in new[] { DiscoverySymbols.DriverNotInstalled, GpibSymbols.GpibHardwareNotGenuine })
                {
                    var (board, discovered) = MatchedBoard(host, host.System);
                    var service = host.Service<HardwareAliasDisplayService>(board);
                    discovered.SetValue(flag, false);
                    Assert.Equal(DisplayType.Choice, service.GetHardwareAliasDisplaySettings(board).DisplayType);

                    discovered.SetValue(flag, true);
                    var settings = service.GetHardwareAliasDisplaySettings(board);
                    // Setting either flag to true hides the alias and drops the choice parameter.
                    Assert.Equal(DisplayType.None, settings.DisplayType);
                    Assert.Null(settings.ChoiceCommandParameter);
                }
            }
        }

        [Fact]
        public void BoardHardwareAliasWithoutAMatchOrAliasIsAChoiceWithNothingSelected()
        {
            using (var host = new TestHost())
            {
                // With no match and no alias, the display is still a choice of the 100 ids, with
                // none selected.
                var board = host.Build(GpibPciCatalogItem.Name);

                var settings = host.Service<HardwareAliasDisplayService>(board).GetHardwareAliasDisplaySettings(board);

                Assert.Equal(DisplayType.Choice, settings.DisplayType);
                Assert.Equal(100, settings.ChoiceCommandParameter.Choices.Count());
                Assert.Null(settings.ChoiceCommandParameter.SelectedChoice);
            }
        }

        /// <summary>
        /// A second host system on the same catalog, for tests that need a system other than
        /// host.System.
        /// </summary>
        private static HostSystem Remote(TestHost host) => new HostSystem(host.Catalog, "remote-host");

        /// <summary>
        /// Single throws unless exactly one child is a GPIB connector.
        /// </summary>
        private static SystemModelContent Port(SystemModelContent root) => root.Children.Single(c => c.IsKind<GpibConnectorKind>());

        /// <summary>
        /// Fails the test unless the command is a SymbolCommand, which is the type that exposes the
        /// choices, values and enabling used here.
        /// </summary>
        private static SymbolCommand Symbol(ICommandEx command) => Assert.IsType<SymbolCommand>(command);

        private static IEnumerable<object> Values(ICommandEx command) => Symbol(command).Choices.Select(c => c.Value);

        private static List<string> Labels(ICommandEx command) => Symbol(command).Choices.Select(c => c.Label).ToList();

        /// <summary>
        /// Boxes each number as uint so that Equal matches choice values stored as uint; boxed ints
        /// would not compare equal.
        /// </summary>
        private static IEnumerable<object> UIntRange(int start, int count) => Enumerable.Range(start, count).Select(i => (object)(uint)i);

        /// <summary>
        /// Group commands pair each command with the factory that shows it; this keeps only the
        /// commands, in order.
        /// </summary>
        private static List<ICommandEx> Commands(PaneGroup group) => group.Commands.Select(c => c.Key).ToList();

        /// <summary>
        /// The identity group is the pane's first group.
        /// </summary>
        private static List<ICommandEx> Identity(TestHost host, ISystemModelContent port) => Commands(Pane(host, port).Groups[0]);

        private static CommandPresentationContext Pane(TestHost host, ISystemModelContent content)
        {
            // Assert.Single fails unless exactly one command content service applies to the
            // content, and that service must be the GPIB connector one.
            var service = Assert.IsType<GpibConnectorConfigurationCommandContentService>(Assert.Single(host.Services.GetServices<CommandContentService>(content)));
            var context = new CommandPresentationContext();
            service.CreateConfigurationPaneCommandContent(context, content);
            return context;
        }

        // A board matched with a discovered board whose alias is GPIB3.
        private static (SystemModelContent Board, SystemModelContent Discovered) MatchedBoard(TestHost host, HostSystem system, XName item = null)
        {
            // With no item, both contents are PCI boards, built in the given system.
            var board = host.Build(item ?? GpibPciCatalogItem.Name, system);
            var discovered = host.Build(item ?? GpibPciCatalogItem.Name, system);
            discovered.SetValue(DiscoverySymbols.HardwareAlias, "GPIB3");
            system.MatchDiscoveryContent(board, discovered);
            return (board, discovered);
        }

        // A PXI embedded controller matched with a discovered one whose port's alias is GPIB0.
        private static (SystemModelContent Controller, SystemModelContent Discovered) MatchedController(HostSystem system, string serialNumber)
        {
            var controller = TestHost.EmbeddedController(system);
            var discovered = TestHost.EmbeddedController(system);
            Port(discovered).SetValue(DiscoverySymbols.HardwareAlias, "GPIB0");
            // A null serial leaves the symbol unset, whereas an empty string is stored.
            if (serialNumber != null)
            {
                Port(discovered).SetValue(DiscoverySymbols.SerialNumber, serialNumber);
            }

            system.MatchDiscoveryContent(controller, discovered);
            return (controller, discovered);
        }
    }
}

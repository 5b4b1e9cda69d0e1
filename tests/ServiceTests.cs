/*
 * Each test builds catalog items inside a disposable TestHost and checks the services the host
 * resolves for the result. It checks which services a board root and its single connector child
 * get, how the context help domain comes from the model name, and which driver packages and
 * messages a board reports. The last test repeats the package check under a catalog where every
 * item is unsupported.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void BuildersRegisterTheServicesOfEachKind()
        {
            using (var host = new TestHost())
            {
                // These seven items are expected to have the same service layout. The ENET-100
                // item is left out because it gets no resource change service, as the end of this
                // test shows.
                var items = new[] { GpibPciCatalogItem.Name, GpibPciPlusCatalogItem.Name, GpibPxiCatalogItem.Name, GpibUsbHsCatalogItem.Name, GpibUsbHsPlusCatalogItem.Name, GpibExpressCardCatalogItem.Name, GpibEnet1000CatalogItem.Name };
                foreach (var root in items.Select(item => host.Build(item)))
                {
                    // Single throws unless the built root has exactly one connector child, so a
                    // board without a connector fails here before any service is checked.
                    var connector = root.Children.Single(c => c.IsKind<GpibConnectorKind>());
                    Assert.Single(host.Services.GetServices<SystemApiResourceChangeService>(root));
                    // The connector must resolve the very same resource change service instance as
                    // its root, not an equal copy of it.
                    Assert.Same(host.Service<SystemApiResourceChangeService>(root), host.Service<SystemApiResourceChangeService>(connector));
                    Assert.Equal("GpibInterfaceCommandContentService", host.Service<CommandContentService>(root).GetType().Name);
                    // The connector must get only the configuration content service and not the
                    // interface one its root resolves.
                    Assert.Equal("GpibConnectorConfigurationCommandContentService", Assert.Single(host.Services.GetServices<CommandContentService>(connector)).GetType().Name);
                    Assert.Single(host.Services.GetServices<HardwareAliasDisplayService>(root));
                    Assert.Same(host.Service<RequiredSoftwareService>(root), host.Service<RequiredSoftwareService>(connector));
                    Assert.Single(host.Services.GetServices<IContextHelpProcessService>(root));
                }

                var enet1000 = host.Build(GpibEnet1000CatalogItem.Name);
                // The ENET-1000 root gets two content services, the interface one first and then
                // the ENET one, and the order is part of the assertion.
                Assert.Equal(new[] { "GpibInterfaceCommandContentService", "GpibEnetCommandContentService" }, host.Services.GetServices<CommandContentService>(enet1000).Select(s => s.GetType().Name));
                var enet100 = host.Build(GpibEnet100CatalogItem.Name);
                // ENET-100 also gets two content services but, unlike the other boards, no
                // resource change service.
                Assert.Equal(2, host.Services.GetServices<CommandContentService>(enet100).Count());
                Assert.Empty(host.Services.GetServices<SystemApiResourceChangeService>(enet100));
            }
        }

        [Fact]
        public void ContextHelpDomainIsTheModelNameWithSlashesAsHyphens()
        {
            using (var host = new TestHost())
            {
                var enet = host.Build(GpibEnet1000CatalogItem.Name);
                var help = host.Service<IContextHelpProcessService>(enet);
                // The slash in the model name becomes a hyphen in the domain. The string argument
                // is not expected to affect the result.
                Assert.Equal("NI GPIB-ENET-1000", help.GetContextHelpDomain("ignored", enet));
                Assert.Equal("Model", ((ContextHelpProcessService)help).Topic);
                // Clearing the model name must give an empty domain rather than null or an
                // exception.
                enet.SetValue(Symbols.ModelName, null);
                Assert.Equal(string.Empty, help.GetContextHelpDomain("ignored", enet));
            }
        }

        [Fact]
        public void RequiredSoftwareIsTheWindowsAndLinuxDriverUnlessTheItemIsNotSupported()
        {
            using (var host = new TestHost())
            {
                var board = host.Build(GpibUsbHsCatalogItem.Name);
                var service = host.Service<RequiredSoftwareService>(board);
                // Both packages have the same name and differ only in minimum version and
                // platform. The Windows package comes first and the Linux one second.
                var packages = service.GetAssociatedPackages(board).ToList();
                Assert.Equal(new[] { "ni-488.2", "ni-488.2" }, packages.Select(p => p.Name));
                Assert.Equal(new[] { "17.0.0", "18.0.0" }, packages.Select(p => p.MinimumRequiredVersion));
                Assert.True(packages[0].SupportedPlatforms == PlatformSupportType.AnyWindows && packages[1].SupportedPlatforms == PlatformSupportType.AnyLinux);
                Assert.Equal(TestHost.Text("GpibDisplayName_DriverPackage"), packages[0].DisplayName);
                // Metadata for a different board gives an equal package list, so the list does not
                // depend on which supported board is asked.
                Assert.Equal(packages, service.GetAssociatedPackages(host.Catalog.GetMetadata(GpibEnet1000CatalogItem.Name)));
                // The message is composed from the package name and the board's display name.
                Assert.Equal("ni-488.2 is required to use NI GPIB-USB-HS.", service.GetCustomMissingSupportMessage(board, "ni-488.2"));

                // The service from the supported board is reused for the retired board, so any
                // difference in the results must come from the element's catalog metadata.
                var retired = host.Build(GpibUsbHsCatalogItem.Name, new HostSystem(new RetiredCatalog()));
                Assert.Empty(service.GetAssociatedPackages(retired));
                // For an unsupported item, the end-of-life text replaces the composed message.
                Assert.Equal(TestHost.Text("GpibCompilerError_EndOfLifeErrorMessage"), service.GetCustomMissingSupportMessage(retired, "ni-488.2"));
            }
        }

        /// <summary>
        /// A catalog whose every item is supported on no platform.
        /// </summary>
        private sealed class RetiredCatalog : ICatalog
        {
            /// <summary>
            /// Returns the same deprecated, not-supported metadata for any item name, with both
            /// other arguments null.
            /// </summary>
            public CatalogMetadata GetMetadata(XName catalogItemName)
            {
                return new CatalogMetadata(catalogItemName, null, null, CatalogAccessModifier.Deprecated, new[] { new WithPlatformSupportMetadataAttribute(PlatformSupportType.NotSupported) });
            }
        }
    }
}

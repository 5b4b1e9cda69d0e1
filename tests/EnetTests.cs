/*
 * Tests the plug-in's network adapter support against real loopback sockets. EnetPage serves an
 * XML device-info page over HttpListener, DeadAddress yields a loopback port with no listener, and
 * EnetResource and Offline build bags for the local hardware manager. The tests cover reading a
 * page into hardware info, following the manager's add, change and remove events after
 * SubscribeToDiscoveryEvents, looking up and adding hardware by address with a driver version
 * check, and forgetting adapters through deployment. Subscription work finishes in the background,
 * so the tests wait with TestHost.WaitUntil rather than asserting right after a call. Each test
 * disposes its host and pages, which closes their listeners.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemManagement;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class EnetTests
    {
        /// <summary>
        /// Written into both the served page and every EnetResource bag, so info read from either
        /// source can be compared.
        /// </summary>
        private const string Comment = "Lab bench adapter";

        // Job 9: ENET lookup.
        [Fact]
        public async Task WebQueryReadsTheEnet1000Page()
        {
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE")))
            {
                // Only host:port is passed. Because EnetPage answers 200 only for /DeviceInfo.xml,
                // this test passing shows that the query requests that path itself.
                var info = await host.Get<IGpibHardwareWebQueryManager>().GetAvailableHardwareInfoAtAddressAsync(page.Address);

                Assert.Equal(Display("enet-lab", "NI GPIB-ENET/1000", "01C0FFEE", "127.0.0.1"), info.DisplayName);
                // The page puts the hostname on its own indented line, so this equality shows the
                // reader trims the surrounding whitespace and newlines.
                Assert.Equal("enet-lab", info.NetworkConnectionAddress);
                Assert.Equal("01C0FFEE", info.SerialNumber);
                Assert.Equal(Comment, info.Comment);
                Assert.Equal("NI GPIB-ENET/1000", info.HardwareIdentifier.ModelName);
                // Info read from a page carries no resource; only entries that come from the local
                // hardware carry one.
                Assert.Null(info.Resource);
            }
        }

        [Theory]
        [InlineData("0xC930", "NI GPIB-ENET/100")]
        [InlineData("0x1234", null)]
        public async Task WebQueryKnowsOnlyTheEnetProductIds(string productId, string model)
        {
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE", productId)))
            {
                var info = await host.Get<IGpibHardwareWebQueryManager>().GetAvailableHardwareInfoAtAddressAsync(page.Address);

                // The unknown id 0x1234 gives null info, and the null-conditional operators turn
                // both checks into comparisons with null instead of throwing.
                Assert.Equal(model, info?.HardwareIdentifier.ModelName);
                Assert.Equal(model == null ? null : Display("enet-lab", model, "01C0FFEE", "127.0.0.1"), info?.DisplayName);
            }
        }

        [Fact]
        public async Task EnetWhosePageIsDownIsListedFromItsBagAsFromAPage()
        {
            // The page reports this listener-less address as its IP.
            var deadAddress = DeadAddress();
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE", ip: deadAddress)))
            {
                var fromPage = await host.Get<IGpibHardwareWebQueryManager>().GetAvailableHardwareInfoAtAddressAsync(page.Address);
                // The bag points at the dead IP, so the agent cannot fetch a page. Its ModelNumber
                // 0x753B matches the page's default ProdId, and the entry built from the bag must
                // equal the page's info.
                host.LocalHardware.Add(EnetResource("enet-lab", deadAddress, "01C0FFEE"));
                var agent = Subscribe(host, 1);

                Assert.Equal(fromPage, agent.DiscoveredHardware.Single());
            }
        }

        // Job 10: ENET discovery.
        [Fact]
        public async Task SubscribeListsTheDiscoveredEnetFromItsPage()
        {
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE")))
            {
                // The bag's hostname differs from the page's, but its IP is the live page address.
                // Equality with the page info shows that the agent reads the page there and uses
                // the page's values over the bag's.
                host.LocalHardware.Add(EnetResource("name-in-bag", page.Address, "01C0FFEE"));
                var agent = Subscribe(host, 1);

                var fromPage = await host.Get<IGpibHardwareWebQueryManager>().GetAvailableHardwareInfoAtAddressAsync(page.Address);
                Assert.Equal(fromPage, agent.DiscoveredHardware.Single());
            }
        }

        [Fact]
        public void SubscribeKeepsOfflineAddedEnetsAndSkipsOtherResources()
        {
            using (var host = new TestHost())
            {
                var offline = Offline("enet-old");
                var usbOld = TestHost.Resource((AttributeTag.DriverProgName0, "ni-488.2"), (AttributeTag.SerialNumber, "0C"));
                // Of these four resources, only the offline one should be listed. The skipped ones
                // are an offline-style bag under the "network" driver, an old USB bag with no
                // hostname, and a "network" bag whose device class is GPIB-USB.
                host.Discover(null, Offline("enet-net", "network"), offline, usbOld, EnetResource("enet-usb", DeadAddress(), "0A", deviceClass: "GPIB-USB"));
                var agent = Subscribe(host, 1);

                // Same rather than Equal: the entry must carry the very resource object that was
                // discovered.
                Assert.Same(offline, agent.DiscoveredHardware.Single().Resource);
            }
        }

        [Fact]
        public void SubscriptionFollowsAddedChangedAndRemovedEnetsByHostname()
        {
            using (var host = new TestHost())
            {
                // A count of 0 waits only until the listener is registered, because there is
                // nothing to list yet.
                var agent = Subscribe(host, 0);
                var enetA = EnetResource("enet-a", DeadAddress(), "0A");
                host.LocalHardware.Add(enetA);
                // Added events are handled in the background, so each step waits for the count
                // before making the next change.
                TestHost.WaitUntil(() => agent.DiscoveredHardware.Count == 1);
                host.LocalHardware.Add(EnetResource("enet-b", DeadAddress(), "0B"));
                TestHost.WaitUntil(() => agent.DiscoveredHardware.Count == 2);

                // A change is matched by hostname, ".local" or not, and replaces the entry in place.
                host.LocalHardware.Change(EnetResource("ENET-A.local", DeadAddress(), "0A2"));
                // The entry at index 0 takes the new serial "0A2", which shows that the change
                // replaced it without moving it.
                TestHost.WaitUntil(() => agent.DiscoveredHardware[0].SerialNumber == "0A2");
                // Order stays A then B, and the replaced entry shows the hostname exactly as the
                // change gave it, case and suffix included.
                Assert.Equal(new[] { "ENET-A.local", "enet-b" }, agent.DiscoveredHardware.Select(i => i.NetworkConnectionAddress));

                // A change by another driver is ignored; one that is no longer addable removes it.
                host.LocalHardware.Change(EnetResource("enet-b", DeadAddress(), "0B", "nisyscfg"));
                // Checked at once, without waiting.
                Assert.Equal(2, agent.DiscoveredHardware.Count);
                host.LocalHardware.Change(EnetResource("enet-b", DeadAddress(), "0B", "ni-488.2"));
                TestHost.WaitUntil(() => agent.DiscoveredHardware.Count == 1);

                // Removal is matched against the resource that was added earlier.
                host.LocalHardware.Remove(enetA);
                TestHost.WaitUntil(() => agent.DiscoveredHardware.Count == 0);
            }
        }

        [Fact]
        public void UnsubscribeClearsTheListAndStopsFollowing()
        {
            using (var host = new TestHost())
            {
                host.Discover(null, Offline("enet-old"));
                var agent = Subscribe(host, 1);

                agent.UnsubscribeFromDiscoveryEvents();

                // Checked right after the call with no wait, so unsubscribing clears the list
                // before it returns.
                Assert.Empty(agent.DiscoveredHardware);
                Assert.False(host.LocalHardware.HasListeners);
            }
        }

        [Fact]
        public void InvalidHardwareManagerIsNeitherSubscribedNorUnsubscribed()
        {
            using (var host = new TestHost())
            {
                // With no resources to query, a subscribe would finish within the call.
                host.Discover(null, Offline("enet-old"));
                var agent = host.Get<INetworkHardwareDiscovery>();
                host.LocalHardware.IsValid = false;
                // With the manager marked invalid, subscribing adds no listener and lists nothing,
                // even though an offline adapter is present.
                agent.SubscribeToDiscoveryEvents();
                Assert.Empty(agent.DiscoveredHardware);
                Assert.False(host.LocalHardware.HasListeners);

                host.LocalHardware.IsValid = true;
                Subscribe(host, 1);
                // Marking the manager invalid after a valid subscribe makes the unsubscribe a
                // no-op: the entry and the listener both stay.
                host.LocalHardware.IsValid = false;
                agent.UnsubscribeFromDiscoveryEvents();
                Assert.Single(agent.DiscoveredHardware);
                Assert.True(host.LocalHardware.HasListeners);
            }
        }

        // Job 11: add and forget.
        [Fact]
        public async Task GetHardwareAtAddressReturnsTheEnetWhenItsDriverIsInstalled()
        {
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE")))
            {
                // Installs version "23.5.0" of the "ni-488.2" package, which is above both
                // minimums expected further down.
                SetDriver(host, "23.5.0");
                var found = await host.Get<INetworkHardwareDiscovery>().GetHardwareAtAddressAsync(page.Address, null, null);

                var fromPage = await host.Get<IGpibHardwareWebQueryManager>().GetAvailableHardwareInfoAtAddressAsync(page.Address);
                Assert.Equal(fromPage, found.Single());
            }
        }

        [Theory]
        [InlineData("no page")]
        [InlineData("broken page")]
        [InlineData("0x1234")]
        public async Task GetHardwareAtAddressFailsWithoutASupportedPage(string page)
        {
            using (var host = new TestHost())
            using (var server = page == "no page" ? null : new EnetPage(page == "broken page" ? "<DeviceInfo><Hostname>enet-lab" : Page("enet-lab", "01C0FFEE", page)))
            {
                SetDriver(host, "23.5.0");
                var agent = host.Get<INetworkHardwareDiscovery>();

                // In the "no page" case there is no server, so a fresh listener-less address is
                // used instead.
                await Assert.ThrowsAsync<AvailableHardwareNotFoundException>(() => agent.GetHardwareAtAddressAsync(server?.Address ?? DeadAddress(), null, null));
            }
        }

        [Fact]
        public async Task GetHardwareAtAddressNamesTheMissingDriverPackage()
        {
            using (var host = new TestHost())
            using (var page = new EnetPage(Page("enet-lab", "01C0FFEE")))
            {
                SetDriver(host, null);
                var agent = host.Get<INetworkHardwareDiscovery>();

                // With no packages installed, the adapter is still found, but the lookup throws an
                // error naming the missing package.
                var error = await Assert.ThrowsAsync<AvailableHardwareNotSupportedException>(() => agent.GetHardwareAtAddressAsync(page.Address, null, null));
                Assert.Equal("ni-488.2", error.MissingPackage.Name);
                // The minimum version required depends on the operating system: "17.0.0" on
                // Windows and "18.0.0" elsewhere.
                Assert.Equal(OSInformation.OSType == OSType.Windows ? "17.0.0" : "18.0.0", error.MissingPackage.MinimumRequiredVersion);
                // The error also carries the hardware info read from the page.
                Assert.Equal("01C0FFEE", error.Hardware.SerialNumber);
            }
        }

        [Fact]
        public async Task AddDeploysNewEnetsAndReusesKnownCatalogContent()
        {
            using (var host = new TestHost())
            using (var known = new EnetPage(Page("enet-known", "0KNOWN")))
            using (var new1000 = new EnetPage(Page("enet-1000", "0NEW1")))
            using (var new100 = new EnetPage(Page("enet-100", "0NEW2", "0xC930")))
            {
                var web = host.Get<IGpibHardwareWebQueryManager>();
                var catalog = host.Get<DiscoveryCatalog>();
                var knownContent = host.Build(GpibEnet1000CatalogItem.Name);
                knownContent.SetValue(DiscoverySymbols.SerialNumber, "0KNOWN");
                // The catalog already holds content with the serial "0KNOWN". The add must return
                // that content rather than deploy a new one.
                catalog.Content.Add(knownContent);
                var infos = new[]
                {
                    await web.GetAvailableHardwareInfoAtAddressAsync(known.Address),
                    await web.GetAvailableHardwareInfoAtAddressAsync(new1000.Address),
                    await web.GetAvailableHardwareInfoAtAddressAsync(new100.Address),
                };

                // Results come back in the same order as the infos passed in.
                var added = (await host.Get<INetworkHardwareDiscovery>().AddHardwareToSystemAsync("localhost", infos, null, null)).ToList();

                Assert.Equal(3, added.Count);
                Assert.Same(knownContent, added[0]);
                Assert.True(added[1].IsKind<GpibEnet1000DeviceKind>());
                // The page's ProdId picks the kind: the default 0x753B gives the 1000 device kind
                // and 0xC930 gives the 100 kind. The new content stores the page's hostname under
                // EnetHostname.
                Assert.Equal("enet-1000", added[1].GetValue(GpibSymbols.EnetHostname));
                Assert.True(added[2].IsKind<GpibEnet100DeviceKind>());
                Assert.Equal("enet-100", added[2].GetValue(GpibSymbols.EnetHostname));
                // The two deployed items are not put into the discovery catalog; it still holds
                // only the known content.
                Assert.Same(knownContent, Assert.Single(catalog.Content));
            }
        }

        [Fact]
        public void OnlyEntriesOfAddedEnetsCanBeForgotten()
        {
            using (var host = new TestHost())
            {
                var offline = Offline("enet-old");
                host.Discover(null, offline, EnetResource("enet-net", DeadAddress(), "0A"));
                var agent = Subscribe(host, 2);
                // The discovery manager's unassociated resource infos for "localhost", one per
                // discovered bag.
                var unassociated = host.Get<IDiscoveryManager>().GetUnassociatedResourceInfo("localhost").ToList();

                // Only the offline adapter reported by the "ni-488.2" driver can be forgotten. The
                // "network" adapter, its agent entry with no resource, and null cannot.
                Assert.True(agent.CanForgetHardware(unassociated.Single(i => i.Resource == offline)));
                Assert.False(agent.CanForgetHardware(unassociated.Single(i => i.Resource != offline)));
                Assert.False(agent.CanForgetHardware(agent.DiscoveredHardware.Single(i => i.Resource == null)));
                Assert.False(agent.CanForgetHardware(null));
            }
        }

        [Fact]
        public async Task ForgetRemovesTheResourceAndDropsTheEntry()
        {
            using (var host = new TestHost())
            {
                host.Discover(null, Offline("enet-old"));
                var agent = Subscribe(host, 1);

                // Forgetting deploys a removal of the entry's resource. DeploymentManager's Remove
                // takes that resource out of the local hardware, and the agent then drops the
                // entry.
                await agent.ForgetHardwareAsync(agent.DiscoveredHardware.Single());

                Assert.Empty(host.LocalHardware.Resources);
                Assert.Empty(agent.DiscoveredHardware);
            }
        }

        [Fact]
        public async Task ForgetThatFailsToDeployKeepsTheEntry()
        {
            using (var host = new TestHost())
            {
                host.Discover(null, Offline("enet-old"));
                var agent = Subscribe(host, 1);
                var offline = agent.DiscoveredHardware.Single();

                // The resource leaves this machine with no update, so the removal can't deploy.
                host.LocalHardware.Load(Path.GetTempFileName());
                // Remove finds nothing to take out, so the deployment returns an error and
                // ForgetHardwareAsync throws. The entry object itself stays in the list.
                await Assert.ThrowsAsync<DeploymentException>(() => agent.ForgetHardwareAsync(offline));
                Assert.Same(offline, agent.DiscoveredHardware.Single());
            }
        }

        /// <summary>
        /// Subscribes and waits for two things, a registered listener and exactly count entries,
        /// because the two are not both in place when the call returns.
        /// </summary>
        private static INetworkHardwareDiscovery Subscribe(TestHost host, int count)
        {
            var agent = host.Get<INetworkHardwareDiscovery>();
            agent.SubscribeToDiscoveryEvents();
            TestHost.WaitUntil(() => host.LocalHardware.HasListeners && agent.DiscoveredHardware.Count == count);
            return agent;
        }

        /// <summary>
        /// Clears every installed package first, so a null version leaves no driver installed at
        /// all.
        /// </summary>
        private static void SetDriver(TestHost host, string version)
        {
            host.LocalHardware.InstalledPackages.Clear();
            if (version != null)
            {
                host.LocalHardware.InstalledPackages["ni-488.2"] = version;
            }
        }

        /// <summary>
        /// Uses the same culture separator as the code under test, so the expected names match in
        /// any test culture.
        /// </summary>
        private static string Display(params string[] parts) => string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", parts);

        /// <summary>
        /// The hostname sits on its own line with indentation, which exercises trimming. ProdId
        /// defaults to 0x753B and the IP to loopback; tests change only the id or the IP.
        /// </summary>
        private static string Page(string hostname, string serial, string productId = "0x753B", string ip = "127.0.0.1")
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DeviceInfo>\n  <Hostname>\n    " + hostname + "\n  </Hostname>\n  <SerialNo>" + serial
                + "</SerialNo>\n  <ProdId>" + productId + "</ProdId>\n  <Comment>" + Comment + "</Comment>\n  <IPAddr>" + ip + "</IPAddr>\n</DeviceInfo>\n";
        }

        /// <summary>
        /// Driver defaults to "network" and device class to "GPIB-ENET". ModelNumber is fixed at
        /// 0x753B and given as uint.
        /// </summary>
        private static DiscoveryResource EnetResource(string hostname, string address, string serial, string driver = "network", string deviceClass = "GPIB-ENET")
        {
            return TestHost.Resource(
                (AttributeTag.DriverProgName0, driver),
                (AttributeTag.SystemDeviceClass, deviceClass),
                (AttributeTag.TcpPrimaryHostname, hostname),
                (AttributeTag.TcpAddrIP0, address),
                (AttributeTag.ModelNumber, 0x753Bu),
                (AttributeTag.SerialNumber, serial),
                (AttributeTag.SystemUserComment, Comment));
        }

        /// <summary>
        /// An adapter added earlier and offline now, as its driver reports it.
        /// </summary>
        private static DiscoveryResource Offline(string hostname, string driver = "ni-488.2")
        {
            // Carries only the driver, the hostname and the serial "0OLD": no IP, model or device
            // class.
            return TestHost.Resource((AttributeTag.DriverProgName0, driver), (AttributeTag.TcpPrimaryHostname, hostname), (AttributeTag.SerialNumber, "0OLD"));
        }

        /// <summary>
        /// A loopback address on a free port, with no listener.
        /// </summary>
        private static string DeadAddress()
        {
            // Port 0 lets the operating system pick a free port, and stopping the listener
            // straight away leaves that port with no listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "127.0.0.1:" + port;
        }

        /// <summary>
        /// An adapter's web page on a loopback port, served until disposed.
        /// </summary>
        private sealed class EnetPage : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly byte[] _body;

            public EnetPage(string body)
            {
                // The page is bound to the free port that DeadAddress returns, so Address is live
                // only while the listener runs.
                Address = DeadAddress();
                _body = Encoding.UTF8.GetBytes(body);
                _listener.Prefixes.Add("http://" + Address + "/");
                _listener.Start();
                // Serving runs unawaited on the thread pool and stops only when the listener
                // closes.
                Task.Run(ServeAsync);
            }

            public string Address { get; }

            /// <summary>
            /// Closing the listener ends IsListening and makes a pending GetContextAsync throw,
            /// which ends the serve loop.
            /// </summary>
            public void Dispose() => _listener.Close();

            private async Task ServeAsync()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        // Any failure while waiting for a request, including the one that closing
                        // causes, ends serving quietly.
                        return;
                    }

                    // Disposing the response sends it with the status set below and closes the
                    // connection.
                    using (var response = context.Response)
                    {
                        // Only this path returns the body with 200; any other path gets 404 and an
                        // empty body.
                        var found = context.Request.Url.AbsolutePath == "/DeviceInfo.xml";
                        response.StatusCode = found ? 200 : 404;
                        if (found)
                        {
                            response.OutputStream.Write(_body, 0, _body.Length);
                        }
                    }
                }
            }
        }
    }
}

/*
 * Keeps an observable list of Ethernet GPIB controllers that the local hardware manager reports,
 * and adds the ones chosen by the user to a system through the deployment manager. Subscribing
 * clears the list and seeds it with offline controllers that are unassociated on localhost. It
 * then refreshes the hardware manager, adds each qualifying resource bag, and only after that
 * listens for update events. Each bag that names the network driver and the GPIB-ENET device class
 * becomes hardware info by querying the device at its IP address, or is built from the bag if the
 * query fails. Edits driven by bags, by forgetting hardware and by unsubscribing take one
 * single-slot semaphore, so overlapping async updates run one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Collections.ObjectModel;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemManagement.Internal;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// Implements the INetworkHardwareDiscovery interface for Ethernet GPIB.
    /// </summary>
    [Export(typeof(INetworkHardwareDiscovery))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class GpibEnetDiscoveryAgent : Disposable, INetworkHardwareDiscovery
    {
        /// <summary>
        /// This suffix is ignored when hostnames are matched, so "enet1.local" and "ENET1" count as
        /// the same device.
        /// </summary>
        private const string LinkLocalDeviceNameSuffix = ".local";

        private readonly ICatalog _catalog;
        private readonly ICompositionHost _host;
        private readonly IDeploymentManager _deploymentManager;
        private readonly IDiscoveryCatalog _discoveryCatalog;
        private readonly IDiscoveryManager _discoveryManager;
        private readonly IReadOnlyLocalHardwareManager _localHardwareManager;
        private readonly IGpibHardwareWebQueryManager _hardwareWebQueryManager;
        /// <summary>
        /// Its initial count of one lets only one holder in at a time. The holder releases it
        /// through the DisposeAction returned by WaitForHardwareLockAsync.
        /// </summary>
        private readonly SemaphoreSlim _discoveredHardwareLock = new SemaphoreSlim(1);

        /// <inheritdoc />
        public ObservableCollection<AvailableHardwareInfo> DiscoveredHardware { get; } = new ObservableCollection<AvailableHardwareInfo>();

        /// <summary>
        /// Initializes a new instance of <see cref="GpibEnetDiscoveryAgent"/>.
        /// </summary>
        /// <param name="host">A <see cref="ICompositionHost"/> instance to use for the current task.</param>
        /// <param name="catalog">The catalog in which to find HardwareItems.</param>
        /// <param name="deploymentManager">The <see cref="IDeploymentManager"/> to use for deploying changes.</param>
        /// <param name="discoveryCatalog">The <see cref="IDiscoveryCatalog"/> to use when adding discovered hardware.</param>
        /// <param name="localHardwareManager">The <see cref="IReadOnlyLocalHardwareManager"/> to use when discovering GPIB instruments.</param>
        /// <param name="discoveryManager">The <see cref="IDiscoveryManager"/> with which to retrieve unassociated adapters.</param>
        /// <param name="hardwareWebQueryManager">An <see cref="IGpibHardwareWebQueryManager"/> to query hardware details via the ENET's webpage.</param>
        [ImportingConstructor]
        internal GpibEnetDiscoveryAgent(ICompositionHost host,
            ICatalog catalog,
            IDeploymentManager deploymentManager,
            IDiscoveryCatalog discoveryCatalog,
            IReadOnlyLocalHardwareManager localHardwareManager,
            IDiscoveryManager discoveryManager,
            IGpibHardwareWebQueryManager hardwareWebQueryManager)
        {
            _catalog = catalog;
            _host = host;
            _deploymentManager = deploymentManager;
            _discoveryCatalog = discoveryCatalog;
            _localHardwareManager = localHardwareManager;
            _discoveryManager = discoveryManager;
            _hardwareWebQueryManager = hardwareWebQueryManager;
        }

        /// <inheritdoc />
        public bool SupportsAddToRemoteSystems => false;

        /// <inheritdoc />
        public void SubscribeToDiscoveryEvents()
        {
            // When the hardware manager is not valid, nothing is subscribed and the list is left
            // as it is.
            if (!_localHardwareManager.IsValid)
            {
                return;
            }

            // The refresh is started but not awaited, so this method returns before the list is
            // filled.
            SubscribeToDiscoveryEventsAsync().IgnoreAwait();
        }

        private async Task SubscribeToDiscoveryEventsAsync()
        {
            // Clearing first means a second subscribe rebuilds the list instead of appending
            // duplicates to it.
            DiscoveredHardware.Clear();

            // Offline controllers go in before any discovered bag is processed, so
            // IsUndiscoveredGpibEnet only checks them against entries already in the list.
            IncludeAddedOfflineGpibEnetControllers();

            await _localHardwareManager.RefreshAllAsync(false);
            await AddDiscoveredHardwareAsync();
            // The handler is attached after the initial pass, so events only adjust a list that
            // has already been filled.
            _localHardwareManager.ResourcesUpdated += HardwareManager_ResourcesUpdated;
        }

        private async Task AddDiscoveredHardwareAsync()
        {
            // ToList takes a fixed copy, so the loop does not enumerate Resources while the awaits
            // inside it yield.
            IEnumerable<IReadOnlyPropertyBag> propertyBags = _localHardwareManager.Resources.Select(r => r.Bag).ToList();
            foreach (var bag in propertyBags)
            {
                await AddItemAsync(bag);
            }
        }

        private void HardwareManager_ResourcesUpdated(object sender, HardwareManagerUpdateEventArgs e)
        {
            // Each event starts its own unawaited update, so several updates can overlap. The lock
            // keeps their list edits from interleaving.
            UpdateResourcesAsync(e).IgnoreAwait();
        }

        private async Task UpdateResourcesAsync(HardwareManagerUpdateEventArgs e)
        {
            // Added resources also go through ChangeItemAsync. An entry with a matching hostname
            // is therefore replaced in place rather than added a second time.
            foreach (var resource in e.AddedResources.Concat(e.ChangedResources))
            {
                await ChangeItemAsync(resource.Bag);
            }

            foreach (var resource in e.RemovedResources)
            {
                await RemoveItemAsync(resource.Bag);
            }
        }

        private async Task AddItemAsync(IReadOnlyPropertyBag bag)
        {
            // The lock is held across the web query inside GetAddableGpibHardwareInfoAsync, so
            // other edits wait until the query finishes.
            using (await WaitForHardwareLockAsync())
            {
                var hardwareInfo = await GetAddableGpibHardwareInfoAsync(bag);
                if (hardwareInfo != null)
                {
                    DiscoveredHardware.Add(hardwareInfo);
                }
            }
        }

        private async Task RemoveItemAsync(IReadOnlyPropertyBag bag)
        {
            using (await WaitForHardwareLockAsync())
            {
                var hardwareInfo = GetRemovableHardwareInfo(bag);
                if (hardwareInfo != null)
                {
                    DiscoveredHardware.Remove(hardwareInfo);
                }
            }
        }

        private async Task ChangeItemAsync(IReadOnlyPropertyBag bag)
        {
            // Only bags whose driver is "ni-488.2" or "network" can touch the list. Any other bag
            // returns without taking the lock.
            var driverName = bag.GetPropertyOrDefault(AttributeTag.DriverProgName0, string.Empty);
            if (driverName != "ni-488.2" && driverName != "network")
            {
                return;
            }

            using (await WaitForHardwareLockAsync())
            {
                // The old entry is matched by hostname and the new one is rebuilt from the bag.
                // Both happen under one lock, so no other edit can run between the lookup and the
                // write.
                var oldInfo = GetRemovableHardwareInfo(bag);
                var newInfo = await GetAddableGpibHardwareInfoAsync(bag);

                // There are four outcomes. Old and new both present: replace at the same index,
                // which keeps the position. Old only: remove it, for example when the bag no
                // longer describes a GPIB-ENET on the network driver. New only: append it.
                // Neither: nothing changes.
                var oldInfoIndex = DiscoveredHardware.IndexOf(oldInfo);
                if (oldInfoIndex != -1)
                {
                    if (newInfo != null)
                    {
                        DiscoveredHardware[oldInfoIndex] = newInfo;
                    }
                    else
                    {
                        DiscoveredHardware.RemoveAt(oldInfoIndex);
                    }
                }
                else
                {
                    if (newInfo != null)
                    {
                        DiscoveredHardware.Add(newInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Callers wrap the result in using, so the semaphore is released even when the guarded
        /// body throws.
        /// </summary>
        private async Task<IDisposable> WaitForHardwareLockAsync()
        {
            await _discoveredHardwareLock.WaitAsync();
            return new DisposeAction(() =>
            {
                _discoveredHardwareLock.Release();
            });
        }

        /// <summary>
        /// Returns null for bags that do not qualify. For a qualifying bag, a failed web query
        /// (null) falls back to info built from the bag itself, so a qualifying bag always yields
        /// an entry.
        /// </summary>
        private async Task<AvailableHardwareInfo> GetAddableGpibHardwareInfoAsync(IReadOnlyPropertyBag bag)
        {
            AvailableHardwareInfo result = null;

            if (IsDiscoveredButNotAddedGpibNetworkDeviceBag(bag))
            {
                var ipAddress = bag.GetPropertyOrDefault(AttributeTag.TcpAddrIP0, string.Empty);
                result = await GetAvailableHardwareInfoAtAddressAsync(ipAddress);
                if (result == null)
                {
                    result = GpibEnetAvailableHardwareInfo.Build(bag);
                }
            }

            return result;
        }

        private AvailableHardwareInfo GetRemovableHardwareInfo(IReadOnlyPropertyBag bag)
        {
            // The bag's primary hostname is compared with each entry's network connection address,
            // and only the first match is returned.
            var hostname = bag.GetPropertyOrDefault(AttributeTag.TcpPrimaryHostname, string.Empty);
            return DiscoveredHardware.FirstOrDefault(hardwareInfo => IsSameHostname(hardwareInfo.NetworkConnectionAddress, hostname));
        }

        /// <summary>
        /// Case-insensitive equality is tried first. Otherwise a trailing ".local" is stripped from
        /// either side and the remaining lengths and characters are compared. Example:
        /// "enet1.local" vs "ENET1" gives countA 11−6=5 and countB 5, and the first 5 characters
        /// match ignoring case, so the result is true.
        /// </summary>
        private static bool IsSameHostname(string a, string b)
        {
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            var aIsLinkLocal = a.EndsWith(LinkLocalDeviceNameSuffix);
            var bIsLinkLocal = b.EndsWith(LinkLocalDeviceNameSuffix);
            var countA = aIsLinkLocal ? a.Length - LinkLocalDeviceNameSuffix.Length : a.Length;
            var countB = bIsLinkLocal ? b.Length - LinkLocalDeviceNameSuffix.Length : b.Length;
            return countA == countB && string.Compare(a, 0, b, 0, countA, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private bool IsDiscoveredButNotAddedGpibNetworkDeviceBag(IReadOnlyPropertyBag bag)
        {
            if (bag == null)
            {
                return false;
            }

            // Both property checks use ordinal, case-sensitive equality, so "Network" or
            // "gpib-enet" would not qualify.
            var isNetworkDriver = string.Equals(bag.GetPropertyOrDefault(AttributeTag.DriverProgName0, string.Empty), "network");
            var isGpibEnet = string.Equals(bag.GetPropertyOrDefault(AttributeTag.SystemDeviceClass, string.Empty), "GPIB-ENET");
            return isNetworkDriver && isGpibEnet;
        }

        private void IncludeAddedOfflineGpibEnetControllers()
        {
            const string localhostAddress = "localhost";
            // Asks for the hardware info that is not associated with the localhost system, so
            // controllers added earlier but now offline still appear.
            var hardwareInfos = _discoveryManager.GetUnassociatedResourceInfo(localhostAddress);
            DiscoveredHardware.AddRange(hardwareInfos.Where(IsUndiscoveredGpibEnet));
        }

        private bool IsUndiscoveredGpibEnet(AvailableHardwareInfo info)
        {
            // An entry qualifies if it is on the Ethernet bus, carries the "ni-488.2" tag, and is
            // not already in the list according to the collection's Contains.
            return info.HardwareIdentifier.BusType == BusType.Ethernet && info.Resource.Tags.Contains("ni-488.2") && !DiscoveredHardware.Contains(info);
        }

        /// <inheritdoc />
        public async void UnsubscribeFromDiscoveryEvents()
        {
            if (!_localHardwareManager.IsValid)
            {
                return;
            }

            // The handler is detached before the clear, so a late event cannot add entries back to
            // the emptied list, and the clear waits for an update that holds the lock.
            _localHardwareManager.ResourcesUpdated -= HardwareManager_ResourcesUpdated;
            using (await WaitForHardwareLockAsync())
            {
                DiscoveredHardware.Clear();
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<AvailableHardwareInfo>> GetHardwareAtAddressAsync(string systemAddress, string userName, string password)
        {
            // Network, timeout and XML errors all come back as null here, and each of them is
            // reported as not found.
            var hardwareInfo = await GetAvailableHardwareInfoAtAddressAsync(systemAddress);
            if (hardwareInfo == null)
            {
                throw new AvailableHardwareNotFoundException();
            }

            // Hardware in the BuyNow registration state is found but rejected as unsupported.
            if (hardwareInfo.RegistrationState == RegistrationState.BuyNow)
            {
                throw new AvailableHardwareNotSupportedException(hardwareInfo);
            }

            var driverPackageInfo = GpibPackageData.CurrentOSRequiredDriver;
            const string localhost = "localhost";
            // The ni-488.2 package required for the current OS must be installed on localhost.
            // Otherwise the error names that package.
            if (!DiscoveryUtilities.IsDriverPackageInstalled(_host, driverPackageInfo, localhost))
            {
                throw new AvailableHardwareNotSupportedException(hardwareInfo, driverPackageInfo);
            }

            return hardwareInfo.ToEnumerable();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IProcess>> AddHardwareToSystemAsync(string persistentSystemId, IEnumerable<AvailableHardwareInfo> hardware, string userName, string password)
        {
            // Existing GPIB-ENET 1000 catalog entries are keyed by serial number. Two entries with
            // the same serial number make ToDictionary throw ArgumentException.
            var discoveredHardware = _discoveryCatalog.Hardware.OfKind<GpibEnet1000DeviceKind>()
                                                      .ToDictionary(content => content.GetValue<string>(DiscoverySymbols.SerialNumber));
            var connectedHardware = new List<IProcess>();
            var newHardware = new List<GpibEnetAvailableHardwareInfo>();
            // Cast throws InvalidCastException if any item is not a GpibEnetAvailableHardwareInfo.
            foreach (var gpibHardwareInfo in hardware.Cast<GpibEnetAvailableHardwareInfo>())
            {
                if (TryGetDiscoveredContent(discoveredHardware, gpibHardwareInfo, out var content))
                {
                    // If the SN is already in the discovery catalog, this device was previously connected and forgotten, so use the old name
                    connectedHardware.Add((IProcess)content);
                }
                else
                {
                    // New devices don't have unique names and reside in the search root
                    newHardware.Add(gpibHardwareInfo);
                }
            }

            // Only devices without catalog content are deployed. Their results are appended after
            // the reused entries, so reused entries come first in the returned list.
            var deployedHardware = await DeployAddHardwareAsync(persistentSystemId, newHardware);
            connectedHardware.AddRange(deployedHardware);

            return connectedHardware;
        }

        private static bool TryGetDiscoveredContent(IReadOnlyDictionary<string, ISystemModelContent> discoveredContent, GpibEnetAvailableHardwareInfo info, out ISystemModelContent content)
        {
            // A match needs both the serial number key and a kind name equal to
            // GpibEnet1000DeviceKind.Name.
            return discoveredContent.TryGetValue(info.SerialNumber, out content) &&
                   content.Kind.Name == GpibEnet1000DeviceKind.Name;
        }

        private async Task<IEnumerable<IProcess>> DeployAddHardwareAsync(string persistentSystemId, IEnumerable<GpibEnetAvailableHardwareInfo> hardwareToDeploy)
        {
            // All new devices become children of one parent descriptor, so a single deployment
            // call adds them together with Expand dependency mode.
            var builder = ResourceChangeDescriptor.CreateBuilder();
            foreach (var info in hardwareToDeploy)
            {
                builder.WithChild(GenerateBuilder(info));
            }

            var resourceChangeDescriptor = builder.Build();

            var result = await _deploymentManager.DeployResourceChangesAsync(persistentSystemId, resourceChangeDescriptor, ResourceDependencyMode.Expand);
            if (result.Failed)
            {
                // On failure the exception replaces the return value, so reused entries collected
                // by the caller are not returned either.
                throw new DeploymentException(result);
            }

            return result.HardwareAdded;
        }

        private ResourceChangeDescriptorBuilder GenerateBuilder(GpibEnetAvailableHardwareInfo hardwareInfo)
        {
            // Each child adds the device's catalog item and sets the ENET hostname symbol from no
            // previous value to the device's network connection address.
            return ResourceChangeDescriptor.CreateBuilder()
                                           .WithMode(ResourceChangeMode.Add)
                                           .WithCatalogInfo(hardwareInfo.CatalogItemName, _catalog)
                                           .WithSymbolValueChange(GpibSymbols.EnetHostname, null, hardwareInfo.NetworkConnectionAddress);
        }

        /// <inheritdoc/>
        public bool CanForgetHardware(AvailableHardwareInfo hardware)
        {
            // Returns false for null hardware or a null resource, and otherwise requires the
            // "ni-488.2" tag.
            return hardware?.Resource != null && hardware.Resource.Tags.Contains("ni-488.2");
        }

        /// <inheritdoc/>
        public async Task ForgetHardwareAsync(AvailableHardwareInfo hardware)
        {
            // The removal is deployed to localhost without dependency expansion. The entry leaves
            // the list only after the deployment succeeds, and a failure throws before the list is
            // touched.
            var resourceChangeDescriptor = ResourceChangeDescriptor.CreateBuilder()
                                                                   .WithMode(ResourceChangeMode.Remove)
                                                                   .WithResource(hardware.Resource)
                                                                   .Build();

            const string localhost = "localhost";
            var result = await _deploymentManager.DeployResourceChangesAsync(localhost, resourceChangeDescriptor, ResourceDependencyMode.None);
            if (result.Failed)
            {
                throw new DeploymentException(result);
            }

            using (await WaitForHardwareLockAsync())
            {
                DiscoveredHardware.Remove(hardware);
            }
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            // After disposal, any later wait on the lock throws ObjectDisposedException.
            _discoveredHardwareLock.Dispose();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// HttpClient timeouts surface as TaskCanceledException. These four exception types are
        /// mapped to null, and any other exception propagates to the caller.
        /// </summary>
        private async Task<AvailableHardwareInfo> GetAvailableHardwareInfoAtAddressAsync(string address)
        {
            try
            {
                return await _hardwareWebQueryManager.GetAvailableHardwareInfoAtAddressAsync(address);
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (System.Net.WebException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}

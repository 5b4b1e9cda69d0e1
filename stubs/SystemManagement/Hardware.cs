// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemManagement.Internal;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Stand-in: whether hardware may be added.
    /// </summary>
    public enum RegistrationState
    {
        NotRegistered,
        EnabledWithSystemCreationEnabled,
        BuyNow,
    }

    /// <summary>
    /// Stand-in: hardware that can be added to a system; equal when all its fields are equal.
    /// </summary>
    public class AvailableHardwareInfo : IEquatable<AvailableHardwareInfo>
    {
        public AvailableHardwareInfo(HardwareIdentifier hardwareIdentifier, string serialNumber, string displayName, string comment, string hardwareAlias, string networkConnectionAddress, IDiscoveryResource resource, RegistrationState registrationState, string systemAddress)
        {
            HardwareIdentifier = hardwareIdentifier;
            SerialNumber = serialNumber;
            DisplayName = displayName;
            Comment = comment;
            HardwareAlias = hardwareAlias;
            NetworkConnectionAddress = networkConnectionAddress;
            Resource = resource;
            RegistrationState = registrationState;
            SystemAddress = systemAddress;
        }

        public HardwareIdentifier HardwareIdentifier { get; }

        public string SerialNumber { get; }

        public string DisplayName { get; }

        public string Comment { get; }

        public string HardwareAlias { get; }

        public string NetworkConnectionAddress { get; }

        public IDiscoveryResource Resource { get; }

        public RegistrationState RegistrationState { get; }

        public string SystemAddress { get; }

        public bool Equals(AvailableHardwareInfo other)
        {
            return other is not null
                && HardwareIdentifierComparer.ByNumeric.Equals(HardwareIdentifier, other.HardwareIdentifier)
                && HardwareIdentifierComparer.ByName.Equals(HardwareIdentifier, other.HardwareIdentifier)
                && HardwareIdentifier?.BusType == other.HardwareIdentifier?.BusType
                && SerialNumber == other.SerialNumber
                && DisplayName == other.DisplayName
                && Comment == other.Comment
                && HardwareAlias == other.HardwareAlias
                && NetworkConnectionAddress == other.NetworkConnectionAddress
                && Equals(Resource, other.Resource)
                && RegistrationState == other.RegistrationState
                && SystemAddress == other.SystemAddress;
        }

        public override bool Equals(object obj) => Equals(obj as AvailableHardwareInfo);

        public override int GetHashCode()
        {
            return (SerialNumber ?? string.Empty).GetHashCode() ^ (NetworkConnectionAddress ?? string.Empty).GetHashCode() ^ (int)RegistrationState;
        }

        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// Stand-in: no hardware was found at an address.
    /// </summary>
    public class AvailableHardwareNotFoundException : Exception
    {
        public AvailableHardwareNotFoundException()
            : base("No supported hardware was found at this address.")
        {
        }
    }

    /// <summary>
    /// Stand-in: hardware was found that cannot be added; the driver package it needs, if named,
    /// is missing.
    /// </summary>
    public class AvailableHardwareNotSupportedException : Exception
    {
        public AvailableHardwareNotSupportedException(AvailableHardwareInfo hardware)
            : base(hardware.DisplayName + " cannot be added.")
        {
            Hardware = hardware;
        }

        public AvailableHardwareNotSupportedException(AvailableHardwareInfo hardware, HardwareDriverPackageInfo missingPackage)
            : base(hardware.DisplayName + " needs " + missingPackage.DisplayName + " " + missingPackage.MinimumRequiredVersion + " or later.")
        {
            Hardware = hardware;
            MissingPackage = missingPackage;
        }

        public AvailableHardwareInfo Hardware { get; }

        public HardwareDriverPackageInfo MissingPackage { get; }
    }

    /// <summary>
    /// Stand-in: finds network hardware and adds it to systems.
    /// </summary>
    public interface INetworkHardwareDiscovery
    {
        ObservableCollection<AvailableHardwareInfo> DiscoveredHardware { get; }

        bool SupportsAddToRemoteSystems { get; }

        void SubscribeToDiscoveryEvents();

        void UnsubscribeFromDiscoveryEvents();

        Task<IEnumerable<AvailableHardwareInfo>> GetHardwareAtAddressAsync(string systemAddress, string userName, string password);

        Task<IEnumerable<IProcess>> AddHardwareToSystemAsync(string persistentSystemId, IEnumerable<AvailableHardwareInfo> hardware, string userName, string password);

        bool CanForgetHardware(AvailableHardwareInfo hardware);

        Task ForgetHardwareAsync(AvailableHardwareInfo hardware);
    }

    /// <summary>
    /// Stand-in: a resource that discovery reports: its tags (the drivers that report it) and
    /// its property bag, if it has one.
    /// </summary>
    public interface IDiscoveryResource
    {
        IReadOnlyCollection<string> Tags { get; }

        IReadOnlyPropertyBag Bag { get; }
    }

    /// <summary>
    /// Stand-in: one discovered resource.
    /// </summary>
    public sealed class DiscoveryResource : IDiscoveryResource
    {
        public DiscoveryResource(IEnumerable<string> tags, PropertyBag bag)
        {
            Tags = tags.ToList();
            Bag = bag;
        }

        public IReadOnlyCollection<string> Tags { get; }

        public PropertyBag Bag { get; }

        IReadOnlyPropertyBag IDiscoveryResource.Bag => Bag;

        public override string ToString() => string.Join(",", Tags) + " " + Bag?.GetDiscoveryAddressItemUniqueName();
    }

    /// <summary>
    /// Stand-in: the resources that changed in the local hardware.
    /// </summary>
    public sealed class HardwareManagerUpdateEventArgs : EventArgs
    {
        public HardwareManagerUpdateEventArgs(IEnumerable<IDiscoveryResource> added, IEnumerable<IDiscoveryResource> changed, IEnumerable<IDiscoveryResource> removed)
        {
            AddedResources = added.ToList();
            ChangedResources = changed.ToList();
            RemovedResources = removed.ToList();
        }

        public IReadOnlyList<IDiscoveryResource> AddedResources { get; }

        public IReadOnlyList<IDiscoveryResource> ChangedResources { get; }

        public IReadOnlyList<IDiscoveryResource> RemovedResources { get; }
    }

    /// <summary>
    /// Stand-in: the resources of this machine.
    /// </summary>
    public interface IReadOnlyLocalHardwareManager
    {
        bool IsValid { get; }

        IEnumerable<IDiscoveryResource> Resources { get; }

        event EventHandler<HardwareManagerUpdateEventArgs> ResourcesUpdated;

        Task RefreshAllAsync(bool force);
    }

    /// <summary>
    /// Stand-in: the content that discovery has seen.
    /// </summary>
    public interface IDiscoveryCatalog
    {
        IEnumerable<ISystemModelContent> Hardware { get; }
    }

    /// <summary>
    /// Stand-in: the discovery catalog's content, as discovery and deployment add it.
    /// </summary>
    [Export(typeof(IDiscoveryCatalog))]
    [Export(typeof(DiscoveryCatalog))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class DiscoveryCatalog : IDiscoveryCatalog
    {
        public List<ISystemModelContent> Content { get; } = new List<ISystemModelContent>();

        public IEnumerable<ISystemModelContent> Hardware => Content;
    }

    /// <summary>
    /// Stand-in: knows resources that were added to systems earlier but are not found now.
    /// </summary>
    public interface IDiscoveryManager
    {
        IEnumerable<AvailableHardwareInfo> GetUnassociatedResourceInfo(string systemAddress);
    }

    /// <summary>
    /// Stand-in: the unassociated resources are those of this machine's local hardware that the
    /// last local discovery associated with no content: added to a system earlier, not found now.
    /// </summary>
    [Export(typeof(IDiscoveryManager))]
    [Export(typeof(DiscoveryManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class DiscoveryManager : IDiscoveryManager
    {
        private readonly LocalHardwareManager _localHardware;

        [ImportingConstructor]
        public DiscoveryManager(LocalHardwareManager localHardware)
        {
            _localHardware = localHardware;
        }

        /// <summary>
        /// The resources that local discovery went through and associated with no content.
        /// </summary>
        internal HashSet<IDiscoveryResource> UnassociatedResources { get; } = new HashSet<IDiscoveryResource>();

        public IEnumerable<AvailableHardwareInfo> GetUnassociatedResourceInfo(string systemAddress)
        {
            if (!DiscoveryUtilities.IsLocalhost(systemAddress))
            {
                return Enumerable.Empty<AvailableHardwareInfo>();
            }

            return _localHardware.Resources.Where(UnassociatedResources.Contains).Select(CreateInfo).ToList();
        }

        private static AvailableHardwareInfo CreateInfo(IDiscoveryResource resource)
        {
            var bag = resource.Bag;
            var hostname = bag.GetPropertyOrDefault(AttributeTag.TcpPrimaryHostname, string.Empty);
            var identifier = new HardwareIdentifier(bag.GetPropertyOrDefault(AttributeTag.VendorName, string.Empty), bag.GetPropertyOrDefault(AttributeTag.ModelName, string.Empty))
            {
                BusType = hostname.Length != 0 ? BusType.Ethernet : BusType.Unknown,
            };
            var serialNumber = bag.GetPropertyOrDefault(AttributeTag.SerialNumber, string.Empty);
            var comment = bag.GetPropertyOrDefault(AttributeTag.SystemUserComment, string.Empty);
            return new AvailableHardwareInfo(identifier, serialNumber, hostname, comment, string.Empty, hostname, resource, RegistrationState.NotRegistered, "localhost");
        }
    }

    /// <summary>
    /// Stand-in: which system content is in, and which driver packages a system has.
    /// </summary>
    public static class DiscoveryUtilities
    {
        public static bool IsContentInRemoteSystem(ISystemModelContent content)
        {
            return content?.Curator != null && !IsLocalhost(content.Curator.Address);
        }

        public static bool IsContentInSystem(ISystemModelContent content, string systemAddress)
        {
            return content?.Curator != null && (string.Equals(content.Curator.Address, systemAddress, StringComparison.OrdinalIgnoreCase)
                || (IsLocalhost(systemAddress) && IsLocalhost(content.Curator.Address)));
        }

        /// <summary>
        /// True when the local machine has the package installed at its minimum version or
        /// later; remote systems' packages are not known here.
        /// </summary>
        public static bool IsDriverPackageInstalled(ICompositionHost host, HardwareDriverPackageInfo package, string systemAddress)
        {
            if (!IsLocalhost(systemAddress))
            {
                return false;
            }

            var minimum = new Version(package.MinimumRequiredVersion);
            return host.GetSharedExportedValue<LocalHardwareManager>().InstalledPackages
                .Any(p => p.Key == package.Name && new Version(p.Value) >= minimum);
        }

        internal static bool IsLocalhost(string address) => string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Stand-in: matches diagram content with discovered content.
    /// </summary>
    public static class DiagramDiscoveryUtilities
    {
        /// <summary>
        /// The discovered content that the content's system matched with it, or null.
        /// </summary>
        public static ISystemModelContent FindMatchingDiscoveryContent(ISystemModelContent content)
        {
            return content?.Curator?.FindDiscoveryMatch(content);
        }

        public static bool IsDiscoveryContentDriverNotInstalled(ISystemModelContent discoveryContent)
        {
            return discoveryContent.CheckValueIsTrue(DiscoverySymbols.DriverNotInstalled);
        }
    }
}

// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Stand-in: the platforms that hardware or a driver package supports, as flags.
    /// </summary>
    [Flags]
    public enum PlatformSupportType
    {
        NotSupported = 0,
        AnyWindows = 1,
        AnyLinux = 2,
        SupportedWithoutControllers = AnyWindows | AnyLinux,
        Full = SupportedWithoutControllers | 4,
        UnComparabilityTarget = 8,
    }

    /// <summary>
    /// Stand-in: how the host may detect an item's hardware.
    /// </summary>
    public enum HardwareDetection
    {
        None,
        UserDefinitionOnly,
    }

    /// <summary>
    /// Stand-in: the hardware identifier of a catalog item: vendor and model names, and for
    /// numerically identified hardware the bus kind, vendor id and product ids.
    /// </summary>
    public sealed class WithHardwareIdentifierMetadataAttribute : CatalogMetadataAttribute
    {
        public WithHardwareIdentifierMetadataAttribute(string vendorName, string modelName)
        {
            VendorName = vendorName;
            ModelName = modelName;
            ProductIds = Array.Empty<int>();
        }

        public WithHardwareIdentifierMetadataAttribute(string vendorName, string modelName, int busKind, int vendorId, params int[] productIds)
            : this(vendorName, modelName)
        {
            BusKind = busKind;
            VendorId = vendorId;
            ProductIds = productIds;
        }

        public string VendorName { get; }

        public string ModelName { get; }

        public int BusKind { get; }

        public int VendorId { get; }

        public IReadOnlyList<int> ProductIds { get; }
    }

    /// <summary>
    /// Stand-in: how an item's hardware is detected.
    /// </summary>
    public sealed class WithHardwareDetectionMetadataAttribute : CatalogMetadataAttribute
    {
        public WithHardwareDetectionMetadataAttribute(HardwareDetection detection)
        {
            Detection = detection;
        }

        public HardwareDetection Detection { get; }
    }

    /// <summary>
    /// Stand-in: the platforms an item's hardware is supported on.
    /// </summary>
    public sealed class WithPlatformSupportMetadataAttribute : CatalogMetadataAttribute
    {
        public WithPlatformSupportMetadataAttribute(PlatformSupportType supportedPlatforms)
        {
            SupportedPlatforms = supportedPlatforms;
        }

        public PlatformSupportType SupportedPlatforms { get; }
    }

    /// <summary>
    /// Stand-in: reads platform support from catalog metadata.
    /// </summary>
    public static class PlatformSupportMetadata
    {
        /// <summary>
        /// The item's platform support, or null when its metadata names none.
        /// </summary>
        public static WithPlatformSupportMetadataAttribute GetFrom(CatalogMetadata metadata)
        {
            return metadata?.Get<WithPlatformSupportMetadataAttribute>();
        }
    }

    /// <summary>
    /// Stand-in: a driver package that hardware needs.
    /// </summary>
    public sealed class HardwareDriverPackageInfo
    {
        private HardwareDriverPackageInfo(string name, string displayName, string minimumRequiredVersion, PlatformSupportType supportedPlatforms)
        {
            Name = name;
            DisplayName = displayName;
            MinimumRequiredVersion = minimumRequiredVersion;
            SupportedPlatforms = supportedPlatforms;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public string MinimumRequiredVersion { get; }

        public PlatformSupportType SupportedPlatforms { get; }

        public static Builder CreateBuilder(string name, string displayName) => new Builder(name, displayName);

        public override string ToString() => DisplayName + " " + MinimumRequiredVersion + " (" + SupportedPlatforms + ")";

        /// <summary>
        /// Stand-in: builds a package description.
        /// </summary>
        public sealed class Builder
        {
            private readonly string _name;
            private readonly string _displayName;
            private string _minimumRequiredVersion = "0.0.0";
            private PlatformSupportType _supportedPlatforms;

            internal Builder(string name, string displayName)
            {
                _name = name;
                _displayName = displayName;
            }

            public Builder WithMinimumRequiredVersion(string version)
            {
                _minimumRequiredVersion = version;
                return this;
            }

            public Builder WithSupportedPlatforms(PlatformSupportType platforms)
            {
                _supportedPlatforms = platforms;
                return this;
            }

            public HardwareDriverPackageInfo Build() => new HardwareDriverPackageInfo(_name, _displayName, _minimumRequiredVersion, _supportedPlatforms);
        }
    }

    /// <summary>
    /// Stand-in: tells the host which driver packages content needs.
    /// </summary>
    public abstract class RequiredSoftwareService
    {
        public abstract IEnumerable<HardwareDriverPackageInfo> GetAssociatedPackages(ISystemModelContent content);

        public abstract IEnumerable<HardwareDriverPackageInfo> GetAssociatedPackages(CatalogMetadata metadata);

        /// <summary>
        /// The message shown when a needed package is missing.
        /// </summary>
        public virtual string GetCustomMissingSupportMessage(ISystemModelContent content, string missingPackageName)
        {
            return missingPackageName + " is required to use " + content.GetModelName() + ".";
        }
    }

    /// <summary>
    /// Stand-in: whether hardware content can be used.
    /// </summary>
    public enum OperationalState
    {
        Unknown = 0,
        Operational = 1,
        Unusable = 2,
        HardwareNotGenuine = 512,
    }

    /// <summary>
    /// Stand-in: the resets that hardware supports.
    /// </summary>
    [Flags]
    public enum ResetModes
    {
        Write = 1,
        All = 0xFF,
    }

    /// <summary>
    /// Stand-in: the resets of a bus connection.
    /// </summary>
    public enum BusResetMode
    {
        None = 0,
    }

    /// <summary>
    /// Stand-in: the self-tests that hardware supports.
    /// </summary>
    [Flags]
    public enum SelfTestModes
    {
        Execute = 1,
        Device = 2,
    }

    /// <summary>
    /// Stand-in: symbols that discovery fills in.
    /// </summary>
    public static class DiscoverySymbols
    {
        private static readonly XNamespace _namespace = "http://www.ni.com/SystemDesigner/Common/Discovery";

        public static readonly DynamicPropertySymbol<int> SupportedResetModes = DynamicPropertySymbol.CreateBuilder<int>("SupportedResetModes", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<int> SupportedSelfTestModes = DynamicPropertySymbol.CreateBuilder<int>("SupportedSelfTestModes", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<OperationalState> OperationalState = DynamicPropertySymbol.CreateBuilder<OperationalState>("OperationalState", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<MessageDescriptor> OperationalStateMessageDescriptor = DynamicPropertySymbol.CreateBuilder<MessageDescriptor>("OperationalStateMessageDescriptor", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> VendorName = DynamicPropertySymbol.CreateBuilder<string>("VendorName", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> HardwareAlias = DynamicPropertySymbol.CreateBuilder<string>("HardwareAlias", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> SerialNumber = DynamicPropertySymbol.CreateBuilder<string>("SerialNumber", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<bool> DriverNotInstalled = DynamicPropertySymbol.CreateBuilder<bool>("DriverNotInstalled", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> DiscoveryAddress = DynamicPropertySymbol.CreateBuilder<string>("DiscoveryAddress", _namespace).ToSymbol();
    }
}

namespace NationalInstruments.CommonModel
{
    /// <summary>
    /// Stand-in: a message by resource dictionary name and key, translated when shown.
    /// </summary>
    public sealed class MessageDescriptor
    {
        public MessageDescriptor(string resourceDictionaryName, string messageKey)
        {
            ResourceDictionaryName = resourceDictionaryName;
            MessageKey = messageKey;
        }

        public string ResourceDictionaryName { get; }

        public string MessageKey { get; }

        public override string ToString() => ResourceDictionaryName + ":" + MessageKey;
    }
}

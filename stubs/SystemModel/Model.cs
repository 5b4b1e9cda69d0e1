// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;

namespace NationalInstruments.SystemModel
{
    /// <summary>
    /// Stand-in: the bus kinds that the hardware identifier's numeric form names.
    /// </summary>
    public enum TaggedHardwareKind
    {
        Pci = 1,
        Usb = 2,
    }

    /// <summary>
    /// Stand-in: identifies hardware by bus kind, vendor and product ids, or by vendor and model
    /// names.
    /// </summary>
    public sealed class HardwareIdentifier
    {
        public HardwareIdentifier(int busKind, int vendorId, int productId)
            : this(busKind, vendorId, productId, string.Empty, string.Empty)
        {
        }

        public HardwareIdentifier(string vendorName, string modelName)
            : this(0, 0, 0, vendorName, modelName)
        {
        }

        public HardwareIdentifier(int busKind, int vendorId, int productId, string vendorName, string modelName)
        {
            BusKind = busKind;
            VendorId = vendorId;
            ProductId = productId;
            VendorName = vendorName;
            ModelName = modelName;
        }

        public int BusKind { get; }

        public int VendorId { get; }

        public int ProductId { get; }

        public string VendorName { get; }

        public string ModelName { get; }

        /// <summary>
        /// The bus the hardware is reached through, where the identifier's source knows it.
        /// </summary>
        public BusType BusType { get; set; }

        public override string ToString() => FormattableString.Invariant($"{VendorName} {ModelName} ({BusKind}, 0x{VendorId:X4}, 0x{ProductId:X4})");
    }

    /// <summary>
    /// Stand-in: compares hardware identifiers by their numeric or by their name parts.
    /// </summary>
    public sealed class HardwareIdentifierComparer : IEqualityComparer<HardwareIdentifier>
    {
        public static readonly HardwareIdentifierComparer ByNumeric = new HardwareIdentifierComparer(true);
        public static readonly HardwareIdentifierComparer ByName = new HardwareIdentifierComparer(false);

        private readonly bool _numeric;

        private HardwareIdentifierComparer(bool numeric)
        {
            _numeric = numeric;
        }

        public bool Equals(HardwareIdentifier x, HardwareIdentifier y)
        {
            if (x is null || y is null)
            {
                return x is null && y is null;
            }

            return _numeric
                ? x.BusKind == y.BusKind && x.VendorId == y.VendorId && x.ProductId == y.ProductId
                : string.Equals(x.VendorName, y.VendorName, StringComparison.OrdinalIgnoreCase) && string.Equals(x.ModelName, y.ModelName, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(HardwareIdentifier obj)
        {
            return _numeric
                ? (obj.BusKind * 397) ^ (obj.VendorId * 31) ^ obj.ProductId
                : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.VendorName ?? string.Empty) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.ModelName ?? string.Empty);
        }
    }

    /// <summary>
    /// Stand-in: symbols that all hardware content shares.
    /// </summary>
    public static class Symbols
    {
        private static readonly XNamespace _namespace = "http://www.ni.com/SystemDesigner/Common/SystemModel";

        public static readonly DynamicPropertySymbol<string> ModelName = DynamicPropertySymbol.CreateBuilder<string>("ModelName", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<HardwareIdentifier> HardwareIdentifier = DynamicPropertySymbol.CreateBuilder<HardwareIdentifier>("HardwareIdentifier", _namespace).ToSymbol();
    }

    /// <summary>
    /// Stand-in: network settings of a port or device.
    /// </summary>
    public static class NetworkConfigurationSymbols
    {
        private static readonly XNamespace _namespace = "http://www.ni.com/SystemDesigner/Common/SystemModel";

        public static readonly DynamicPropertySymbol<bool> SupportsConfiguration = DynamicPropertySymbol.CreateBuilder<bool>("SupportsNetworkConfiguration", _namespace).ToSymbol();
        public static readonly DynamicPropertySymbol<IPAddress> IPv4Address = DynamicPropertySymbol.CreateBuilder<IPAddress>("IPv4Address", _namespace).ToSymbol();
    }

    /// <summary>
    /// Stand-in: the host's GPIB connector item.
    /// </summary>
    public static class GpibConnectorCatalogItem
    {
        public static readonly XName Name = XName.Get("GpibConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
        public const string DisplayName = "GPIB";
    }

    /// <summary>
    /// Stand-in: the host's GPIB interface, a GPIB connector of a controller.
    /// </summary>
    public static class GpibInterfaceCatalogItem
    {
        public const string DisplayName = "GPIB Interface";
    }

    /// <summary>
    /// Stand-in: the host's Ethernet port item.
    /// </summary>
    public static class EthernetConnectorCatalogItem
    {
        public static readonly XName Name = XName.Get("EthernetConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
        public const string DisplayName = "Ethernet";
    }

    /// <summary>
    /// Stand-in: creates module roots and adds their slot connectors.
    /// </summary>
    public interface IModuleHighLevelHelper
    {
        IProcess CreateRoot(KindName kind, string productFamilyName, string name);

        void AddModuleConnector(IProcess module, NationalInstruments.Pxi.SystemModel.SlotConnectorInfo connector);
    }

    /// <summary>
    /// Stand-in: creates device roots and adds their connectors.
    /// </summary>
    public interface IDeviceHighLevelHelper
    {
        IProcess CreateRoot(KindName kind, string productFamilyName, string name);

        void AddConnector(IProcess device, IProcess connector);
    }

    /// <summary>
    /// Stand-in: creates connectors.
    /// </summary>
    public interface IConnectorHighLevelHelper
    {
        IProcess CreateInstance(XName catalogItemName, string displayName, string uniqueId);

        void SetRequired(IProcess connector, bool required);

        void SetConnectorDirection(IProcess connector, ConnectorDirection direction);
    }

    /// <summary>
    /// Stand-in: adds a GPIB interface, a GPIB connector child, in the given direction.
    /// </summary>
    public interface IGpibInterfaceHighLevelHelper
    {
        void AddGpibInterface(IProcess parent, string displayName, ConnectorDirection direction);
    }

    /// <summary>
    /// Stand-in: building USB devices.
    /// </summary>
    public static class CatalogItemBuilderExtensions
    {
        /// <summary>
        /// A USB device is a device root.
        /// </summary>
        public static IProcess BuildUsbDevice(this ICatalogItemBuilder builder, KindName kind, string productFamilyName, string name)
        {
            return builder.GetHighLevelHelper<IDeviceHighLevelHelper>().CreateRoot(kind, productFamilyName, name);
        }
    }
}

namespace NationalInstruments.Pxi.SystemModel
{
    /// <summary>
    /// Stand-in: the host's CompactPCI hybrid slot connector item.
    /// </summary>
    public static class CompactPciHybridConnectorCatalogItem
    {
        public static readonly XName Name = XName.Get("CompactPciHybridConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }

    /// <summary>
    /// Stand-in: a module's slot connector, by name and connector item.
    /// </summary>
    public sealed class SlotConnectorInfo
    {
        public SlotConnectorInfo(string name, XName connectorType)
        {
            Name = name;
            ConnectorType = connectorType;
        }

        public string Name { get; }

        public XName ConnectorType { get; }
    }

    /// <summary>
    /// Stand-in: names the slot connector item of a module.
    /// </summary>
    public sealed class WithModuleMetadataAttribute : CatalogMetadataAttribute
    {
        public WithModuleMetadataAttribute(Type slotConnectorItem)
        {
            SlotConnectorItem = slotConnectorItem;
        }

        public Type SlotConnectorItem { get; }
    }
}

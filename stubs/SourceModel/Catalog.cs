// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Stand-in: how visible a catalog item is.
    /// </summary>
    public enum CatalogAccessModifier
    {
        Public,
        Deprecated,
        Obsolete,
    }

    /// <summary>
    /// Stand-in: a catalog item; it builds its definition through the builder.
    /// </summary>
    public interface ICatalogItemExport
    {
        void Build(ICatalogItemBuilder builder);
    }

    /// <summary>
    /// Stand-in: a catalog item whose root is of kind <typeparamref name="TKind"/>.
    /// </summary>
    public interface ICatalogItemExport<TKind> : ICatalogItemExport
    {
    }

    /// <summary>
    /// Stand-in: exports a catalog item to the host.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportItemToCatalogAttribute : ExportAttribute
    {
        public ExportItemToCatalogAttribute(Type itemType)
            : base(typeof(ICatalogItemExport))
        {
            ItemType = itemType;
        }

        public Type ItemType { get; }

        public CatalogAccessModifier AccessModifier { get; set; }
    }

    /// <summary>
    /// Stand-in: base of the attributes that add metadata to a catalog item.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public abstract class CatalogMetadataAttribute : Attribute
    {
    }

    /// <summary>
    /// Stand-in: what the catalog knows of an item without building it.
    /// </summary>
    public sealed class CatalogMetadata
    {
        public CatalogMetadata(XName name, Type itemType, Type kindType, CatalogAccessModifier accessModifier, IEnumerable<CatalogMetadataAttribute> metadata)
        {
            Name = name;
            ItemType = itemType;
            KindType = kindType;
            AccessModifier = accessModifier;
            Metadata = metadata.ToList();
        }

        public XName Name { get; }

        public Type ItemType { get; }

        public Type KindType { get; }

        public CatalogAccessModifier AccessModifier { get; }

        public IReadOnlyList<CatalogMetadataAttribute> Metadata { get; }

        public T Get<T>()
            where T : CatalogMetadataAttribute
        {
            return Metadata.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Reads an exported item's name (its static Name field), root kind and metadata.
        /// </summary>
        public static CatalogMetadata For(Type itemType)
        {
            var name = (XName)itemType.GetField("Name", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            var kindType = itemType.GetInterfaces()
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICatalogItemExport<>))
                .GetGenericArguments()[0];
            var export = itemType.GetCustomAttribute<ExportItemToCatalogAttribute>();
            return new CatalogMetadata(name, itemType, kindType, export?.AccessModifier ?? CatalogAccessModifier.Public, itemType.GetCustomAttributes<CatalogMetadataAttribute>());
        }
    }

    /// <summary>
    /// Stand-in: the host's catalog of items.
    /// </summary>
    public interface ICatalog
    {
        CatalogMetadata GetMetadata(XName catalogItemName);
    }

    /// <summary>
    /// Stand-in: the catalog over every exported item and kind.
    /// </summary>
    [Export(typeof(ICatalog))]
    [Export(typeof(Catalog))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class Catalog : ICatalog
    {
        private readonly Dictionary<XName, ICatalogItemExport> _items;
        private readonly Dictionary<XName, CatalogMetadata> _metadata;
        private readonly Dictionary<KindName, Type> _kinds;

        [ImportingConstructor]
        public Catalog([ImportMany] IEnumerable<ICatalogItemExport> items, [ImportMany] IEnumerable<Lazy<HardwareKind, IKindMetadata>> kinds)
        {
            _items = new Dictionary<XName, ICatalogItemExport>();
            _metadata = new Dictionary<XName, CatalogMetadata>();
            foreach (var item in items)
            {
                var metadata = CatalogMetadata.For(item.GetType());
                _items.Add(metadata.Name, item);
                _metadata.Add(metadata.Name, metadata);
            }

            _kinds = kinds.Select(kind => kind.Metadata.KindType).Distinct().ToDictionary(KindName.Of);
        }

        public IEnumerable<CatalogMetadata> Items => _metadata.Values;

        public CatalogMetadata GetMetadata(XName catalogItemName)
        {
            return _metadata.TryGetValue(catalogItemName, out var metadata) ? metadata : null;
        }

        /// <summary>
        /// Builds an item's definition in a system. The root takes the vendor and model names of
        /// the item's hardware identifier metadata; null for an unknown item.
        /// </summary>
        public SystemModelContent Build(XName catalogItemName, HostSystem system)
        {
            if (!_items.TryGetValue(catalogItemName, out var item))
            {
                return null;
            }

            var builder = new CatalogItemBuilder(this);
            item.Build(builder);
            var root = builder.Root;
            root.CatalogItemName = catalogItemName;
            var identifier = GetMetadata(catalogItemName).Get<WithHardwareIdentifierMetadataAttribute>();
            if (identifier != null)
            {
                root.SetValue(Symbols.ModelName, identifier.ModelName);
                root.SetValue(DiscoverySymbols.VendorName, identifier.VendorName);
            }

            root.PlaceIn(system);
            return root;
        }

        internal Type GetKindType(KindName kindName)
        {
            return _kinds.TryGetValue(kindName, out var kindType)
                ? kindType
                : throw new InvalidOperationException("No kind is exported as " + kindName + ".");
        }
    }

    /// <summary>
    /// Stand-in: the metadata of an exported kind.
    /// </summary>
    public interface IKindMetadata
    {
        Type KindType { get; }

        bool IsAbstract { get; }
    }

    /// <summary>
    /// Stand-in: what a catalog item builds its definition with.
    /// </summary>
    public interface ICatalogItemBuilder
    {
        T GetHighLevelHelper<T>()
            where T : class;

        void SetValue<T>(IProcess process, DynamicPropertySymbol<T> symbol, T value);
    }

    /// <summary>
    /// Stand-in: builds one item's content tree; it is also every high-level helper.
    /// </summary>
    internal sealed class CatalogItemBuilder : ICatalogItemBuilder, IModuleHighLevelHelper, IDeviceHighLevelHelper, IConnectorHighLevelHelper, IGpibInterfaceHighLevelHelper
    {
        private static readonly Dictionary<XName, Type> _connectorKinds = new Dictionary<XName, Type>
        {
            { GpibConnectorCatalogItem.Name, typeof(GpibConnectorKind) },
            { EthernetConnectorCatalogItem.Name, typeof(EthernetConnectorKind) },
            { CompactPciHybridConnectorCatalogItem.Name, typeof(SlotConnectorKind) },
        };

        private readonly Catalog _catalog;

        public CatalogItemBuilder(Catalog catalog)
        {
            _catalog = catalog;
        }

        public SystemModelContent Root { get; private set; }

        public T GetHighLevelHelper<T>()
            where T : class
        {
            return this as T;
        }

        public void SetValue<T>(IProcess process, DynamicPropertySymbol<T> symbol, T value)
        {
            ((SystemModelContent)process).SetValue(symbol, value);
        }

        public IProcess CreateRoot(KindName kind, string productFamilyName, string name)
        {
            Root = new SystemModelContent(_catalog.GetKindType(kind), name) { ProductFamilyName = productFamilyName };
            return Root;
        }

        public void AddModuleConnector(IProcess module, SlotConnectorInfo connector)
        {
            var slot = (SystemModelContent)CreateInstance(connector.ConnectorType, connector.Name, connector.Name);
            ((SystemModelContent)module).AddChild(slot);
        }

        public void AddConnector(IProcess device, IProcess connector)
        {
            ((SystemModelContent)device).AddChild((SystemModelContent)connector);
        }

        public IProcess CreateInstance(XName catalogItemName, string displayName, string uniqueId)
        {
            return new SystemModelContent(_connectorKinds[catalogItemName], displayName) { CatalogItemName = catalogItemName, UniqueId = uniqueId };
        }

        public void SetRequired(IProcess connector, bool required)
        {
            ((SystemModelContent)connector).IsRequired = required;
        }

        public void SetConnectorDirection(IProcess connector, ConnectorDirection direction)
        {
            ((SystemModelContent)connector).Direction = direction;
        }

        public void AddGpibInterface(IProcess parent, string displayName, ConnectorDirection direction)
        {
            var connector = (SystemModelContent)CreateInstance(GpibConnectorCatalogItem.Name, displayName, displayName);
            connector.Direction = direction;
            ((SystemModelContent)parent).AddChild(connector);
        }
    }
}

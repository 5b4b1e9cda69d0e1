// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Stand-in: content of a system model: a kind, names, children and symbol values.
    /// </summary>
    public interface ISystemModelContent
    {
        ContentKind Kind { get; }

        string Name { get; }

        ISystemModelContent Parent { get; }

        HostSystem Curator { get; }

        IEnumerable<ISystemModelContent> SelfAndDescendantContent { get; }

        IEnumerable<ISystemModelContent> SelfAndAncestorContent { get; }

        IEnumerable<ISystemModelContent> AncestorContent { get; }

        bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value);

        T GetValue<T>(DynamicPropertySymbol<T> symbol);
    }

    /// <summary>
    /// Stand-in: content that is an element of the model's process tree.
    /// </summary>
    public interface IProcess : ISystemModelContent
    {
    }

    /// <summary>
    /// Stand-in: the one content class; it keeps whatever it is given.
    /// </summary>
    public sealed class SystemModelContent : IProcess
    {
        private readonly List<SystemModelContent> _children = new List<SystemModelContent>();
        private readonly Dictionary<DynamicPropertySymbol, object> _values = new Dictionary<DynamicPropertySymbol, object>();

        public SystemModelContent(Type kindType, string name)
        {
            Kind = new ContentKind(kindType);
            Name = name;
        }

        public ContentKind Kind { get; }

        public string Name { get; }

        public string ProductFamilyName { get; set; }

        public string UniqueId { get; set; }

        public XName CatalogItemName { get; set; }

        public ConnectorDirection? Direction { get; set; }

        public bool IsRequired { get; set; }

        public ISystemModelContent Parent { get; private set; }

        public HostSystem Curator { get; set; }

        public IReadOnlyList<SystemModelContent> Children => _children;

        public IReadOnlyDictionary<DynamicPropertySymbol, object> Values => _values;

        public IEnumerable<ISystemModelContent> SelfAndDescendantContent =>
            new ISystemModelContent[] { this }.Concat(_children.SelectMany(child => child.SelfAndDescendantContent));

        public IEnumerable<ISystemModelContent> AncestorContent
        {
            get
            {
                for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                {
                    yield return ancestor;
                }
            }
        }

        public IEnumerable<ISystemModelContent> SelfAndAncestorContent => new ISystemModelContent[] { this }.Concat(AncestorContent);

        public SystemModelContent AddChild(SystemModelContent child)
        {
            child.Parent = this;
            child.Curator = Curator;
            _children.Add(child);
            return child;
        }

        /// <summary>
        /// Places this tree in a system, children included.
        /// </summary>
        public void PlaceIn(HostSystem system)
        {
            foreach (SystemModelContent content in SelfAndDescendantContent)
            {
                content.Curator = system;
            }
        }

        public void SetValue<T>(DynamicPropertySymbol<T> symbol, T value) => _values[symbol] = value;

        public void SetValue(DynamicPropertySymbol symbol, object value) => _values[symbol] = value;

        public bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value)
        {
            if (_values.TryGetValue(symbol, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }

        public T GetValue<T>(DynamicPropertySymbol<T> symbol) => TryGetValue(symbol, out T value) ? value : default;

        public override string ToString() => Kind + " " + Name;
    }

    /// <summary>
    /// Stand-in: the system that content belongs to: its catalog, its address, and which diagram
    /// content matches which discovered content.
    /// </summary>
    public sealed class HostSystem
    {
        private readonly Dictionary<ISystemModelContent, ISystemModelContent> _discoveryMatches = new Dictionary<ISystemModelContent, ISystemModelContent>();

        public HostSystem(ICatalog catalog, string address = "localhost")
        {
            Catalog = catalog;
            Address = address;
        }

        public ICatalog Catalog { get; }

        public string Address { get; set; }

        /// <summary>
        /// Matches a diagram tree with a discovered tree: the roots, then children pairwise by
        /// name.
        /// </summary>
        public void MatchDiscoveryContent(SystemModelContent diagramContent, SystemModelContent discoveryContent)
        {
            _discoveryMatches[diagramContent] = discoveryContent;
            foreach (var child in diagramContent.Children)
            {
                var match = discoveryContent.Children.FirstOrDefault(c => c.Name == child.Name && c.Kind.Name == child.Kind.Name);
                if (match != null)
                {
                    MatchDiscoveryContent(child, match);
                }
            }
        }

        public ISystemModelContent FindDiscoveryMatch(ISystemModelContent diagramContent)
        {
            return _discoveryMatches.TryGetValue(diagramContent, out var match) ? match : null;
        }
    }

    /// <summary>
    /// Stand-in: which way a connector points.
    /// </summary>
    public enum ConnectorDirection
    {
        Input,
        Target,
        Initiator,
    }

    /// <summary>
    /// Stand-in: reading content.
    /// </summary>
    public static class SystemModelContentExtensions
    {
        /// <summary>
        /// True when the content's kind class is <typeparamref name="TKind"/> or derives from it;
        /// false for no content.
        /// </summary>
        public static bool IsKind<TKind>(this ISystemModelContent content)
        {
            return content != null && content.Kind.Is(typeof(TKind));
        }

        public static IEnumerable<ISystemModelContent> OfKind<TKind>(this IEnumerable<ISystemModelContent> content)
        {
            return content.Where(c => c.IsKind<TKind>());
        }

        public static bool CheckValue<T>(this ISystemModelContent content, DynamicPropertySymbol<T> symbol, Func<T, bool> predicate)
        {
            return content.TryGetValue(symbol, out T value) && predicate(value);
        }

        public static bool CheckValueIsTrue(this ISystemModelContent content, DynamicPropertySymbol<bool> symbol)
        {
            return content.CheckValue(symbol, value => value);
        }

        public static XName GetCatalogItemName(this ISystemModelContent content)
        {
            return content.SelfAndAncestorContent.OfType<SystemModelContent>().Select(c => c.CatalogItemName).FirstOrDefault(name => name != null);
        }

        public static string GetModelName(this ISystemModelContent content)
        {
            return content.TryGetValue(Symbols.ModelName, out string modelName) ? modelName : null;
        }

        /// <summary>
        /// A connector in the Target direction is downstream.
        /// </summary>
        public static bool IsConnectorDownstream(this ISystemModelContent content)
        {
            return (content as SystemModelContent)?.Direction == ConnectorDirection.Target;
        }
    }

    /// <summary>
    /// Stand-in: kind checks.
    /// </summary>
    public static class KindUtilities
    {
        public static bool IsKind<TKind>(ISystemModelContent content) => content.IsKind<TKind>();
    }
}

// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Reflection;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Stand-in: the stored identity of a kind, a local name in a namespace; one instance per name.
    /// </summary>
    public sealed class KindName
    {
        private static readonly ConcurrentDictionary<string, KindName> _names = new ConcurrentDictionary<string, KindName>();

        private KindName(string localName, string namespaceName)
        {
            LocalName = localName;
            NamespaceName = namespaceName;
        }

        public string LocalName { get; }

        public string NamespaceName { get; }

        public static KindName Get(string localName, string namespaceName)
        {
            return _names.GetOrAdd("{" + namespaceName + "}" + localName, _ => new KindName(localName, namespaceName));
        }

        /// <summary>
        /// The kind name a kind class declares in its own static Name field; classes without one
        /// get a name in the stand-in's namespace.
        /// </summary>
        public static KindName Of(Type kindType)
        {
            var field = kindType.GetField("Name", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            return field?.GetValue(null) as KindName ?? Get(kindType.Name, "urn:host-stand-in");
        }

        public override string ToString() => LocalName;
    }

    /// <summary>
    /// Stand-in: the kind of a piece of content: its name and the kind class that it comes from.
    /// </summary>
    public sealed class ContentKind
    {
        public ContentKind(Type kindType)
        {
            KindType = kindType;
            Name = KindName.Of(kindType);
        }

        public KindName Name { get; }

        public Type KindType { get; }

        /// <summary>
        /// Content is of a kind when its kind class is that class or derives from it.
        /// </summary>
        public bool Is(Type kindType) => kindType.IsAssignableFrom(KindType);

        public override string ToString() => Name.ToString();
    }

    /// <summary>
    /// Stand-in: exports a kind class to the host, as a MEF export with its metadata.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportKindAttribute : ExportAttribute
    {
        public ExportKindAttribute(Type kindType)
            : base(typeof(NationalInstruments.SystemModel.HardwareKind))
        {
            KindType = kindType;
        }

        public Type KindType { get; }

        public bool IsAbstract { get; set; }
    }
}

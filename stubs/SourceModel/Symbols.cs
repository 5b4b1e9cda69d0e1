// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Stand-in: a named property that content can hold a value for.
    /// </summary>
    public abstract class DynamicPropertySymbol
    {
        protected DynamicPropertySymbol(XName name)
        {
            Name = name;
        }

        public XName Name { get; }

        public abstract Type ValueType { get; }

        public static Builder<T> CreateBuilder<T>(string localName, XNamespace namespaceName)
        {
            return new Builder<T>(namespaceName + localName);
        }

        public override string ToString() => Name.LocalName;

        /// <summary>
        /// Stand-in: builds a symbol of one value type.
        /// </summary>
        public sealed class Builder<T>
        {
            private readonly XName _name;

            internal Builder(XName name)
            {
                _name = name;
            }

            public DynamicPropertySymbol<T> ToSymbol() => new DynamicPropertySymbol<T>(_name);
        }
    }

    /// <summary>
    /// Stand-in: a symbol whose values are of type <typeparamref name="T"/>.
    /// </summary>
    public sealed class DynamicPropertySymbol<T> : DynamicPropertySymbol
    {
        internal DynamicPropertySymbol(XName name)
            : base(name)
        {
        }

        public override Type ValueType => typeof(T);
    }

    /// <summary>
    /// Stand-in: base of a class that exports symbols; the symbols are its public static fields.
    /// </summary>
    public abstract class SymbolsExport
    {
        public IEnumerable<DynamicPropertySymbol> Symbols => GetType()
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(member => typeof(DynamicPropertySymbol).IsAssignableFrom(member.FieldType))
            .Select(member => (DynamicPropertySymbol)member.GetValue(null));
    }

    /// <summary>
    /// Stand-in: exports a <see cref="SymbolsExport"/> under its namespace.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportSymbolsAttribute : ExportAttribute
    {
        public ExportSymbolsAttribute(string namespaceName)
            : base(typeof(SymbolsExport))
        {
            NamespaceName = namespaceName;
        }

        public string NamespaceName { get; }
    }
}

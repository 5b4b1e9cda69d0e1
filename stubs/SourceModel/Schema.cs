// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace NationalInstruments.FoundationDeclarative
{
    /// <summary>
    /// Stand-in: the schema of a model namespace: its versions and feature set.
    /// </summary>
    public abstract class NamespaceSchema
    {
        protected NamespaceSchema(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }

        public Version Version { get; protected set; }

        public Version OldestCompatibleVersion { get; protected set; }

        public abstract string FeatureSetName { get; }

        public abstract string NamespaceName { get; }
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// Stand-in: exports a namespace schema for a namespace and version.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ParsableNamespaceSchemaAttribute : ExportAttribute
    {
        public ParsableNamespaceSchemaAttribute(string namespaceName, string version)
            : base(typeof(NationalInstruments.FoundationDeclarative.NamespaceSchema))
        {
            NamespaceName = namespaceName;
            Version = version;
        }

        public string NamespaceName { get; }

        public string Version { get; }
    }
}

namespace NationalInstruments.Foundation
{
    /// <summary>
    /// Stand-in: asks the build to keep a type's members.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}

namespace NationalInstruments.DynamicProperties
{
    /// <summary>
    /// Stand-in: reads versions such as 19.5.0f0: major, minor and fix, then a phase letter (d
    /// development, a alpha, b beta, f final) and a build number; phase and build make the
    /// revision, so versions compare in release order.
    /// </summary>
    public static class VersionExtensions
    {
        public static Version Parse(string text)
        {
            var match = Regex.Match(text, @"^(\d+)\.(\d+)\.(\d+)([dabf])(\d+)$");
            if (!match.Success)
            {
                throw new FormatException("Not a version: " + text);
            }

            int Part(int group) => int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
            return new Version(Part(1), Part(2), Part(3), ("dabf".IndexOf(match.Groups[4].Value[0]) * 100000) + Part(5));
        }
    }
}

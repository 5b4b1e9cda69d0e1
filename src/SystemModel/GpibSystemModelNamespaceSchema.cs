using System.ComponentModel.Composition;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Foundation;
using NationalInstruments.FoundationDeclarative;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.SourceModel.Persistence;
namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Handle namespace introductions, removals, renames and doc comment updates in this namespace
    /// here.
    /// </summary>
    [PreserveAttribute(AllMembers = true)]
    [ParsableNamespaceSchema("http://www.ni.com/Gpib/SystemModel", "19.5.0f0")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class GpibSystemModelNamespaceSchema : NamespaceSchema
    {
        /// <summary>
        /// The name of this namespace.
        /// </summary>
        public const string ParsableNamespaceName = "http://www.ni.com/Gpib/SystemModel";

        /// <summary>
        /// The 'CurrentVersion' Version for this schema.
        /// </summary>
        public const string CurrentVersion = "19.5.0f0";

        /// <summary>
        /// Constructs a new GpibSystemModelNamespaceSchema.
        /// </summary>
        public GpibSystemModelNamespaceSchema()
            : base(typeof(GpibSystemModelNamespaceSchema).Assembly)
        {
            // The version written to saved models comes from CurrentVersion, so this string, the
            // attribute and the constant must change together.
            this.Version = VersionExtensions.Parse(CurrentVersion);
            // Files older than this version are not treated as compatible with this schema.
            this.OldestCompatibleVersion = VersionExtensions.Parse("17.5.0d77");
        }

        /// <inheritdoc />
        public override string FeatureSetName
        {
            get { return LocalizedStrings.GpibSystemModelFeatureName; }
        }

        /// <inheritdoc />
        public override string NamespaceName
        {
            get { return ParsableNamespaceName; }
        }
    }
}

using System.ComponentModel.Composition;
using System.Resources;
using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.Resources;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// A string resource provider which looks up GPIB error strings in its assemblies resources.
    /// </summary>
    [Export(typeof(IStringResourceProvider))]
    [ExportMetadata("ResourceDictionary", ResourceDictionaryName)]
    public class GpibErrorMessageProvider : IStringResourceProvider
    {
        /// <summary>
        /// The resource dictionary name is the class name; it is used both in the export metadata
        /// and in every message descriptor, so both must agree for lookups to resolve.
        /// </summary>
        private const string ResourceDictionaryName = nameof(GpibErrorMessageProvider);

        /// <summary>
        /// The counterfeit error severe compiler message.
        /// </summary>
        public static readonly MessageDescriptor CounterfeitErrorMessage0 =
            CreateMessageDescriptor(nameof(LocalizedStrings.GpibCompilerError_CounterfeitErrorMessage0));
        
        /// <summary>
        /// The counterfeit error severe compiler message.
        /// </summary>
        public static readonly MessageDescriptor CounterfeitErrorMessage1 =
            CreateMessageDescriptor(nameof(LocalizedStrings.GpibCompilerError_CounterfeitErrorMessage1));

        /// <summary>
        /// The counterfeit error severe compiler message.
        /// </summary>
        public static readonly MessageDescriptor CounterfeitErrorMessage2 =
            CreateMessageDescriptor(nameof(LocalizedStrings.GpibCompilerError_CounterfeitErrorMessage2));

        /// <summary>
        /// The end-of-life severe compiler message.
        /// </summary>
        public static readonly MessageDescriptor EndOfLifeErrorMessage =
            CreateMessageDescriptor(nameof(LocalizedStrings.GpibCompilerError_EndOfLifeErrorMessage));

        /// <summary>
        /// Descriptors store only the dictionary name and a key. The text is resolved later through
        /// Descriptions, so each key must exist in LocalizedStrings.
        /// </summary>
        private static MessageDescriptor CreateMessageDescriptor(string messageKey)
        {
            return new MessageDescriptor(ResourceDictionaryName, messageKey);
        }


        /// <summary>
        /// Only descriptions are supplied; attribute titles and value translation are left null, so
        /// this provider serves message text alone.
        /// </summary>
        ResourceManager IStringResourceProvider.Descriptions => LocalizedStrings.ResourceManager;

        ResourceManager IStringResourceProvider.AttributeTitles => null;

        System.Func<string, object, string> IStringResourceProvider.AttributeValuesTranslator => null;
    }
}

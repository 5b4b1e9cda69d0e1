/*
 * Exposes GPIB error messages as string resources through an MEF export of
 * IStringResourceProvider. Each public static descriptor pairs this provider's dictionary name
 * with a message key. Description lookups are answered by the LocalizedStrings resource manager,
 * and the provider supplies no attribute titles and no value translator.
 */
using System;
using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.Resources;
using System.ComponentModel.Composition;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    [Export(typeof(IStringResourceProvider))]
    [ExportMetadata("ResourceDictionary", GpibErrorMessageProvider.ResourceDictionaryName)]
    public class GpibErrorMessageProvider : IStringResourceProvider
    {
        /// <summary>
        /// Both the export metadata and every descriptor use this name, so renaming it changes both
        /// together.
        /// </summary>
        private const string ResourceDictionaryName = "GpibErrorMessageProvider";
        
        public static readonly MessageDescriptor CounterfeitErrorMessage0 =
            CreateMessageDescriptor("GpibCompilerError_CounterfeitErrorMessage0");

        public static readonly MessageDescriptor CounterfeitErrorMessage1 =
            CreateMessageDescriptor("GpibCompilerError_CounterfeitErrorMessage1");

        public static readonly MessageDescriptor CounterfeitErrorMessage2 =
            CreateMessageDescriptor("GpibCompilerError_CounterfeitErrorMessage2");

        public static readonly MessageDescriptor EndOfLifeErrorMessage =
            CreateMessageDescriptor("GpibCompilerError_EndOfLifeErrorMessage");

        /// <summary>
        /// Builds each public descriptor by binding its key to this provider's dictionary name.
        /// </summary>
        private static MessageDescriptor CreateMessageDescriptor(string messageKey)
        {
            return new MessageDescriptor(ResourceDictionaryName, messageKey);
        }

        System.Resources.ResourceManager IStringResourceProvider.Descriptions
        {
            get { return LocalizedStrings.ResourceManager; }
        }

        System.Resources.ResourceManager IStringResourceProvider.AttributeTitles
        {
            // Attribute titles and the value translator are not provided; both members return
            // null.
            get { return null; }
        }

        Func<string, object, string> IStringResourceProvider.AttributeValuesTranslator
        {
            get { return null; }
        }
    }
}

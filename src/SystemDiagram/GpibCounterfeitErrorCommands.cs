using System.Collections.Generic;
using System.Windows;
using NationalInstruments.CommonModel;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.ContextualHelp;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using System.Windows.Media;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Warning text shown in the configuration pane when discovery reports that the GPIB hardware
    /// is not genuine.
    /// </summary>
    public static class GpibCounterfeitErrorCommands
    {
        /// <summary>
        /// Update the label and warning color if Counterfeit
        /// </summary>
        private static bool UpdateCounterfeitErrorText(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The short counterfeit text is set first, so the box has its label even though the
            // detailed message only goes to the tooltip.
            TextCommandParameter.SetText(parameter, LocalizedStrings.GpibDisplayMessage_CounterfeitShort);

            // Set the error color
            var textCommandParam = parameter as TextCommandParameter;
            // The cast assumes the parameter is always a TextCommandParameter. Any other parameter
            // type makes this line throw a null reference.
            textCommandParam.Brush = PlatformBrushes.NIError;

            // We only have a single selection
            var content = selection.GetFirstSelectedSystemModelContent();
            // Only single selection is allowed, so the first selected content is the one to
            // describe. Its operational-state descriptor holds the detailed counterfeit reason.
            var descriptor = content.GetValue<MessageDescriptor>(DiscoverySymbols.OperationalStateMessageDescriptor);
            var translator = host.GetSharedExportedValue<IMessageDescriptorTranslator>();
            var message = translator.TranslateMessage(descriptor);

            // Replace the message with the detailed message in the tooltip
            InfoTipHelper.RemoveInfoTip(parameter.AssociatedVisual as FrameworkElement);
            // The default info tip is removed just above so the translated detailed message
            // replaces it rather than being shown next to it.
            GpibCommandHelpers.ConfigureCommandParameterToShowToolTip(parameter, message);

            // Returning true keeps the command shown and enabled whenever this handler runs.
            return true;
        }

        /// <summary>
        /// A counterfeit message visible when the module has been counterfeited; intended for auto-hide places with a custom text color
        /// </summary>
        public static readonly ICommandEx Message = new ShellSelectionRelayCommand(null, UpdateCounterfeitErrorText)
        {
            UniqueId = ContextHelpHelper.CreateCommandHelpId(nameof(GpibCounterfeitErrorCommands), nameof(GpibCounterfeitErrorCommands.Message)),
            MultipleSelectionBehavior = MultipleSelectionSupport.OnlySingle,
            SupportsEmptySelection = false,
            Weight = 0.21,
            UIType = "textBox"
        };
    }
}

using System;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Pxi.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// These commands are associated with the GPIB Connector Id text box in the configuration pane.
    /// </summary>
    public static class GpibConnectorIdCommands
    {
        /// <summary>
        /// Prefix for the unique ids of both commands below, so the two ids share one domain and
        /// differ only by member name.
        /// </summary>
        private const string ConnectorDomain = "GpibConnectorIdCommands";

        /// <summary>
        /// This command applies to the element with the GPIB hardware alias or to the discovered GPIB element under the embedded controller in the PXI system model.
        /// This function searches through the ancestors to find a match.
        /// </summary>
        private static ISystemModelContent FindModelContentWithGpibHardwareAlias(ISystemModelContent diagramContent)
        {
            // The command applies to the discovered content under the designated parent embedded controller for PXI elements.
            // This discovered content is the source of truth whereas the copied elements on the diagram are read-only.
            // For all other cases, the command applies to the ancestor element containing the GPIB hardware alias.

            if (diagramContent != null && KindUtilities.IsKind<PxiEmbeddedControllerKind>(diagramContent.Parent))
            {
                // For a PXI element whose parent is the embedded controller, the read-only diagram
                // copy is swapped for its discovered counterpart, because only that content holds
                // the editable alias.
                return DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(diagramContent);
            }
            else
            {
                // Takes the nearest ancestor whose hardware alias starts with "GPIB". A null input
                // or no match yields null, which leaves the command with no content to bind.
                return diagramContent?.AncestorContent.FirstOrDefault(c => c.CheckValue(DiscoverySymbols.HardwareAlias, (string x) => x.StartsWith("GPIB")));
            }
        }

        /// <summary>
        /// An unsaved GPIB diagram content does not yield a choice list.
        /// </summary>
        public static readonly ICommandEx GpibInterfaceIdNotAvailable = new TextCommandBuilder()
            .WithLabelTitle(LocalizedStrings.GpibInterfaceId)
            .WithUniqueId(ConnectorDomain, nameof(GpibInterfaceIdNotAvailable))
            .WithWeight(0.1)
            .WithText(LocalizedStrings.GpibDisplayName_NotAvailable)
            .ToCommand();

        /// <summary>
        /// The connector id is data bound to the hardware alias from the discovered content or the nearest ancestor independent of the selected element.
        /// </summary>
        public static readonly ICommandEx GpibPortInterfaceId = new ChoiceCommandBuilder<string>()
            .WithLabelTitle(LocalizedStrings.GpibInterfaceId)
            .WithUniqueId(ConnectorDomain, nameof(GpibPortInterfaceId))
            .WithWeight(0.1)
            .WithCustomToolTip(_ => LocalizedStrings.GpibInterfaceIdCommand_Tooltip)
            .WithContentSelector(FindModelContentWithGpibHardwareAlias)
            .WithReadWriteSymbol(DiscoverySymbols.HardwareAlias)
            .WithChoices(GpibCommandHelpers.GenerateBoardNumberChoices())
            .AsDisabledWhen(GpibCommandHelpers.IsDiscoveryContentGpibHardwareNotGenuine)
            .AsDisabledWhenValueNotFound()
            .ToCommand();
    }
}

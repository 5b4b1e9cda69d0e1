/*
 * Builds the configuration pane for a GPIB connector, and adds nothing unless the element or one
 * of its descendants has a downstream GPIB connector port. Inside one configuration-pane scope it
 * adds an identity group, the core GPIB settings, and collapsed groups for termination and
 * advanced settings. After those come optional troubleshooting and utility groups. The discovery
 * content matching the element decides whether the interface id can be chosen and whether a serial
 * number is shown. Groups are opened in using blocks, so each command lands in the group whose
 * scope is open when it is added.
 */
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Represents a command content service for GPIB connector's configuration pane.
    /// </summary>
    public class GpibConnectorConfigurationCommandContentService : CommandContentService
    {
        /// <inheritdoc/>
        protected override void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content)
        {
            if (!GpibCommandHelpers.HasGpibControllerPort(content))
            {
                return;
            }

            using (context.AddConfigurationPaneContent())
            {
                var embeddedController = content.Parent;
                // Only a connector whose parent is a PXI embedded controller shows a serial
                // number.
                bool isGpibEmbedded = embeddedController is not null && embeddedController.IsKind<PxiEmbeddedControllerKind>();
                var discoveryContent = DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(content);

                using (context.AddGroup(IdentityCommands.Group, CategoryLayoutFactory.ForConfigurationPane))
                {
                    // Nearest element, from the discovery content upward, that has a hardware
                    // alias. It stays null when no discovery content matches, which leads to the
                    // "not available" text below.
                    var gpibDiscoveryContent = discoveryContent?.SelfAndAncestorContent.FirstOrDefault(c => c.CheckValue(DiscoverySymbols.HardwareAlias, x => x != null));
                    if (GpibCommandHelpers.IsDiscoveryContentDriverInstalled(gpibDiscoveryContent))
                    {
                        context.Add(GpibConnectorIdCommands.GpibPortInterfaceId, ChoiceComboBoxFactory.ForConfigurationPane);
                    }
                    else
                    {
                        // When the driver check fails or no aliased discovery content exists, a
                        // static message replaces the editable interface id.
                        context.Add(GpibConnectorIdCommands.GpibInterfaceIdNotAvailable, StaticTextFactory.ForConfigurationPane);
                    }

                    if (isGpibEmbedded && gpibDiscoveryContent is not null && gpibDiscoveryContent.CheckValue(DiscoverySymbols.SerialNumber, x => !string.IsNullOrEmpty(x)))
                    {
                        context.Add(IdentityCommands.SerialNumber, StaticTextFactory.ForConfigurationPane);
                    }
                }

                // Removes the documentation group that the base pane would otherwise include for
                // this element.
                context.Remove(ConfigurationPaneCommands.DocumentationGroupCommand);

                using (context.AddGroup(GpibSettingCommands.Group, CategoryLayoutFactory.ForConfigurationPane))
                {
                    context.Add(GpibSettingCommands.PrimaryAddress);
                    context.Add(GpibSettingCommands.SecondaryAddress);
                    context.Add(GpibSettingCommands.IoTimeout);
                    context.Add(GpibSettingCommands.SystemController);
                    context.Add(GpibSettingCommands.AutoPolling);
                }

                using (context.AddGroup(GpibTerminationSettingCommands.Group, CategoryLayoutFactory.ForConfigurationPaneCollapsed))
                {
                    context.Add(GpibTerminationSettingCommands.SendEoiAtEndOfWrite);
                    context.Add(GpibTerminationSettingCommands.SetEoiWithEosOnWrite);
                    context.Add(GpibTerminationSettingCommands.TerminateReadOnEos);
                    context.Add(GpibTerminationSettingCommands.EightBitEosCompare);
                    // The EOS byte is a single byte, so the numeric box limits input to 0 through
                    // 255.
                    context.Add(GpibTerminationSettingCommands.EosByte, new NumericTextBoxFactory(NITypes.UInt32, new Controls.Range<uint>(0u, 255u)));
                }

                using (context.AddGroup(GpibAdvancedSettingCommands.Group, CategoryLayoutFactory.ForConfigurationPaneCollapsed))
                {
                    context.Add(GpibAdvancedSettingCommands.Hs488CableLength);
                    context.Add(GpibAdvancedSettingCommands.ParallelPollDuration);
                    context.Add(GpibAdvancedSettingCommands.BusTiming);
                    context.Add(GpibAdvancedSettingCommands.AssertRenWhenSc);
                }

                // Troubleshooting tools are hidden for hardware that is reported as not genuine.
                if (!GpibCommandHelpers.IsDiscoveryContentGpibHardwareNotGenuine(content.Parent))
                {
                    using (context.AddGroup(TroubleshootingCommands.Group, WrapPanelLayoutFactory.ForConfigurationPaneCollapsed))
                    {
                        context.Add(TroubleshootingCommands.ResetHardware);
                        context.Add(TroubleshootingCommands.SelfTestHardware);
                    }
                }

                // Interactive control should only be on win platforms and shown if not a remote system
                if (!DiscoveryUtilities.IsContentInRemoteSystem(content) && OSInformation.OSType != OSType.MacOSX)
                {
                    using (context.AddGroup(GpibUtilityCommands.Group, WrapPanelLayoutFactory.ForConfigurationPaneCollapsed))
                    {
                        context.Add(GpibUtilityCommands.GpibInteractiveControl);
                    }
                }
            }
        }
    }
}

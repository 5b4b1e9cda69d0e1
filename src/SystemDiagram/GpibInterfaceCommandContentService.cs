/*
 * Shapes the configuration pane commands for a GPIB interface by editing the pane content the
 * context provides. When GpibCommandHelpers reports the content's hardware as not genuine, the
 * driver, hardware-use and documentation groups are removed, a wrapped message goes into the
 * identity group, and the reset command leaves the troubleshooting group. The parts-view vertical
 * size command is removed from the visual style group for every content. Only local content on a
 * non-Linux OS gets the utility group, with interactive control and, for Plus kinds, an analyzer.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    public class GpibInterfaceCommandContentService : CommandContentService
    {
        protected override void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content)
        {
            // Every Add, Remove and AddGroup call below runs inside this scope, so each change
            // applies to the configuration pane content.
            using (context.AddConfigurationPaneContent())
            {
                if (GpibCommandHelpers.IsDiscoveryContentGpibHardwareNotGenuine(content))
                {
                    context.Remove(DriverDetailsCommands.Group);
                    context.Remove(UseHardwareCommands.Group);
                    context.Remove(ConfigurationPaneCommands.DocumentationGroupCommand);

                    // The counterfeit message is added into the identity group. CreateLabel set to
                    // false shows the text without a label, and Wrap keeps long text within the
                    // pane width.
                    using (context.AddGroup(IdentityCommands.Group, CategoryLayoutFactory.ForConfigurationPane))
                    {
                        var message = new StaticTextFactory { CreateLabel = false, TextWrapping = System.Windows.TextWrapping.Wrap };
                        context.Add(GpibCounterfeitErrorCommands.Message, message);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    context.Remove(VisualStyleCommands.PartsViewVerticalSize);
                }

                // The not-genuine check runs again here, so the troubleshooting group is opened
                // only for such hardware, just to drop its reset command.
                if (GpibCommandHelpers.IsDiscoveryContentGpibHardwareNotGenuine(content))
                {
                    using (context.AddGroup(TroubleshootingCommands.Group, WrapPanelLayoutFactory.ForConfigurationPaneCollapsed))
                    {
                        context.Remove(TroubleshootingCommands.ResetHardware);
                    }
                }

                // Linux doesn't have a native Interactive Control app, so don't add the command
                if (!DiscoveryUtilities.IsContentInRemoteSystem(content) && OSInformation.OSType != OSType.Linux)
                {
                    using (context.AddGroup(GpibUtilityCommands.Group, WrapPanelLayoutFactory.ForConfigurationPaneCollapsed))
                    {
                        // Analyzer command is only available on Plus desktop modules or USB Plus devices
                        if (content.IsKind<GpibPlusDesktopModuleKind>() || content.IsKind<GpibUsbPlusDeviceKind>())
                        {
                            context.Add(GpibUtilityCommands.Analyzer);
                        }

                        // Interactive control is added for all local content that reaches this
                        // group, after the analyzer when that is present.
                        context.Add(GpibUtilityCommands.GpibInteractiveControl);
                    }
                }
            }
        }
    }
}

/*
 * Builds the configuration pane for GPIB Ethernet content. One block opens the pane. Inside it, an
 * identity group shows hostname and IPv4 address as labeled read-only text, and a utility group
 * adds a configuration command. The groups are nested inside the pane block, so each group is
 * opened and closed while the pane is still open.
 */
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    public class GpibEnetCommandContentService : CommandContentService
    {
        protected override void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content)
        {
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(IdentityCommands.Group, CategoryLayoutFactory.ForConfigurationPane))
                {
                    // A single factory instance serves both text commands, and CreateLabel makes
                    // each one appear with its label title.
                    var staticTextFactory = new StaticTextFactory { CreateLabel = true };
                    context.Add(GpibEnetDisplayCommands.EnetHostname, staticTextFactory);
                    context.Add(GpibEnetDisplayCommands.EnetIPv4, staticTextFactory);
                }

                using (context.AddGroup(GpibUtilityCommands.Group, WrapPanelLayoutFactory.ForConfigurationPane))
                {
                    // For any other kind, such as Enet100 content, the utility group is still
                    // opened but gets no command.
                    if (content.IsKind<GpibEnet1000DeviceKind>())
                        context.Add(GpibUtilityCommands.Enet1000Configuration);
                }
            }
        }
    }
}

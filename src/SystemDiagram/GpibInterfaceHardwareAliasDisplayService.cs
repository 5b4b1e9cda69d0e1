/*
 * Decides how a GPIB interface's hardware alias is shown. The label text is always the localized
 * GPIB interface ID. The display settings start from the base class, then the matching discovery
 * content is looked up. If it flags a missing driver or non-genuine hardware, the display type
 * becomes None and nothing more is set. Otherwise the alias appears as a dropdown of board-number
 * choices, with the content's current alias preselected by label.
 */
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    public class GpibInterfaceHardwareAliasDisplayService : HardwareAliasDisplayService
    {
        protected override string GetHardwareAliasLabelCore(ISystemModelContent content)
        {
            return LocalizedStrings.GpibInterfaceId;
        }

        protected override void GetHardwareAliasDisplaySettingsCore(ISystemModelContent content, HardwareAliasDisplaySettings settings)
        {
            base.GetHardwareAliasDisplaySettingsCore(content, settings);

            // If no matching discovery content is found, the hide checks are skipped and the
            // dropdown is always shown.
            var discoveryContent = DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(content);
            if (discoveryContent is not null)
            {
                // True when either the driver is missing or the hardware is not genuine, which
                // means the alias should be hidden.
                var isHardwareAliasHidden = discoveryContent.CheckValueIsTrue(DiscoverySymbols.DriverNotInstalled)
                    || discoveryContent.CheckValueIsTrue(GpibSymbols.GpibHardwareNotGenuine);

                if (isHardwareAliasHidden)
                {
                    // Hide the HardwareAlias label if we get hardware not genuine or driver not installed
                    settings.DisplayType = SystemDocumentCommandHardwareNameDisplayType.None;
                    return;
                }
            }

            // Else show the HardwareAlias dropdown
            settings.DisplayType = SystemDocumentCommandHardwareNameDisplayType.Choice;

            // A new parameter is built on each call, so these freshly generated choices replace
            // any parameter the base settings assigned.
            var boardNumberChoices = new ChoiceCommandParameter
            {
                Choices = GpibCommandHelpers.GenerateBoardNumberChoices()
            };
            settings.ChoiceCommandParameter = boardNumberChoices;

            if (content.TryGetValue(DiscoverySymbols.HardwareAlias, out string currentAlias))
            {
                // Matching is by exact label text; an alias that equals no choice label leaves
                // SelectedChoice null through FirstOrDefault, and an absent alias leaves it unset.
                settings.ChoiceCommandParameter.SelectedChoice = boardNumberChoices.Choices.FirstOrDefault(x => x.Label == currentAlias);
            }
        }
    }
}

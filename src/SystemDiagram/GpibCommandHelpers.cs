/*
 * Builds the value and label lists for the GPIB choice commands and holds the checks that decide
 * which commands a connector's configuration pane shows. Each Generate method enumerates a fixed
 * integer range and maps every value to a display label through one of the private range helpers,
 * which return a materialized list. The discovery helpers look up the discovery content that
 * matches a diagram element and test its alias, driver and hardware flags. IsValidGpibAlias
 * accepts the same "GPIB0" to "GPIB99" names that GenerateBoardNumberChoices produces.
 */
namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;
    using NationalInstruments.ContextualHelp;
    using NationalInstruments.Core;
    using NationalInstruments.Core.Interfaces;
    using NationalInstruments.Gpib.SystemDesign.Resources;
    using NationalInstruments.Pxi.SystemModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SystemManagement;
    using NationalInstruments.SystemModel;

    /// <summary>
    /// Container class for Gpib commands helper methods.
    /// </summary>
    public static class GpibCommandHelpers
    {
        /// <summary>
        /// Labels for the shared time codes 1 through 17, used by both the I/O timeout and the
        /// parallel poll duration lists. Code 0 is not a key here, so each caller maps 0 to its own
        /// label before indexing, and any code above 17 would throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<uint, string> _gpibTimeLabelMap = new Dictionary<uint, string>()
        {
            { 1, LocalizedStrings.GpibSymbolValue_10usec },
            { 2, LocalizedStrings.GpibSymbolValue_30usec },
            { 3, LocalizedStrings.GpibSymbolValue_100usec },
            { 4, LocalizedStrings.GpibSymbolValue_300usec },
            { 5, LocalizedStrings.GpibSymbolValue_1msec },
            { 6, LocalizedStrings.GpibSymbolValue_3msec },
            { 7, LocalizedStrings.GpibSymbolValue_10msec },
            { 8, LocalizedStrings.GpibSymbolValue_30msec },
            { 9, LocalizedStrings.GpibSymbolValue_100msec },
            { 10, LocalizedStrings.GpibSymbolValue_300msec },
            { 11, LocalizedStrings.GpibSymbolValue_1sec },
            { 12, LocalizedStrings.GpibSymbolValue_3sec },
            { 13, LocalizedStrings.GpibSymbolValue_10sec },
            { 14, LocalizedStrings.GpibSymbolValue_30sec },
            { 15, LocalizedStrings.GpibSymbolValue_100sec },
            { 16, LocalizedStrings.GpibSymbolValue_300sec },
            { 17, LocalizedStrings.GpibSymbolValue_1000sec },
        };

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateBoardNumberChoices()
        {
            // Produces board aliases "GPIB0" through "GPIB99", with the same string used as both
            // value and label.
            return Enumerable.Range(0, 100).GenerateStringRangeChoicesHelper();
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GeneratePrimaryAddressChoices()
        {
            // Primary addresses 0 through 30. The values stay int, not uint.
            return Enumerable.Range(0, 31)
                .GenerateNumericRangeChoicesHelper(Convert.ToString);
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateSecondaryAddressChoices()
        {
            // Range(-1, 32) yields -1 through 30, where -1 stands for no secondary address. For
            // example, 0 is labelled "96 (SA0)" and 30 is labelled "126 (SA30)".
            return Enumerable.Range(-1, 32)
                    .GenerateNumericRangeChoicesHelper(val => val == -1 ? LocalizedStrings.GpibSymbolValue_None : FormatSadLabel(val));
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateIoTimeoutChoices()
        {
            // Values 0 through 17 are converted to uint. Code 0 means disabled, and every other
            // code is looked up in the time label map.
            return Enumerable.Range(0, 18)
                             .Select(Convert.ToUInt32)
                             .GenerateNumericRangeChoicesHelper(val => val == 0 ? LocalizedStrings.GpibSymbolValue_Disable : _gpibTimeLabelMap[val]);
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateHs488CableLengthChoices()
        {
            // Values 0 through 15. Code 0 is disabled, 1 uses its own singular label, and 2
            // through 15 are formatted into the meters unit string, so 7 becomes that string with
            // 7 filled in.
            return Enumerable.Range(0, 16)
                             .Select(Convert.ToUInt32)
                             .GenerateNumericRangeChoicesHelper(val =>
                             {
                                 return val switch
                                 {
                                     0 => LocalizedStrings.GpibSymbolValue_Disable,
                                     1 => LocalizedStrings.GpibSymbolValue_OneMeter,
                                     _ => string.Format(CultureInfo.CurrentCulture, LocalizedStrings.GpibSymbolUnit_Meters, val),
                                 };
                             });
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateParallelPollDurationChoices()
        {
            // Uses the same 0 to 17 range as the I/O timeout list, but code 0 is labelled as 2
            // microseconds instead of disabled.
            return Enumerable.Range(0, 18)
                             .Select(Convert.ToUInt32)
                             .GenerateNumericRangeChoicesHelper(val => val == 0 ? LocalizedStrings.GpibSymbolParallelPollDurationValue_2usec : _gpibTimeLabelMap[val]);
        }

        internal static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateBusTimingChoices()
        {
            // Values 1 through 3. The default arm covers 3, so it is labelled 350 ns.
            return Enumerable.Range(1, 3)
                             .Select(Convert.ToUInt32)
                             .GenerateNumericRangeChoicesHelper(val => val switch
                             {
                                 1 => LocalizedStrings.GpibSymbolBusTimingValue_2usec,
                                 2 => LocalizedStrings.GpibSymbolValue_500nsec,
                                 _ => LocalizedStrings.GpibSymbolValue_350nsec,
                             });
        }

        internal static bool HasGpibControllerPort(ISystemModelContent content)
        {
            // True if this element or any of its descendants is a GPIB connector process that is
            // downstream. The configuration pane service shows nothing when this is false.
            return content.SelfAndDescendantContent.OfType<IProcess>().OfKind<GpibConnectorKind>().Any(c => c.IsConnectorDownstream());
        }

        /// <summary>
        /// Walks up from the matching discovery content to the first element with a non-null
        /// discovery address whose hardware alias starts with "GPIB". This prefix test is
        /// case-sensitive, unlike IsValidGpibAlias. Returns null for a null input or when no
        /// discovery content matches.
        /// </summary>
        internal static ISystemModelContent FindMatchingSettableGpibDiscoveryContent(ISystemModelContent diagramContent)
        {
            if (diagramContent is null)
            {
                return null;
            }

            var discoveryContent = DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(diagramContent);
            if (discoveryContent is null)
            {
                return null;
            }

            return discoveryContent.SelfAndAncestorContent.FirstOrDefault(c =>
                c.CheckValue(DiscoverySymbols.DiscoveryAddress, x => x is not null)
                && c.CheckValue(DiscoverySymbols.HardwareAlias, x => x.StartsWith("GPIB")));
        }

        internal static bool IsDiscoveryContentGpibHardwareNotGenuine(ISystemModelContent diagramContent)
        {
            var discoveryContent = DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(diagramContent);
            if (discoveryContent is null)
            {
                return false;
            }

            // With no matching discovery content, hardware is treated as genuine, so false is
            // returned.
            return discoveryContent.CheckValueIsTrue(SystemModel.GpibSymbols.GpibHardwareNotGenuine);
        }

        /// <summary>
        /// Decides whether the driver for a discovery element counts as installed. A null element
        /// gives false, and so does a connector whose parent is null.
        /// </summary>
        internal static bool IsDiscoveryContentDriverInstalled(ISystemModelContent discoveryContent)
        {
            var contentToVerify = discoveryContent;

            // A connector that is not on an embedded controller is verified through its parent device.
            if (discoveryContent is not null && discoveryContent.IsKind<GpibConnectorKind>() && !discoveryContent.Parent.IsKind<PxiEmbeddedControllerKind>())
            {
                contentToVerify = discoveryContent.Parent;
            }

            if (contentToVerify is null)
            {
                return false;
            }

            // An ENET/1000 device kind counts as installed without consulting the driver check.
            return contentToVerify.IsKind<SystemModel.GpibEnet1000DeviceKind>() || !DiagramDiscoveryUtilities.IsDiscoveryContentDriverNotInstalled(contentToVerify);
        }

        internal static void ConfigureCommandParameterToShowToolTip(this ICommandParameter parameter, string toolTipMessage)
        {
            // Does nothing when the parameter has no visual or its visual is not a
            // FrameworkElement.
            if (parameter.AssociatedVisual is System.Windows.FrameworkElement fe)
            {
                InfoTipHelper.SetupInfoTip(fe, new CustomInfoTipProvider(string.Empty, toolTipMessage));
                // Keeps the tip open for 30 seconds, which leaves time to read longer messages.
                ToolTipService.SetShowDuration(fe, 30_000); // Default : 5000ms/5secs
                ToolTipService.SetHasDropShadow(fe, false);
            }
        }

        /// <summary>
        /// The text must start with "GPIB", in any letter case, followed by text that parses as a
        /// uint below 100. For example, "gpib5" is accepted, while "GPIB100" and a bare "GPIB" are
        /// rejected.
        /// </summary>
        internal static bool IsValidGpibAlias(this string alias)
        {
            uint boardNumber = 100;
            return alias.StartsWith("GPIB", StringComparison.OrdinalIgnoreCase)
                && uint.TryParse(alias.Substring("GPIB".Length), out boardNumber)
                && boardNumber < 100;
        }

        private static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateNumericRangeChoicesHelper<T>(this IEnumerable<T> choiceValues, Func<T, string> valueToLabel)
        {
            // Each choice keeps the original typed value (int or uint), so the value written to a
            // symbol has the type of the range that produced it. ToList evaluates the labels once,
            // so a missing key in the label map throws when the list is generated.
            return choiceValues.Select(val => new ChoiceCommandParameterChoice(val, PlatformImage.NullImage, valueToLabel(val))).ToList();
        }

        private static IReadOnlyCollection<ChoiceCommandParameterChoice> GenerateStringRangeChoicesHelper<T>(this IEnumerable<T> choiceValues)
        {
            // Formats with the invariant culture, so the aliases never take culture-specific
            // digits.
            return choiceValues.Select(val => new ChoiceCommandParameterChoice(FormattableString.Invariant($"GPIB{val}"), PlatformImage.NullImage, FormattableString.Invariant($"GPIB{val}"))).ToList();
        }

        private static string FormatSadLabel(int value)
        {
            // the start value for Sad is 96 (ie. value 0, aka SA0)
            return FormattableString.Invariant($"{96 + value} (SA{value})");
        }
    }
}

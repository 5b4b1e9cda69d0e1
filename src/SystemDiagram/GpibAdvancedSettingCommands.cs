/*
 * Declares the commands shown in the collapsed advanced-settings group of a GPIB connector's
 * configuration pane: a group header, three drop-down choice commands over uint values, and one
 * check box. Each command reads and writes one GPIB symbol, prefers the matching discovery content
 * for its value, and is disabled when that value cannot be found. The choice lists come from
 * GpibCommandHelpers and are built once, when the static fields are first initialized.
 * GpibConnectorConfigurationCommandContentService adds these fields to the pane in the order
 * Group, Hs488CableLength, ParallelPollDuration, BusTiming, AssertRenWhenSc.
 */
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Container class for supported GPIB advanced settings commands.
    /// </summary>
    public static class GpibAdvancedSettingCommands
    {
        /// <summary>
        /// Shared prefix for the unique and context-help ids of every command in this class,
        /// combined with a per-command suffix such as "BusTiming" or "Group". Renaming it changes
        /// every one of those ids at once. Each suffix must stay distinct within this domain, or
        /// two commands would end up with the same id.
        /// </summary>
        private const string AdvancedSettingsDomain = "GpibAdvancedSettingCommands";

        /// <summary>
        /// <see cref="ICommandEx"/> representing the advanced settings command group.
        /// </summary>
        public static readonly ICommandEx Group = new NationalInstruments.Controls.Shell.ShellRelayCommand { LabelTitle = LocalizedStrings.GpibSymbolGroup_AdvancedSettings, UniqueId = ContextHelpHelper.CreateCommandHelpId(AdvancedSettingsDomain, "Group") };

        /// <summary>
        /// <see cref="ICommandEx"/> representing the <see cref="NationalInstruments.Gpib.SystemDesign.SystemDiagram.GpibAdvancedSettingCommands.Hs488CableLength"/> read/write GPIB symbol.
        /// </summary>
        public static readonly ICommandEx Hs488CableLength = new ChoiceCommandBuilder<uint>()
                                                             .WithLabelTitle(LocalizedStrings.GpibSymbol_Hs488CableLength)
                                                             .WithUniqueId(AdvancedSettingsDomain, "Hs488CableLength")
                                                             .WithCustomToolTip(_ => LocalizedStrings.GpibHs488CableLengthCommand_Tooltip)
                                                             .WithDiscoveryContentPreferred()
                                                             .WithReadWriteSymbol(GpibSymbols.Hs488CableLength)
                                                             .WithChoices(GpibCommandHelpers.GenerateHs488CableLengthChoices())
                                                             .AsDisabledWhenValueNotFound()
                                                             .ToCommand();

        /// <summary>
        /// <see cref="ICommandEx"/> representing the <see cref="NationalInstruments.Gpib.SystemDesign.SystemDiagram.GpibAdvancedSettingCommands.ParallelPollDuration"/> read/write GPIB symbol.
        /// </summary>
        public static readonly ICommandEx ParallelPollDuration = new ChoiceCommandBuilder<uint>()
                                                                 .WithLabelTitle(LocalizedStrings.GpibSymbol_ParallelPollDuration)
                                                                 .WithUniqueId(AdvancedSettingsDomain, "ParallelPollDuration")
                                                                 .WithCustomToolTip(_ => LocalizedStrings.GpibParallelPollDurationCommand_Tooltip)
                                                                 .WithDiscoveryContentPreferred()
                                                                 .WithReadWriteSymbol(GpibSymbols.ParallelPollDuration)
                                                                 .WithChoices(GpibCommandHelpers.GenerateParallelPollDurationChoices())
                                                                 .AsDisabledWhenValueNotFound()
                                                                 .ToCommand();

        /// <summary>
        /// <see cref="ICommandEx"/> representing the <see cref="NationalInstruments.Gpib.SystemDesign.SystemDiagram.GpibAdvancedSettingCommands.BusTiming"/> read/write GPIB symbol.
        /// </summary>
        public static readonly ICommandEx BusTiming = new ChoiceCommandBuilder<uint>()
                                                      .WithLabelTitle(LocalizedStrings.GpibSymbol_BusTiming)
                                                      .WithUniqueId(AdvancedSettingsDomain, "BusTiming")
                                                      .WithCustomToolTip(_ => LocalizedStrings.GpibBusTimingCommand_Tooltip)
                                                      .WithDiscoveryContentPreferred()
                                                      .WithReadWriteSymbol(GpibSymbols.BusTiming)
                                                      .WithChoices(GpibCommandHelpers.GenerateBusTimingChoices())
                                                      .AsDisabledWhenValueNotFound()
                                                      .ToCommand();

        /// <summary>
        /// <see cref="ICommandEx"/> representing the <see cref="NationalInstruments.Gpib.SystemDesign.SystemDiagram.GpibAdvancedSettingCommands.AssertRenWhenSc"/> read/write GPIB symbol.
        /// </summary>
        public static readonly ICommandEx AssertRenWhenSc = new CheckableCommandBuilder()
                                                            .WithLabelTitle(LocalizedStrings.GpibSymbol_AssertRenWhenSc)
                                                            .WithUniqueId(AdvancedSettingsDomain, "AssertRenWhenSc")
                                                            .WithCustomToolTip(_ => LocalizedStrings.GpibAssertRenWhenScCommand_Tooltip)
                                                            .WithDiscoveryContentPreferred()
                                                            .WithReadWriteSymbol(GpibSymbols.AssertRenWhenSystemController)
                                                            .AsDisabledWhenValueNotFound()
                                                            .ToCommand();
    }
}

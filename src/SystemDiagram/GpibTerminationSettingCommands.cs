/*
 * Builds the shared set of system-diagram commands for GPIB termination settings: one labelled
 * group plus one command per termination setting. The static constructor creates every command
 * once, before any of the public fields are first read. Each builder chain ties a command to one
 * GpibSymbols entry through WithReadWriteSymbol and gives it a unique id made from a shared domain
 * string and the field's own name. Four of the commands are checkable and one is a uint value
 * command shown as a text box.
 */
using NationalInstruments.SourceModel;

using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;

using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Represents commands used to populate the main menu and context menus within system design tools.
    /// </summary>
    public static class GpibTerminationSettingCommands
    {
        #region Fields

        /// <summary>
        /// Evaluates to the class name and is the first half of every command id built here. Each
        /// id pairs this string with the nameof of its field, so renaming a field or this class
        /// changes that command's id.
        /// </summary>
        private const string TerminationSettingsDomain = nameof(GpibTerminationSettingCommands);

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first access to any static member. It is the only place the
        /// readonly command fields are assigned, so every one of them must be set in this body.
        /// </summary>
        static GpibTerminationSettingCommands()
        {
            // The group is a plain ShellRelayCommand that carries only a localized title and an
            // id. Unlike the commands below, it is not tied to any symbol.
            Group = new ShellRelayCommand
            {
                LabelTitle = LocalizedStrings.GpibSymbolGroup_TerminationSettings,
                UniqueId = ContextHelpHelper.CreateCommandHelpId(TerminationSettingsDomain, nameof(Group))
            };

            // The checkable commands below follow the same chain and differ only in label, id
            // name, tooltip and symbol. They are disabled when no value is found for their symbol.
            // When adding another setting, copy the whole chain and change all four of those parts
            // together, so that the id and the symbol stay matched.
            SendEoiAtEndOfWrite = new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_SendEoiAtEndOfWrite)
                .WithUniqueId(TerminationSettingsDomain, nameof(SendEoiAtEndOfWrite))
                .WithCustomToolTip(_ => LocalizedStrings.GpibSendEoiAtEndOfWriteCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.SendEoiAtEndOfWrite)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();

            // Same pattern as the command above, but bound to the SetEoiWithEosOnWrite symbol,
            // with its own label and tooltip.
            SetEoiWithEosOnWrite = new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_SetEoiWithEosOnWrite)
                .WithUniqueId(TerminationSettingsDomain, nameof(SetEoiWithEosOnWrite))
                .WithCustomToolTip(_ => LocalizedStrings.GpibSetEoiWithEosOnWriteCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.SetEoiWithEosOnWrite)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();

            // Same pattern again, bound to the TerminateReadOnEos symbol.
            TerminateReadOnEos = new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_TerminateReadOnEos)
                .WithUniqueId(TerminationSettingsDomain, nameof(TerminateReadOnEos))
                .WithCustomToolTip(_ => LocalizedStrings.GpibTerminateReadOnEosCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.TerminateReadOnEos)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();

            // Last of the checkable commands, bound to the EightBitEosCompare symbol.
            EightBitEosCompare = new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_EightBitEosCompare)
                .WithUniqueId(TerminationSettingsDomain, nameof(EightBitEosCompare))
                .WithCustomToolTip(_ => LocalizedStrings.GpibEightBitEosCompareCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.EightBitEosCompare)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();

            // This is the only non-checkable command here. It is typed as uint and passes
            // "textBox" as its UI type, so the EOS byte is entered as a number rather than
            // toggled. Otherwise it uses the same id, tooltip, symbol, discovery-preference and
            // disabling steps as the checkable commands.
            EosByte = new ValueCommandBuilder<uint>()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_EosByte)
                .WithUniqueId(TerminationSettingsDomain, nameof(EosByte))
                .WithCustomToolTip(_ => LocalizedStrings.GpibEosByteCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.EosByte)
                .WithDiscoveryContentPreferred()
                .WithUIType("textBox")
                .AsDisabledWhenValueNotFound()
                .ToCommand();
        }

        #endregion

        #region SystemDiagram Commands

        /// <summary>
        /// Command group for all GPIB termination settings
        /// </summary>        
        public static readonly ICommandEx Group;

        /// <summary>
        /// Checkbox command for toggling <see cref="GpibSymbols.SendEoiAtEndOfWrite"/> property.
        /// </summary>        
        public static readonly ICommandEx SendEoiAtEndOfWrite;

        /// <summary>
        /// Checkbox command for toggling <see cref="GpibSymbols.SetEoiWithEosOnWrite"/> property.
        /// </summary>     
        public static readonly ICommandEx SetEoiWithEosOnWrite;

        /// <summary>
        /// Checkbox command for toggling <see cref="GpibSymbols.TerminateReadOnEos"/> property.
        /// </summary>                
        public static readonly ICommandEx TerminateReadOnEos;

        /// <summary>
        /// Checkbox command for toggling <see cref="GpibSymbols.EightBitEosCompare"/> property.
        /// </summary>         
        public static readonly ICommandEx EightBitEosCompare;

        /// <summary>
        /// Numeric command for setting the <see cref="GpibSymbols.EosByte"/> value.
        /// </summary>
        public static readonly ICommandEx EosByte;
        #endregion
    }
}

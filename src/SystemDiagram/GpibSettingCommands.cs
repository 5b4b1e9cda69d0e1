/*
 * Defines the static commands for the GPIB settings group. Primary address, secondary address and
 * I/O timeout are choice commands over int, int and uint values. System controller and autopolling
 * are checkable commands. Each command is built by a fluent builder that sets a localized label
 * and tooltip, a help ID in the shared settings domain, and the GPIB symbol it reads and writes.
 * All five prefer the value held by discovery content and become disabled when no value is found.
 */
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Fields are static readonly and initialized in textual order when the class is first used. So
    /// each choice generator runs once, and every consumer shares the same command instances and
    /// choice lists. The tooltip lambdas ignore their argument and return the same localized string
    /// every time.
    /// </summary>
    public static class GpibSettingCommands
    {
        /// <summary>
        /// Every UniqueId in this class uses this domain, either through WithUniqueId or through
        /// ContextHelpHelper. Changing the string changes the help ID of all six commands.
        /// </summary>
        private const string SettingsDomain = "GpibSettingCommands";
        /// <summary>
        /// Only a title and a help ID are set here, and the ID is made with ContextHelpHelper
        /// directly rather than through a builder.
        /// </summary>
        public static readonly ICommandEx Group = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GpibSymbolGroup_Settings,
            UniqueId = ContextHelpHelper.CreateCommandHelpId(SettingsDomain, "Group"),
        };

        /// <summary>
        /// Primary Address command for Read/Write
        /// </summary>
        public static readonly ICommandEx PrimaryAddress =
            new ChoiceCommandBuilder<int>()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_PrimaryAddress)
                .WithUniqueId(SettingsDomain, "PrimaryAddress")
                .WithCustomToolTip(_ => LocalizedStrings.GpibPrimaryAddressCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.PrimaryAddress)
                .WithDiscoveryContentPreferred()
                .WithChoices(GpibCommandHelpers.GeneratePrimaryAddressChoices())
                .AsDisabledWhenValueNotFound()
                .ToCommand();

        /// <summary>
        /// Secondary Address command for Read/Write
        /// </summary>
        public static readonly ICommandEx SecondaryAddress =
            new ChoiceCommandBuilder<int>()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_SecondaryAddress)
                .WithUniqueId(SettingsDomain, "SecondaryAddress")
                .WithCustomToolTip(_ => LocalizedStrings.GpibSecondaryAddressCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.SecondaryAddress)
                .WithDiscoveryContentPreferred()
                .WithChoices(GpibCommandHelpers.GenerateSecondaryAddressChoices())
                .AsDisabledWhenValueNotFound()
                .ToCommand();

        /// <summary>
        /// I/O Timeout command for Read/Write
        /// </summary>
        public static readonly ICommandEx IoTimeout =
            new ChoiceCommandBuilder<uint>()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_IoTimeout)
                .WithUniqueId(SettingsDomain, "IoTimeout")
                .WithCustomToolTip(_ => LocalizedStrings.GpibIoTimeoutCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.IoTimeout)
                .WithDiscoveryContentPreferred()
                .WithChoices(GpibCommandHelpers.GenerateIoTimeoutChoices())
                .AsDisabledWhenValueNotFound()
                .ToCommand();

        /// <summary>
        /// System Controller command for Read/Write
        /// </summary>
        public static readonly ICommandEx SystemController =
            new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_SystemController)
                .WithUniqueId(SettingsDomain, "SystemController")
                .WithCustomToolTip(_ => LocalizedStrings.GpibSystemControllerCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.SystemController)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();

        /// <summary>
        /// Autopolling command for Read/Write
        /// </summary>
        public static readonly ICommandEx AutoPolling =
            new CheckableCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibSymbol_Autopolling)
                .WithUniqueId(SettingsDomain, "AutoPolling")
                .WithCustomToolTip(_ => LocalizedStrings.GpibAutopollingCommand_Tooltip)
                .WithReadWriteSymbol(GpibSymbols.AutoPolling)
                .WithDiscoveryContentPreferred()
                .AsDisabledWhenValueNotFound()
                .ToCommand();
    }
}

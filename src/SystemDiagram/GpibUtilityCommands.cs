/*
 * Defines the GPIB utilities menu group and three commands under it. Two commands launch external
 * executables, located through a registry path and a relative executable name. The third opens a
 * web browser at the hostname stored on the selected content. All three use the same content
 * selector, FindMatchingSettableGpibDiscoveryContent, and the same disabling rule, which requires
 * the hardware to be genuine, driver-installed and in the local system. Only the Interactive
 * Control launcher passes arguments, and those come from the content's hardware alias.
 */
using System;
using System.Windows.Media;

using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Represents commands used to populate the main menu and context menus within system design tools.
    /// </summary>
    public static class GpibUtilityCommands
    {
        #region Fields

        /// <summary>
        /// Evaluates to the class name and prefixes every command id created in the static
        /// constructor below.
        /// </summary>
        private const string UtilityDomain = nameof(GpibUtilityCommands);

        #endregion

        #region Fields

        /// <summary>
        /// The launchers receive this registry path together with a relative executable name
        /// ("Bin\ibic.exe" or "Analyzer\analyzer.exe"). Both utilities therefore depend on this one
        /// key.
        /// </summary>
        private const string WindowsInstalledRegistryPath = @"SOFTWARE\National Instruments\NI-488.2\CurrentVersion";

        #endregion

        #region Static Functions

        /// <summary>
        /// Produces the command-line arguments for the Interactive Control launcher. It returns an
        /// empty string whenever no usable alias exists, so the tool can still start without
        /// arguments.
        /// </summary>
        private static string InteractiveControlArgumentSelector(ISystemModelContent content)
        {
            // The helper can return null when no matching discovery content exists, which is why
            // the null check comes first on the next line.
            var discoveryContent = GpibCommandHelpers.FindMatchingSettableGpibDiscoveryContent(content);
            // The conditions short-circuit in order, so TryGetValue runs only on non-null content
            // and the alias check runs only on a value that was found. For example, an alias of
            // dev1 that passes IsValidGpibAlias yields the argument -c "ibfind dev1".
            if (discoveryContent is not null && discoveryContent.TryGetValue(DiscoverySymbols.HardwareAlias, out string alias) && GpibCommandHelpers.IsValidGpibAlias(alias))
                return $"-c \"ibfind {alias}\"";

            // Reached when the content is missing, has no alias, or has an alias that fails
            // validation.
            return string.Empty;
        }

        /// <summary>
        /// This is the action behind Enet1000Configuration, and it receives the content picked by
        /// that command's content selector.
        /// </summary>
        private static void LaunchEnetConfiguration(ISystemModelContent discoveryContent)
        {
            // open browser for selected gpib device ip
            if (discoveryContent.TryGetValue(GpibSymbols.EnetHostname, out string enetHostname) &&
                !string.IsNullOrEmpty(enetHostname))
            {
                var uri = new Uri("http://" + enetHostname);
                LaunchWebBrowserHelpers.LaunchWebBrowser(uri);
            }
            else
            {
                NIMessageBox.Show(new MessageBoxShowOptions
                {
                    MessageBoxText = LocalizedStrings.GpibMessage_LaunchAppErrorMessage,
                    Caption = LocalizedStrings.GpibMessage_LaunchAppErrorCaption,
                    Icon = NIMessageBoxImage.Error
                });
            }
        }

        /// <summary>
        /// This is the shared disabling rule for all three utility commands, each of which is
        /// disabled when it returns false.
        /// </summary>
        private static bool IsGpibHardwareInLocalSystem(ISystemModelContent discoveryContent)
        {
            // All three tests must pass, and they run in order with short-circuiting. The driver
            // must be installed, the hardware must not be flagged GpibHardwareNotGenuine, and the
            // content must belong to the "localhost" system.
            return GpibCommandHelpers.IsDiscoveryContentDriverInstalled(discoveryContent) && 
                !discoveryContent.CheckValueIsTrue(GpibSymbols.GpibHardwareNotGenuine) &&
                DiscoveryUtilities.IsContentInSystem(discoveryContent, "localhost");
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Runs once, before the first access to any static member, and assigns every readonly
        /// command field.
        /// </summary>
        static GpibUtilityCommands()
        {
            // The group's Weight of 2.5 is separate from the 0.4, 0.3 and 0.2 weights given to the
            // three commands below.
            Group = new ShellRelayCommand
            {
                LabelTitle = LocalizedStrings.GpibUtilitiesGroup,
                UniqueId = ContextHelpHelper.CreateCommandHelpId(UtilityDomain, nameof(Group)),
                Weight = 2.5
            };

            // This launcher alone supplies an argument selector, so the external tool can be
            // started with the alias found on the selected content. The disabling lambda passes
            // the state's Content into the shared local-hardware check.
            GpibInteractiveControl = new UtilityLauncherCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibUtility_Ibic)
                .WithUniqueId(UtilityDomain, nameof(GpibInteractiveControl))
                .WithSmallImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/InteractiveControl_16x16.png")))
                .WithLargeImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/InteractiveControl_32x32.png")))
                .WithWeight(0.4)
                .WithRegistryPath(WindowsInstalledRegistryPath)
                .WithWindowsExecutableName(@"Bin\ibic.exe")
                .WithContentSelector(GpibCommandHelpers.FindMatchingSettableGpibDiscoveryContent)
                .WithArgumentSelector(InteractiveControlArgumentSelector)
                .AsDisabledWhen(s => !IsGpibHardwareInLocalSystem(s.Content))
                .ToCommand();

            // Configured the same way as the Interactive Control launcher but with no argument
            // selector, so analyzer.exe is started without arguments.
            Analyzer = new UtilityLauncherCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibUtility_Analyzer)
                .WithUniqueId(UtilityDomain, nameof(Analyzer))
                .WithSmallImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/GPIBAnalyzer16x16.png")))
                .WithLargeImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/GPIBAnalyzer32x32.png")))
                .WithWeight(0.3)
                .WithRegistryPath(WindowsInstalledRegistryPath)
                .WithWindowsExecutableName(@"Analyzer\analyzer.exe")
                .WithContentSelector(GpibCommandHelpers.FindMatchingSettableGpibDiscoveryContent)
                .AsDisabledWhen(s => !IsGpibHardwareInLocalSystem(s.Content))
                .ToCommand();

            // Rather than launching an executable, this command runs LaunchEnetConfiguration on
            // the selected content and ignores the DocumentEditSite argument. Its disabling lambda
            // receives the content directly, not a state wrapping it.
            Enet1000Configuration = new ContentActionCommandBuilder()
                .WithLabelTitle(LocalizedStrings.GpibUtility_EnetConfiguration)
                .WithUniqueId(UtilityDomain, nameof(Enet1000Configuration))
                .WithSmallImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/DeviceConfiguration1000_16x16.png")))
                .WithLargeImageSource((ImageSource)ResourceHelpers.LoadImage(new Uri("pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/Resources/DeviceConfiguration1000_32x32.png")))
                .WithWeight(0.2)
                .WithContentSelector(GpibCommandHelpers.FindMatchingSettableGpibDiscoveryContent)
                .WithCommandAction((ISystemModelContent c, DocumentEditSite _) => LaunchEnetConfiguration(c))
                .AsDisabledWhen(c => !IsGpibHardwareInLocalSystem(c))
                .ToCommand();
        }

        #endregion
        
        #region SystemDiagram Commands

        /// <summary>
        /// Command group for all GPIB utilities commands
        /// </summary>        
        public static readonly ICommandEx Group;

        /// <summary>
        /// Command that launches the Windows based GPIB Interactive Control utility.
        /// </summary>
        public static readonly ICommandEx GpibInteractiveControl;

        /// <summary>
        /// Command that launches the Windows based GPIB Analyzer utility.
        /// </summary>
        public static readonly ICommandEx Analyzer;

        /// <summary>
        /// Command that launches the product configuration webpage for network instruments only.
        /// </summary>
        public static readonly ICommandEx Enet1000Configuration;
        #endregion
    }
}

// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Stand-in: builds the configuration pane of content of the kinds it is registered for.
    /// </summary>
    public abstract class CommandContentService
    {
        public void CreateConfigurationPaneCommandContent(ICommandPresentationContext context, ISystemModelContent content)
        {
            CreateConfigurationPaneCommandContentCore(context, content);
        }

        protected abstract void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content);
    }

    /// <summary>
    /// Stand-in: gives content its context help domain.
    /// </summary>
    public interface IContextHelpProcessService
    {
        string GetContextHelpDomain(string domain, ISystemModelContent content);
    }

    /// <summary>
    /// Stand-in: the domain comes from the given function; the topic names which help it opens.
    /// </summary>
    public sealed class ContextHelpProcessService : IContextHelpProcessService
    {
        private readonly Func<string, ISystemModelContent, string> _getDomain;

        public ContextHelpProcessService(Func<string, ISystemModelContent, string> getDomain, string topic)
        {
            _getDomain = getDomain;
            Topic = topic;
        }

        public string Topic { get; }

        public string GetContextHelpDomain(string domain, ISystemModelContent content) => _getDomain(domain, content);
    }

    /// <summary>
    /// Stand-in: the identity group of a configuration pane.
    /// </summary>
    public static class IdentityCommands
    {
        public static readonly ICommandEx Group = new ShellRelayCommand { LabelTitle = "Identity", UniqueId = "IdentityCommands.Group" };
        public static readonly ICommandEx SerialNumber = new ShellRelayCommand { LabelTitle = "Serial number", UniqueId = "IdentityCommands.SerialNumber" };
    }

    /// <summary>
    /// Stand-in: groups that every configuration pane has.
    /// </summary>
    public static class ConfigurationPaneCommands
    {
        public static readonly ICommandEx DocumentationGroupCommand = new ShellRelayCommand { LabelTitle = "Documentation", UniqueId = "ConfigurationPaneCommands.Documentation" };
        public static readonly ICommandEx VisualStyleGroupCommand = new ShellRelayCommand { LabelTitle = "Visual style", UniqueId = "ConfigurationPaneCommands.VisualStyle" };
    }

    /// <summary>
    /// Stand-in: hardware troubleshooting commands.
    /// </summary>
    public static class TroubleshootingCommands
    {
        public static readonly ICommandEx Group = new ShellRelayCommand { LabelTitle = "Troubleshooting", UniqueId = "TroubleshootingCommands.Group" };
        public static readonly ICommandEx ResetHardware = new ShellRelayCommand { LabelTitle = "Reset", UniqueId = "TroubleshootingCommands.ResetHardware" };
        public static readonly ICommandEx SelfTestHardware = new ShellRelayCommand { LabelTitle = "Self-test", UniqueId = "TroubleshootingCommands.SelfTestHardware" };
    }

    /// <summary>
    /// Stand-in: the driver details group.
    /// </summary>
    public static class DriverDetailsCommands
    {
        public static readonly ICommandEx Group = new ShellRelayCommand { LabelTitle = "Driver details", UniqueId = "DriverDetailsCommands.Group" };
    }

    /// <summary>
    /// Stand-in: the group on using hardware.
    /// </summary>
    public static class UseHardwareCommands
    {
        public static readonly ICommandEx Group = new ShellRelayCommand { LabelTitle = "Use hardware", UniqueId = "UseHardwareCommands.Group" };
    }

    /// <summary>
    /// Stand-in: visual style commands.
    /// </summary>
    public static class VisualStyleCommands
    {
        public static readonly ICommandEx PartsViewVerticalSize = new ShellRelayCommand { LabelTitle = "Vertical size", UniqueId = "VisualStyleCommands.PartsViewVerticalSize" };
    }

    /// <summary>
    /// Stand-in: base of a palette entry of a catalog item, in category
    /// <see cref="CategoryType"/>.
    /// </summary>
    public abstract class DisplayInfoExport
    {
        public abstract Type CategoryType { get; }
    }

    /// <summary>
    /// Stand-in: a palette entry in category <typeparamref name="TCategory"/>.
    /// </summary>
    public abstract class DisplayInfoExport<TCategory> : DisplayInfoExport
    {
        public override Type CategoryType => typeof(TCategory);
    }

    /// <summary>
    /// Stand-in: exports a palette entry with its resource key, icons and weight.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportDisplayInfoAttribute : ExportAttribute
    {
        public ExportDisplayInfoAttribute(Type displayInfoType, Type catalogItemType)
            : base(typeof(DisplayInfoExport))
        {
            DisplayInfoType = displayInfoType;
            CatalogItemType = catalogItemType;
        }

        public Type DisplayInfoType { get; }

        public Type CatalogItemType { get; }

        public string DisplayNameResourceKey { get; set; }

        public string SmallIconPath { get; set; }

        public string PaletteIconPath { get; set; }

        public string LargeIconPath { get; set; }

        public string PartsViewIconPath { get; set; }

        public string IconViewIconPath { get; set; }

        public double Weight { get; set; }
    }

    /// <summary>
    /// Stand-in: one palette entry as the host shows it.
    /// </summary>
    public sealed class PaletteEntry
    {
        internal PaletteEntry(Type category, IDictionary<string, object> metadata, string displayName)
        {
            Category = category;
            CatalogItemType = (Type)metadata["CatalogItemType"];
            Weight = (double)metadata["Weight"];
            DisplayName = displayName;
            IconPaths = new[] { "SmallIconPath", "PaletteIconPath", "LargeIconPath", "PartsViewIconPath", "IconViewIconPath" }
                .Select(key => (string)metadata[key]).ToList();
        }

        public Type Category { get; }

        public Type CatalogItemType { get; }

        public double Weight { get; }

        public string DisplayName { get; }

        public IReadOnlyList<string> IconPaths { get; }
    }

    /// <summary>
    /// Stand-in: the palette: every exported display info by category and weight, its display
    /// name read by its key from the resources of the assembly that exports it.
    /// </summary>
    [Export]
    public sealed class Palette
    {
        private readonly IEnumerable<Lazy<DisplayInfoExport, IDictionary<string, object>>> _displayInfos;

        [ImportingConstructor]
        public Palette([ImportMany] IEnumerable<Lazy<DisplayInfoExport, IDictionary<string, object>>> displayInfos)
        {
            _displayInfos = displayInfos;
        }

        public IEnumerable<PaletteEntry> Entries => _displayInfos
            .Select(info => new PaletteEntry(info.Value.CategoryType, info.Metadata, GetDisplayName(info.Value.GetType(), (string)info.Metadata["DisplayNameResourceKey"])))
            .OrderBy(entry => entry.Category.Name, StringComparer.Ordinal)
            .ThenBy(entry => entry.Weight);

        private static string GetDisplayName(Type displayInfoType, string key)
        {
            var assembly = displayInfoType.Assembly;
            return assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".resources", StringComparison.Ordinal) && !name.EndsWith(".g.resources", StringComparison.Ordinal))
                .Select(name => new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly).GetString(key, CultureInfo.CurrentUICulture))
                .FirstOrDefault(text => text != null);
        }
    }
}

namespace NationalInstruments.SystemDiagram.SourceModel
{
    /// <summary>
    /// Stand-in: the palette category of desktop GPIB hardware.
    /// </summary>
    public sealed class DesktopGPIBPaletteCategory
    {
    }

    /// <summary>
    /// Stand-in: the palette category of PXI GPIB hardware.
    /// </summary>
    public sealed class PxiGPIBPaletteCategory
    {
    }
}

namespace NationalInstruments.MetaDiagram.Design
{
    /// <summary>
    /// Stand-in: how a hardware alias is shown.
    /// </summary>
    public enum SystemDocumentCommandHardwareNameDisplayType
    {
        None,
        Text,
        Choice,
    }

    /// <summary>
    /// Stand-in: the settings of the alias display that a service fills in.
    /// </summary>
    public sealed class HardwareAliasDisplaySettings
    {
        public SystemDocumentCommandHardwareNameDisplayType DisplayType { get; set; }

        public ChoiceCommandParameter ChoiceCommandParameter { get; set; }
    }

    /// <summary>
    /// Stand-in: shows content's hardware alias; by default as text.
    /// </summary>
    public abstract class HardwareAliasDisplayService
    {
        public string GetHardwareAliasLabel(ISystemModelContent content) => GetHardwareAliasLabelCore(content);

        public HardwareAliasDisplaySettings GetHardwareAliasDisplaySettings(ISystemModelContent content)
        {
            var settings = new HardwareAliasDisplaySettings();
            GetHardwareAliasDisplaySettingsCore(content, settings);
            return settings;
        }

        protected virtual string GetHardwareAliasLabelCore(ISystemModelContent content) => "Alias";

        protected virtual void GetHardwareAliasDisplaySettingsCore(ISystemModelContent content, HardwareAliasDisplaySettings settings)
        {
            settings.DisplayType = SystemDocumentCommandHardwareNameDisplayType.Text;
        }
    }
}

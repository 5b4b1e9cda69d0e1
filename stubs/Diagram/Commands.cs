// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Stand-in: a command that the host shows in menus and panes.
    /// </summary>
    public interface ICommandEx
    {
        string LabelTitle { get; }

        string UniqueId { get; }

        double Weight { get; }
    }

    /// <summary>
    /// Stand-in: a command's view parameter; its visual is a framework element of the host's UI.
    /// </summary>
    public interface ICommandParameter
    {
        object AssociatedVisual { get; }
    }

    /// <summary>
    /// Stand-in: a selected item of a view.
    /// </summary>
    public interface IViewModel
    {
        object Model { get; }
    }

    /// <summary>
    /// Stand-in: one choice of a choice command: its value, image and label.
    /// </summary>
    public sealed class ChoiceCommandParameterChoice
    {
        public ChoiceCommandParameterChoice(object value, NationalInstruments.Core.Interfaces.PlatformImage image, string label)
        {
            Value = value;
            Image = image;
            Label = label;
        }

        public object Value { get; }

        public NationalInstruments.Core.Interfaces.PlatformImage Image { get; }

        public string Label { get; }

        public override string ToString() => Label;
    }

    /// <summary>
    /// Stand-in: the choices of a choice parameter and the selected one.
    /// </summary>
    public sealed class ChoiceCommandParameter
    {
        public IEnumerable<ChoiceCommandParameterChoice> Choices { get; set; }

        public ChoiceCommandParameterChoice SelectedChoice { get; set; }
    }

    /// <summary>
    /// Stand-in: context help ids of commands.
    /// </summary>
    public static class ContextHelpHelper
    {
        public static string CreateCommandHelpId(string domain, string name) => domain + "." + name;
    }
}

namespace NationalInstruments.Core.Interfaces
{
    /// <summary>
    /// Stand-in: an image in the host's UI.
    /// </summary>
    public sealed class PlatformImage
    {
        public static readonly PlatformImage NullImage = new PlatformImage();
    }
}

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Stand-in: a command built by one of the command builders; it keeps what it was built with
    /// and reads, writes and enables itself against the content it applies to.
    /// </summary>
    public sealed class SymbolCommand : ICommandEx
    {
        internal SymbolCommand()
        {
        }

        public string LabelTitle { get; internal set; }

        public string UniqueId { get; internal set; }

        public double Weight { get; internal set; }

        public string UIType { get; internal set; }

        public string Text { get; internal set; }

        public object DefaultValue { get; internal set; }

        public DynamicPropertySymbol Symbol { get; internal set; }

        public bool IsReadOnly { get; internal set; }

        public IReadOnlyCollection<ChoiceCommandParameterChoice> Choices { get; internal set; }

        public bool DiscoveryContentPreferred { get; internal set; }

        public bool DiscoveryContentRequired { get; internal set; }

        public bool DisabledWhenValueNotFound { get; internal set; }

        public object SmallImage { get; internal set; }

        public object LargeImage { get; internal set; }

        public string RegistryPath { get; internal set; }

        public string WindowsExecutableName { get; internal set; }

        internal Func<ISystemModelContent, string> ToolTip { get; set; }

        internal Func<ISystemModelContent, ISystemModelContent> ContentSelector { get; set; }

        internal Func<ISystemModelContent, string> ArgumentSelector { get; set; }

        internal Func<ISystemModelContent, object> ValueToText { get; set; }

        internal Action<ISystemModelContent, DocumentEditSite> Action { get; set; }

        internal List<Func<ISystemModelContent, ISystemModelContent, bool>> DisabledWhen { get; } = new List<Func<ISystemModelContent, ISystemModelContent, bool>>();

        /// <summary>
        /// The content the command applies to: the selector's, else the discovery match when
        /// discovery content is preferred or required, else the selection.
        /// </summary>
        public ISystemModelContent GetTargetContent(ISystemModelContent selection)
        {
            if (ContentSelector != null)
            {
                return ContentSelector(selection);
            }

            if (DiscoveryContentPreferred || DiscoveryContentRequired)
            {
                return DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(selection) ?? (DiscoveryContentRequired ? null : selection);
            }

            return selection;
        }

        /// <summary>
        /// The symbol's value on the target content, shown as text where the command converts it;
        /// the fixed text or default value when the command has no value.
        /// </summary>
        public object GetValue(ISystemModelContent selection)
        {
            var target = GetTargetContent(selection);
            if (Symbol != null && target is SystemModelContent content && content.Values.TryGetValue(Symbol, out var value))
            {
                return ValueToText != null ? ValueToText(content) : value;
            }

            return Text ?? DefaultValue;
        }

        public ChoiceCommandParameterChoice GetSelectedChoice(ISystemModelContent selection)
        {
            var value = GetValue(selection);
            return Choices?.FirstOrDefault(choice => Equals(choice.Value, value));
        }

        public void SetValue(ISystemModelContent selection, object value)
        {
            if (IsReadOnly || Symbol == null)
            {
                throw new InvalidOperationException(UniqueId + " does not write a value.");
            }

            ((SystemModelContent)GetTargetContent(selection)).SetValue(Symbol, value);
        }

        public bool IsEnabled(ISystemModelContent selection)
        {
            var target = GetTargetContent(selection);
            if (DisabledWhenValueNotFound && !(target is SystemModelContent content && Symbol != null && content.Values.ContainsKey(Symbol)))
            {
                return false;
            }

            return !DisabledWhen.Any(rule => rule(selection, target));
        }

        public string GetToolTip(ISystemModelContent selection) => ToolTip?.Invoke(selection);

        public string GetArgument(ISystemModelContent selection) => ArgumentSelector?.Invoke(GetTargetContent(selection));

        public void Execute(ISystemModelContent selection, DocumentEditSite site) => Action?.Invoke(GetTargetContent(selection), site);

        public override string ToString() => UniqueId;
    }

    /// <summary>
    /// Stand-in: what a utility launcher's disabled rule is asked about.
    /// </summary>
    public sealed class UtilityLauncherSelection
    {
        internal UtilityLauncherSelection(ISystemModelContent selection, ISystemModelContent content)
        {
            Selection = selection;
            Content = content;
        }

        public ISystemModelContent Selection { get; }

        public ISystemModelContent Content { get; }
    }

    /// <summary>
    /// Stand-in: the steps that every command builder shares.
    /// </summary>
    public abstract class CommandBuilder<TBuilder>
        where TBuilder : CommandBuilder<TBuilder>
    {
        internal SymbolCommand Command { get; } = new SymbolCommand();

        public TBuilder WithLabelTitle(string labelTitle) => Set(() => Command.LabelTitle = labelTitle);

        public TBuilder WithUniqueId(string domain, string name) => Set(() => Command.UniqueId = ContextHelpHelper.CreateCommandHelpId(domain, name));

        public TBuilder WithWeight(double weight) => Set(() => Command.Weight = weight);

        public TBuilder WithUIType(string uiType) => Set(() => Command.UIType = uiType);

        public TBuilder WithCustomToolTip(Func<ISystemModelContent, string> toolTip) => Set(() => Command.ToolTip = toolTip);

        public TBuilder WithDiscoveryContentPreferred() => Set(() => Command.DiscoveryContentPreferred = true);

        public TBuilder WithDiscoveryContentRequired() => Set(() => Command.DiscoveryContentRequired = true);

        public TBuilder WithContentSelector(Func<ISystemModelContent, ISystemModelContent> selector) => Set(() => Command.ContentSelector = selector);

        public TBuilder AsDisabledWhenValueNotFound() => Set(() => Command.DisabledWhenValueNotFound = true);

        public TBuilder WithSmallImageSource(object image) => Set(() => Command.SmallImage = image);

        public TBuilder WithLargeImageSource(object image) => Set(() => Command.LargeImage = image);

        public ICommandEx ToCommand() => Command;

        protected TBuilder WithSymbol(DynamicPropertySymbol symbol, bool readOnly) => Set(() =>
        {
            Command.Symbol = symbol;
            Command.IsReadOnly = readOnly;
        });

        protected TBuilder Set(Action set)
        {
            set();
            return (TBuilder)this;
        }
    }

    /// <summary>
    /// Stand-in: builds a command that picks one of its choices for a symbol.
    /// </summary>
    public sealed class ChoiceCommandBuilder<T> : CommandBuilder<ChoiceCommandBuilder<T>>
    {
        public ChoiceCommandBuilder<T> WithReadWriteSymbol(DynamicPropertySymbol<T> symbol) => WithSymbol(symbol, false);

        public ChoiceCommandBuilder<T> WithChoices(IReadOnlyCollection<ChoiceCommandParameterChoice> choices) => Set(() => Command.Choices = choices);

        /// <summary>
        /// The rule is asked about the selection.
        /// </summary>
        public ChoiceCommandBuilder<T> AsDisabledWhen(Func<ISystemModelContent, bool> rule) => Set(() => Command.DisabledWhen.Add((selection, _) => rule(selection)));
    }

    /// <summary>
    /// Stand-in: builds a check box command for a Boolean symbol.
    /// </summary>
    public sealed class CheckableCommandBuilder : CommandBuilder<CheckableCommandBuilder>
    {
        public CheckableCommandBuilder WithReadWriteSymbol(DynamicPropertySymbol<bool> symbol) => WithSymbol(symbol, false);
    }

    /// <summary>
    /// Stand-in: builds a command that edits a symbol's value.
    /// </summary>
    public sealed class ValueCommandBuilder<T> : CommandBuilder<ValueCommandBuilder<T>>
    {
        public ValueCommandBuilder<T> WithReadWriteSymbol(DynamicPropertySymbol<T> symbol) => WithSymbol(symbol, false);
    }

    /// <summary>
    /// Stand-in: builds a command that shows text: fixed text, or a symbol's value.
    /// </summary>
    public sealed class TextCommandBuilder : CommandBuilder<TextCommandBuilder>
    {
        public TextCommandBuilder WithText(string text) => Set(() => Command.Text = text);

        public TextCommandBuilder WithDefaultValue(string defaultValue) => Set(() => Command.DefaultValue = defaultValue);

        public TextCommandBuilder WithReadOnlySymbol(DynamicPropertySymbol<string> symbol) => WithSymbol(symbol, true);

        public TextCommandBuilder WithReadOnlySymbol<T>(DynamicPropertySymbol<T> symbol, Func<T, string> toText)
        {
            WithSymbol(symbol, true);
            return Set(() => Command.ValueToText = content => toText(content.GetValue(symbol)));
        }
    }

    /// <summary>
    /// Stand-in: builds a command that starts an installed program.
    /// </summary>
    public sealed class UtilityLauncherCommandBuilder : CommandBuilder<UtilityLauncherCommandBuilder>
    {
        public UtilityLauncherCommandBuilder WithRegistryPath(string registryPath) => Set(() => Command.RegistryPath = registryPath);

        public UtilityLauncherCommandBuilder WithWindowsExecutableName(string executableName) => Set(() => Command.WindowsExecutableName = executableName);

        public UtilityLauncherCommandBuilder WithArgumentSelector(Func<ISystemModelContent, string> selector) => Set(() => Command.ArgumentSelector = selector);

        public UtilityLauncherCommandBuilder AsDisabledWhen(Func<UtilityLauncherSelection, bool> rule) => Set(() => Command.DisabledWhen.Add((selection, target) => rule(new UtilityLauncherSelection(selection, target))));
    }

    /// <summary>
    /// Stand-in: builds a command that runs an action on its content.
    /// </summary>
    public sealed class ContentActionCommandBuilder : CommandBuilder<ContentActionCommandBuilder>
    {
        public ContentActionCommandBuilder WithCommandAction(Action<ISystemModelContent, DocumentEditSite> action) => Set(() => Command.Action = action);

        /// <summary>
        /// The rule is asked about the content the action runs on.
        /// </summary>
        public ContentActionCommandBuilder AsDisabledWhen(Func<ISystemModelContent, bool> rule) => Set(() => Command.DisabledWhen.Add((_, target) => rule(target)));
    }

    /// <summary>
    /// Stand-in: selection helpers.
    /// </summary>
    public static class SelectionExtensions
    {
        public static ISystemModelContent GetFirstSelectedSystemModelContent(this IEnumerable<IViewModel> selection)
        {
            return selection.Select(item => item.Model).OfType<ISystemModelContent>().FirstOrDefault();
        }
    }
}

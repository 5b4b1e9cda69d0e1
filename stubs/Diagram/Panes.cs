// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>
    /// Stand-in: records the configuration pane that a command content service builds: the
    /// groups it opens, the commands it adds to each, and what it removes.
    /// </summary>
    public interface ICommandPresentationContext
    {
        IDisposable AddConfigurationPaneContent();

        IDisposable AddGroup(ICommandEx group, object layoutFactory = null);

        void Add(ICommandEx command, object factory = null);

        void Remove(ICommandEx command);
    }

    /// <summary>
    /// Stand-in: one group of a pane, or the pane itself (no group command).
    /// </summary>
    public sealed class PaneGroup
    {
        public PaneGroup(ICommandEx group, object layoutFactory)
        {
            Group = group;
            LayoutFactory = layoutFactory;
        }

        public ICommandEx Group { get; }

        public object LayoutFactory { get; }

        public List<KeyValuePair<ICommandEx, object>> Commands { get; } = new List<KeyValuePair<ICommandEx, object>>();

        public List<ICommandEx> Removed { get; } = new List<ICommandEx>();
    }

    /// <summary>
    /// Stand-in: keeps the pane's groups in the order they were opened.
    /// </summary>
    public sealed class CommandPresentationContext : ICommandPresentationContext
    {
        private readonly Stack<PaneGroup> _open = new Stack<PaneGroup>();

        public PaneGroup Pane { get; } = new PaneGroup(null, null);

        public List<PaneGroup> Groups { get; } = new List<PaneGroup>();

        public int PaneContentScopes { get; private set; }

        public IDisposable AddConfigurationPaneContent()
        {
            PaneContentScopes++;
            return new DisposeAction(() => { });
        }

        public IDisposable AddGroup(ICommandEx group, object layoutFactory = null)
        {
            var paneGroup = new PaneGroup(group, layoutFactory);
            Groups.Add(paneGroup);
            _open.Push(paneGroup);
            return new DisposeAction(() => _open.Pop());
        }

        public void Add(ICommandEx command, object factory = null)
        {
            Current.Commands.Add(new KeyValuePair<ICommandEx, object>(command, factory));
        }

        public void Remove(ICommandEx command) => Current.Removed.Add(command);

        private PaneGroup Current => _open.Count == 0 ? Pane : _open.Peek();
    }

    /// <summary>
    /// Stand-in: lays a group out as a category.
    /// </summary>
    public sealed class CategoryLayoutFactory
    {
        public static readonly CategoryLayoutFactory ForConfigurationPane = new CategoryLayoutFactory(false);
        public static readonly CategoryLayoutFactory ForConfigurationPaneCollapsed = new CategoryLayoutFactory(true);

        private CategoryLayoutFactory(bool collapsed)
        {
            Collapsed = collapsed;
        }

        public bool Collapsed { get; }
    }

    /// <summary>
    /// Stand-in: lays a group out as a wrap panel.
    /// </summary>
    public sealed class WrapPanelLayoutFactory
    {
        public static readonly WrapPanelLayoutFactory ForConfigurationPane = new WrapPanelLayoutFactory(false);
        public static readonly WrapPanelLayoutFactory ForConfigurationPaneCollapsed = new WrapPanelLayoutFactory(true);

        private WrapPanelLayoutFactory(bool collapsed)
        {
            Collapsed = collapsed;
        }

        public bool Collapsed { get; }
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>
    /// Stand-in: shows a command as static text.
    /// </summary>
    public sealed class StaticTextFactory
    {
        public static readonly StaticTextFactory ForConfigurationPane = new StaticTextFactory { CreateLabel = true };

        public bool CreateLabel { get; set; }

        /// <summary>
        /// A WPF text wrapping value.
        /// </summary>
        public object TextWrapping { get; set; }
    }

    /// <summary>
    /// Stand-in: shows a choice command as a combo box.
    /// </summary>
    public sealed class ChoiceComboBoxFactory
    {
        public static readonly ChoiceComboBoxFactory ForConfigurationPane = new ChoiceComboBoxFactory();
    }

    /// <summary>
    /// Stand-in: shows a command as a numeric text box of a type and range.
    /// </summary>
    public sealed class NumericTextBoxFactory
    {
        public NumericTextBoxFactory(NationalInstruments.DataTypes.NIType type, object range)
        {
            Type = type;
            Range = range;
        }

        public NationalInstruments.DataTypes.NIType Type { get; }

        public object Range { get; }
    }

    /// <summary>
    /// Stand-in: the document a command edits.
    /// </summary>
    public sealed class DocumentEditSite
    {
    }

    /// <summary>
    /// Stand-in: brushes of the host's UI, as WPF brushes.
    /// </summary>
    public static class PlatformBrushes
    {
        public static readonly object NIError = "NIError";
    }

    /// <summary>
    /// Stand-in: opens web pages in the browser.
    /// </summary>
    public static class LaunchWebBrowserHelpers
    {
        public static void LaunchWebBrowser(Uri uri) => Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
    }

    /// <summary>
    /// Stand-in: icons of message boxes.
    /// </summary>
    public enum NIMessageBoxImage
    {
        None,
        Error,
    }

    /// <summary>
    /// Stand-in: what a message box shows.
    /// </summary>
    public sealed class MessageBoxShowOptions
    {
        public string MessageBoxText { get; set; }

        public string Caption { get; set; }

        public NIMessageBoxImage Icon { get; set; }
    }

    /// <summary>
    /// Stand-in: the host is a console here, so a message box is written to the error output.
    /// </summary>
    public static class NIMessageBox
    {
        public static void Show(MessageBoxShowOptions options)
        {
            Console.Error.WriteLine(options.Icon + ": " + options.Caption + ": " + options.MessageBoxText);
        }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>
    /// Stand-in: a closed range of values.
    /// </summary>
    public sealed class Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }
    }
}

namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// Stand-in: a data type of the host.
    /// </summary>
    public sealed class NIType
    {
        internal NIType(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>
    /// Stand-in: the host's data types.
    /// </summary>
    public static class NITypes
    {
        public static readonly NIType UInt32 = new NIType(typeof(uint));
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// Stand-in: a plain command: a label, a help id and a weight.
    /// </summary>
    public class ShellRelayCommand : ICommandEx
    {
        public string LabelTitle { get; set; }

        public string UniqueId { get; set; }

        public double Weight { get; set; }

        public override string ToString() => UniqueId;
    }

    /// <summary>
    /// Stand-in: how many selected items a command takes.
    /// </summary>
    public enum MultipleSelectionSupport
    {
        OnlySingle,
        Multiple,
    }

    /// <summary>
    /// Stand-in: a command on the selection, updated by its handler before it is shown.
    /// </summary>
    public class ShellSelectionRelayCommand : ShellRelayCommand
    {
        public ShellSelectionRelayCommand(
            Action<ICommandParameter, IEnumerable<IViewModel>, ICompositionHost, NationalInstruments.Shell.DocumentEditSite> execute,
            Func<ICommandParameter, IEnumerable<IViewModel>, ICompositionHost, NationalInstruments.Shell.DocumentEditSite, bool> update)
        {
            Execute = execute;
            Update = update;
        }

        public Action<ICommandParameter, IEnumerable<IViewModel>, ICompositionHost, NationalInstruments.Shell.DocumentEditSite> Execute { get; }

        public Func<ICommandParameter, IEnumerable<IViewModel>, ICompositionHost, NationalInstruments.Shell.DocumentEditSite, bool> Update { get; }

        public MultipleSelectionSupport MultipleSelectionBehavior { get; set; }

        public bool SupportsEmptySelection { get; set; }

        public string UIType { get; set; }
    }

    /// <summary>
    /// Stand-in: the parameter of a text command: its text and brush (a WPF brush).
    /// </summary>
    public class TextCommandParameter : ICommandParameter
    {
        public object AssociatedVisual { get; set; }

        public string Text { get; set; }

        public object Brush { get; set; }

        public static void SetText(ICommandParameter parameter, string text)
        {
            if (parameter is TextCommandParameter textParameter)
            {
                textParameter.Text = text;
            }
        }
    }
}

namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// Stand-in: an info tip's title and text.
    /// </summary>
    public sealed class CustomInfoTipProvider
    {
        public CustomInfoTipProvider(string title, string text)
        {
            Title = title;
            Text = text;
        }

        public string Title { get; }

        public string Text { get; }
    }

    /// <summary>
    /// Stand-in: info tips on WPF framework elements, kept per element.
    /// </summary>
    public static class InfoTipHelper
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, CustomInfoTipProvider> _tips = new System.Runtime.CompilerServices.ConditionalWeakTable<object, CustomInfoTipProvider>();

        public static void SetupInfoTip(object element, CustomInfoTipProvider provider)
        {
            _tips.Remove(element);
            _tips.Add(element, provider);
        }

        public static void RemoveInfoTip(object element)
        {
            if (element != null)
            {
                _tips.Remove(element);
            }
        }
    }
}

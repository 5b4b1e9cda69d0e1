// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Stand-in: operating systems.
    /// </summary>
    public enum OSType
    {
        Windows,
        Linux,
        MacOSX,
    }

    /// <summary>
    /// Stand-in: the operating system the host runs on; the machine's own unless its caller sets
    /// another.
    /// </summary>
    public static class OSInformation
    {
        public static OSType OSType { get; set; } = Environment.OSVersion.Platform != PlatformID.Unix
            ? OSType.Windows
            : Directory.Exists("/System/Library") ? OSType.MacOSX : OSType.Linux;
    }

    /// <summary>
    /// Stand-in: the priorities of background work.
    /// </summary>
    public enum AsyncTaskPriorityToken
    {
        WorkerNormal,
    }

    /// <summary>
    /// Stand-in: schedules the host's background work.
    /// </summary>
    public interface IScheduledActivityManager
    {
        ThreadPoolAwaitable ContinueOnBackground(AsyncTaskPriorityToken priority, string activityName);
    }

    /// <summary>
    /// Stand-in: continues the awaiting method on a pool thread.
    /// </summary>
    [Export(typeof(IScheduledActivityManager))]
    public sealed class ScheduledActivityManager : IScheduledActivityManager
    {
        public ThreadPoolAwaitable ContinueOnBackground(AsyncTaskPriorityToken priority, string activityName) => default;
    }

    /// <summary>
    /// Stand-in: an awaitable whose continuation runs on a pool thread.
    /// </summary>
    public readonly struct ThreadPoolAwaitable : ICriticalNotifyCompletion
    {
        public ThreadPoolAwaitable GetAwaiter() => this;

        public bool IsCompleted => false;

        public void GetResult()
        {
        }

        public void OnCompleted(Action continuation) => ThreadPool.QueueUserWorkItem(_ => continuation());

        public void UnsafeOnCompleted(Action continuation) => ThreadPool.UnsafeQueueUserWorkItem(_ => continuation(), null);
    }

    /// <summary>
    /// Stand-in: base of classes that dispose their managed resources once.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                DisposeManagedResources();
            }
        }

        protected virtual void DisposeManagedResources()
        {
        }
    }

    /// <summary>
    /// Stand-in: runs an action when disposed.
    /// </summary>
    public sealed class DisposeAction : IDisposable
    {
        private Action _action;

        public DisposeAction(Action action)
        {
            _action = action;
        }

        public void Dispose() => Interlocked.Exchange(ref _action, null)?.Invoke();
    }

    /// <summary>
    /// Stand-in: helpers on tasks and sequences.
    /// </summary>
    public static class CoreExtensions
    {
        /// <summary>
        /// Lets a task run on unobserved; its failure is written to the error output.
        /// </summary>
        public static void IgnoreAwait(this Task task)
        {
            task.ContinueWith(t => Console.Error.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }
    }

    /// <summary>
    /// Stand-in: culture helpers.
    /// </summary>
    public static class LocalizationHelpers
    {
        public static string GetListSeparatorWithSpace(CultureInfo culture) => culture.TextInfo.ListSeparator + " ";
    }

    /// <summary>
    /// Stand-in: loads resources by pack URI (pack://application:,,,/Assembly;component/path).
    /// </summary>
    public static class ResourceHelpers
    {
        /// <summary>
        /// The bytes of the resource, or null when the assembly holds no such resource.
        /// </summary>
        public static object LoadImage(Uri uri) => LoadResource(uri.OriginalString);

        public static byte[] LoadResource(string packUri)
        {
            var path = packUri.Substring(packUri.IndexOf(",,,/", StringComparison.Ordinal) + 4);
            var assemblyName = path.Substring(0, path.IndexOf(";component/", StringComparison.Ordinal));
            var resourceName = path.Substring(assemblyName.Length + ";component/".Length).ToLowerInvariant();
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName) ?? Assembly.Load(assemblyName);
            using (var stream = assembly.GetManifestResourceStream(assemblyName + ".g.resources"))
            {
                if (stream == null)
                {
                    return null;
                }

                using (var reader = new ResourceReader(stream))
                {
                    var entries = reader.GetEnumerator();
                    while (entries.MoveNext())
                    {
                        if ((string)entries.Key == resourceName)
                        {
                            var resource = entries.Value as Stream;
                            var bytes = new MemoryStream();
                            resource?.CopyTo(bytes);
                            return bytes.ToArray();
                        }
                    }
                }
            }

            return null;
        }
    }
}

namespace NationalInstruments.Utility
{
    /// <summary>
    /// Stand-in: argument checks.
    /// </summary>
    public static class Verifier
    {
        public static void VerifyArgumentIsNotNull(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    /// <summary>
    /// Stand-in: hash code helpers.
    /// </summary>
    public static class HashCodeHelper
    {
        public static int CombineHashCodes(int first, int second) => unchecked((first * 397) ^ second);
    }
}

namespace NationalInstruments.Composition
{
    /// <summary>
    /// Stand-in: the host's composition container.
    /// </summary>
    public interface ICompositionHost
    {
        T GetSharedExportedValue<T>();
    }

    /// <summary>
    /// Stand-in: composes the host stand-in with plug-in assemblies in one MEF container.
    /// </summary>
    public sealed class CompositionHost : ICompositionHost, IDisposable
    {
        private CompositionHost(params Assembly[] plugins)
        {
            var catalog = new AggregateCatalog(new[] { typeof(CompositionHost).Assembly }.Concat(plugins).Select(a => new AssemblyCatalog(a)));
            Container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection);
            Container.ComposeExportedValue<ICompositionHost>(this);
        }

        public CompositionContainer Container { get; }

        public static CompositionHost Create(params Assembly[] plugins) => new CompositionHost(plugins);

        public T GetSharedExportedValue<T>() => Container.GetExportedValue<T>();

        public IEnumerable<Lazy<T, IDictionary<string, object>>> GetExports<T>() => Container.GetExports<T, IDictionary<string, object>>();

        public void Dispose() => Container.Dispose();
    }
}

namespace NationalInstruments.CommonModel
{
    /// <summary>
    /// Stand-in: a provider of localized strings for one resource dictionary.
    /// </summary>
    public interface IStringResourceProvider
    {
        ResourceManager Descriptions { get; }

        ResourceManager AttributeTitles { get; }

        Func<string, object, string> AttributeValuesTranslator { get; }
    }

    /// <summary>
    /// Stand-in: turns message descriptors into text.
    /// </summary>
    public interface IMessageDescriptorTranslator
    {
        string TranslateMessage(MessageDescriptor descriptor);
    }

    /// <summary>
    /// Stand-in: finds the provider whose ResourceDictionary metadata names the descriptor's
    /// dictionary and reads the key from its descriptions.
    /// </summary>
    [Export(typeof(IMessageDescriptorTranslator))]
    public sealed class MessageDescriptorTranslator : IMessageDescriptorTranslator
    {
        private readonly IEnumerable<Lazy<IStringResourceProvider, IDictionary<string, object>>> _providers;

        [ImportingConstructor]
        public MessageDescriptorTranslator([ImportMany] IEnumerable<Lazy<IStringResourceProvider, IDictionary<string, object>>> providers)
        {
            _providers = providers;
        }

        public string TranslateMessage(MessageDescriptor descriptor)
        {
            var provider = _providers.FirstOrDefault(p => p.Metadata.TryGetValue("ResourceDictionary", out var name) && (string)name == descriptor.ResourceDictionaryName);
            return provider?.Value.Descriptions?.GetString(descriptor.MessageKey, CultureInfo.CurrentUICulture);
        }
    }
}

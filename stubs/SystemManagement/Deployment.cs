// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement.Internal;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Stand-in: what a resource change does.
    /// </summary>
    public enum ResourceChangeMode
    {
        Create,
        Reset,
        Downgrade,
        Modify,
        Add,
        Remove,
    }

    /// <summary>
    /// Stand-in: a change to deploy: its mode, the content or catalog item and resource it is
    /// about, the symbol values it changes, and its child changes.
    /// </summary>
    public sealed class ResourceChangeDescriptor
    {
        internal ResourceChangeDescriptor(ResourceChangeDescriptorBuilder builder)
        {
            Mode = builder.Mode;
            Content = builder.Content;
            CatalogItemName = builder.CatalogItemName;
            Catalog = builder.Catalog;
            Resource = builder.Resource;
            ValueChanges = new Dictionary<DynamicPropertySymbol, object>(builder.ValueChanges);
            Children = builder.Children.Select(child => child.Build()).ToList();
        }

        public ResourceChangeMode Mode { get; }

        public ISystemModelContent Content { get; }

        public XName CatalogItemName { get; }

        public ICatalog Catalog { get; }

        public IDiscoveryResource Resource { get; }

        public IReadOnlyDictionary<DynamicPropertySymbol, object> ValueChanges { get; }

        public IReadOnlyList<ResourceChangeDescriptor> Children { get; }

        public static ResourceChangeDescriptorBuilder CreateBuilder() => new ResourceChangeDescriptorBuilder();

        public bool TryGetNewValue<T>(DynamicPropertySymbol<T> symbol, out T value)
        {
            if (ValueChanges.TryGetValue(symbol, out var changed) && changed is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }
    }

    /// <summary>
    /// Stand-in: builds a resource change descriptor.
    /// </summary>
    public sealed class ResourceChangeDescriptorBuilder
    {
        internal ResourceChangeMode Mode { get; private set; }

        internal ISystemModelContent Content { get; private set; }

        internal XName CatalogItemName { get; private set; }

        internal ICatalog Catalog { get; private set; }

        internal IDiscoveryResource Resource { get; private set; }

        internal Dictionary<DynamicPropertySymbol, object> ValueChanges { get; } = new Dictionary<DynamicPropertySymbol, object>();

        internal List<ResourceChangeDescriptorBuilder> Children { get; } = new List<ResourceChangeDescriptorBuilder>();

        public ResourceChangeDescriptorBuilder WithMode(ResourceChangeMode mode)
        {
            Mode = mode;
            return this;
        }

        public ResourceChangeDescriptorBuilder WithContent(ISystemModelContent content)
        {
            Content = content;
            return this;
        }

        public ResourceChangeDescriptorBuilder WithCatalogInfo(XName catalogItemName, ICatalog catalog)
        {
            CatalogItemName = catalogItemName;
            Catalog = catalog;
            return this;
        }

        public ResourceChangeDescriptorBuilder WithResource(IDiscoveryResource resource)
        {
            Resource = resource;
            return this;
        }

        public ResourceChangeDescriptorBuilder WithSymbolValueChange<T>(DynamicPropertySymbol<T> symbol, T oldValue, T newValue)
        {
            ValueChanges[symbol] = newValue;
            return this;
        }

        public ResourceChangeDescriptorBuilder WithChild(ResourceChangeDescriptorBuilder child)
        {
            Children.Add(child);
            return this;
        }

        public ResourceChangeDescriptor Build() => new ResourceChangeDescriptor(this);
    }

    /// <summary>
    /// Stand-in: whether deploying a change also deploys what it depends on.
    /// </summary>
    public enum ResourceDependencyMode
    {
        None,
        Expand,
    }

    /// <summary>
    /// Stand-in: the outcome of a deployment.
    /// </summary>
    public sealed class DeploymentResult
    {
        public DeploymentResult(IEnumerable<IProcess> hardwareAdded, string error = null)
        {
            HardwareAdded = hardwareAdded.ToList();
            Error = error;
        }

        public bool Failed => Error != null;

        public string Error { get; }

        public IReadOnlyList<IProcess> HardwareAdded { get; }
    }

    /// <summary>
    /// Stand-in: a deployment failed.
    /// </summary>
    public class DeploymentException : Exception
    {
        public DeploymentException(DeploymentResult result)
            : base(result.Error)
        {
            Result = result;
        }

        public DeploymentResult Result { get; }
    }

    /// <summary>
    /// Stand-in: deploys resource changes to a system.
    /// </summary>
    public interface IDeploymentManager
    {
        Task<DeploymentResult> DeployResourceChangesAsync(string systemId, ResourceChangeDescriptor changes, ResourceDependencyMode dependencyMode);
    }

    /// <summary>
    /// Stand-in: an Add builds its catalog item with the values it carries; a Remove takes its
    /// resource out of the local hardware; anything else, or a change that cannot be applied,
    /// fails the deployment.
    /// </summary>
    [Export(typeof(IDeploymentManager))]
    public sealed class DeploymentManager : IDeploymentManager
    {
        private readonly Catalog _catalog;
        private readonly LocalHardwareManager _localHardware;

        [ImportingConstructor]
        public DeploymentManager(Catalog catalog, LocalHardwareManager localHardware)
        {
            _catalog = catalog;
            _localHardware = localHardware;
        }

        public Task<DeploymentResult> DeployResourceChangesAsync(string systemId, ResourceChangeDescriptor changes, ResourceDependencyMode dependencyMode)
        {
            var added = new List<IProcess>();
            var system = new HostSystem(_catalog, systemId);
            foreach (var change in changes.Children.Count == 0 ? new[] { changes } : changes.Children)
            {
                var error = Apply(change, system, added);
                if (error != null)
                {
                    return Task.FromResult(new DeploymentResult(Enumerable.Empty<IProcess>(), error));
                }
            }

            return Task.FromResult(new DeploymentResult(added));
        }

        private string Apply(ResourceChangeDescriptor change, HostSystem system, List<IProcess> added)
        {
            switch (change.Mode)
            {
                case ResourceChangeMode.Add:
                    var content = change.CatalogItemName == null ? null : _catalog.Build(change.CatalogItemName, system);
                    if (content == null)
                    {
                        return "No catalog item " + change.CatalogItemName + " to add.";
                    }

                    foreach (var value in change.ValueChanges)
                    {
                        content.SetValue(value.Key, value.Value);
                    }

                    added.Add(content);
                    return null;
                case ResourceChangeMode.Remove:
                    return _localHardware.Remove(change.Resource) ? null : "The resource is not on this machine.";
                default:
                    return "Changes of mode " + change.Mode + " cannot be deployed here.";
            }
        }
    }
}

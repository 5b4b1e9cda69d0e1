// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemManagement.Internal;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// Stand-in: the driver back end that discovery reads resources through.
    /// </summary>
    public interface ISystemApiBackEnd
    {
        IReadOnlyPropertyBag GetBagForResource(IDiscoveryResource resource);
    }

    /// <summary>
    /// Stand-in: each resource's bag is the one it was reported with.
    /// </summary>
    public sealed class SystemApiBackEnd : ISystemApiBackEnd
    {
        public IReadOnlyPropertyBag GetBagForResource(IDiscoveryResource resource) => resource.Bag;
    }

    /// <summary>
    /// Stand-in: keeps content up to date with its resource and deploys changes to the resource.
    /// </summary>
    public abstract class SystemApiResourceChangeService
    {
        public void UpdateContent(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            UpdateContentFromBag(backEnd, content, bag, context);
        }

        public void ApplyChange(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context)
        {
            ApplyChangeToBag(backEnd, changeDescriptor, bag, context);
        }

        public bool SupportsChangeMode(ResourceChangeMode mode) => SupportsChangeModeForDeployment(mode);

        protected abstract void UpdateContentFromBag(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context);

        protected abstract void ApplyChangeToBag(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context);

        protected abstract bool SupportsChangeModeForDeployment(ResourceChangeMode mode);
    }

    /// <summary>
    /// Stand-in: context of a resource change.
    /// </summary>
    public interface IResourceChangeContext
    {
    }

    /// <summary>
    /// Stand-in: an empty resource change context.
    /// </summary>
    public sealed class ResourceChangeContext : IResourceChangeContext
    {
    }

    /// <summary>
    /// Stand-in: writes content from resources.
    /// </summary>
    public interface IDiscoveryModificationContext
    {
        void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value);

        void UpdateSymbolFromBag<T>(IReadOnlyPropertyBag bag, AttributeTag tag, DynamicPropertySymbol<T> symbol, ISystemModelContent content, Func<SysProperty, T> converter = null);
    }

    /// <summary>
    /// Stand-in: sets values on the content; a symbol is updated only when the bag has its tag.
    /// </summary>
    public sealed class DiscoveryModificationContext : IDiscoveryModificationContext
    {
        public void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value)
        {
            ((SystemModelContent)content).SetValue(symbol, value);
        }

        public void UpdateSymbolFromBag<T>(IReadOnlyPropertyBag bag, AttributeTag tag, DynamicPropertySymbol<T> symbol, ISystemModelContent content, Func<SysProperty, T> converter = null)
        {
            if (bag.TryGetProperty(tag, out var property))
            {
                SetValue(content, symbol, converter != null ? converter(property) : property.To<T>());
            }
        }
    }

    /// <summary>
    /// Stand-in: creates content for discovered resources of the tags it supports.
    /// </summary>
    public interface IDiscoveryCreationService<TBackEnd>
    {
        IEnumerable<string> SupportedTags { get; }

        void CreateContentForResource(TBackEnd backEnd, IDiscoveryResource resource, IDiscoveryCreationContext helper);
    }

    /// <summary>
    /// Stand-in: what a discovery creation service creates content through.
    /// </summary>
    public interface IDiscoveryCreationContext
    {
        ISystemModelContent GetControllerOfSystem();

        bool IsContentAssociated(ISystemModelContent content);

        void AssociateResourceWithExistingContent(IDiscoveryResource resource, ISystemModelContent content, string uniqueName);

        ISystemModelContent CreateContentForResource(IDiscoveryResource resource, XName catalogItemName, string uniqueName);

        void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value);
    }

    /// <summary>
    /// Stand-in: builds content from the catalog by item name into a system, records which
    /// content each resource is associated with, and has the system controller its caller sets.
    /// Content gets the unique name as its discovery address, and the resource's alias.
    /// </summary>
    public sealed class DiscoveryCreationContext : IDiscoveryCreationContext
    {
        private readonly Catalog _catalog;

        public DiscoveryCreationContext(HostSystem system, Catalog catalog)
        {
            System = system;
            _catalog = catalog;
        }

        public HostSystem System { get; }

        public ISystemModelContent Controller { get; set; }

        public List<SystemModelContent> CreatedContent { get; } = new List<SystemModelContent>();

        public List<KeyValuePair<IDiscoveryResource, ISystemModelContent>> Associations { get; } = new List<KeyValuePair<IDiscoveryResource, ISystemModelContent>>();

        public ISystemModelContent GetControllerOfSystem() => Controller;

        public bool IsContentAssociated(ISystemModelContent content) => Associations.Any(a => a.Value == content);

        public void AssociateResourceWithExistingContent(IDiscoveryResource resource, ISystemModelContent content, string uniqueName)
        {
            Associations.Add(new KeyValuePair<IDiscoveryResource, ISystemModelContent>(resource, content));
            SetValue(content, DiscoverySymbols.DiscoveryAddress, uniqueName);
        }

        public ISystemModelContent CreateContentForResource(IDiscoveryResource resource, XName catalogItemName, string uniqueName)
        {
            var content = _catalog.Build(catalogItemName, System);
            if (content == null)
            {
                return null;
            }

            CreatedContent.Add(content);
            AssociateResourceWithExistingContent(resource, content, uniqueName);
            if (resource.Bag.TryGetProperty(AttributeTag.DriverUserAlias0, out var alias))
            {
                SetValue(content, DiscoverySymbols.HardwareAlias, (string)alias);
            }

            return content;
        }

        public void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value)
        {
            ((SystemModelContent)content).SetValue(symbol, value);
        }
    }

    /// <summary>
    /// Stand-in: writing bags from changes.
    /// </summary>
    public static class PropertyBagChangeExtensions
    {
        /// <summary>
        /// Writes the symbol's value, the changed one or else the content's, to the bag under the
        /// tag; nothing when neither has a value.
        /// </summary>
        public static void UpdateBagFromChangeDescriptor<T>(this PropertyBag bag, AttributeTag tag, DynamicPropertySymbol<T> symbol, ResourceChangeDescriptor changeDescriptor, Func<T, SysProperty> converter, bool markAsChanged = false)
        {
            if (changeDescriptor.TryGetNewValue(symbol, out var value) || (changeDescriptor.Content != null && changeDescriptor.Content.TryGetValue(symbol, out value)))
            {
                bag.SetProperty(tag, converter(value), markAsChanged);
            }
        }
    }

    /// <summary>
    /// Stand-in: the host's discovery of this machine's resources: each creation service whose
    /// tags a resource has creates content for it, then every content associated with a
    /// resource is updated from its bag by the resource change services registered for its kind.
    /// The resources that it associated with no content go to the discovery manager.
    /// </summary>
    [Export]
    public sealed class LocalDiscovery
    {
        private readonly Catalog _catalog;
        private readonly LocalHardwareManager _localHardware;
        private readonly DiscoveryCatalog _discoveryCatalog;
        private readonly ProcessServiceRegistry _services;
        private readonly DiscoveryManager _discoveryManager;
        private readonly IEnumerable<IDiscoveryCreationService<ISystemApiBackEnd>> _creationServices;

        [ImportingConstructor]
        public LocalDiscovery(Catalog catalog, LocalHardwareManager localHardware, DiscoveryCatalog discoveryCatalog, ProcessServiceRegistry services, DiscoveryManager discoveryManager, [ImportMany] IEnumerable<IDiscoveryCreationService<ISystemApiBackEnd>> creationServices)
        {
            _catalog = catalog;
            _localHardware = localHardware;
            _discoveryCatalog = discoveryCatalog;
            _services = services;
            _discoveryManager = discoveryManager;
            _creationServices = creationServices;
        }

        public DiscoveryCreationContext Discover(HostSystem system, ISystemModelContent controller = null)
        {
            var context = new DiscoveryCreationContext(system, _catalog) { Controller = controller };
            var backEnd = new SystemApiBackEnd();
            var resources = _localHardware.Resources;
            foreach (var resource in resources)
            {
                foreach (var service in _creationServices.Where(s => s.SupportedTags.Intersect(resource.Tags).Any()))
                {
                    service.CreateContentForResource(backEnd, resource, context);
                }
            }

            var modification = new DiscoveryModificationContext();
            foreach (var association in context.Associations)
            {
                foreach (var service in _services.GetServices<SystemApiResourceChangeService>(association.Value))
                {
                    service.UpdateContent(backEnd, association.Value, backEnd.GetBagForResource(association.Key), modification);
                }
            }

            _discoveryCatalog.Content.AddRange(context.CreatedContent);
            _discoveryManager.UnassociatedResources.Clear();
            _discoveryManager.UnassociatedResources.UnionWith(resources.Except(context.Associations.Select(a => a.Key)));
            return context;
        }
    }
}

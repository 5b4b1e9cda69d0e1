// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Stand-in: registers a plug-in's services for kinds.
    /// </summary>
    public interface IProcessServiceBuilder
    {
        void Build(IProcessServiceBuilderHelper helper);
    }

    /// <summary>
    /// Stand-in: what a process service builder registers services with.
    /// </summary>
    public interface IProcessServiceBuilderHelper
    {
        void RegisterService<TService, TKind>(TService service)
            where TKind : HardwareKind;

        void RegisterSystemApiResourceChangeService<TKind>(SystemApiResourceChangeService service)
            where TKind : HardwareKind;

        void RegisterContextHelpService<TKind>(IContextHelpProcessService service)
            where TKind : HardwareKind;
    }

    /// <summary>
    /// Stand-in: exports a process service builder for the namespaces it serves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ProcessServiceBuilderAttribute : ExportAttribute
    {
        public ProcessServiceBuilderAttribute(params string[] namespaceNames)
            : base(typeof(IProcessServiceBuilder))
        {
            NamespaceNames = namespaceNames;
        }

        public string[] NamespaceNames { get; }
    }

    /// <summary>
    /// Stand-in: one registration of a service for a kind.
    /// </summary>
    public sealed class ServiceRegistration
    {
        public ServiceRegistration(Type serviceType, Type kindType, object service)
        {
            ServiceType = serviceType;
            KindType = kindType;
            Service = service;
        }

        public Type ServiceType { get; }

        public Type KindType { get; }

        public object Service { get; }

        public override string ToString() => ServiceType.Name + " for " + KindType.Name + ": " + Service.GetType().Name;
    }

    /// <summary>
    /// Stand-in: runs every exported builder and keeps its registrations; content finds the
    /// services registered for its kind and its base kinds, in registration order.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ProcessServiceRegistry : IProcessServiceBuilderHelper
    {
        private readonly List<ServiceRegistration> _registrations = new List<ServiceRegistration>();

        [ImportingConstructor]
        public ProcessServiceRegistry([ImportMany] IEnumerable<IProcessServiceBuilder> builders)
        {
            foreach (var builder in builders)
            {
                builder.Build(this);
            }
        }

        public IReadOnlyList<ServiceRegistration> Registrations => _registrations;

        public void RegisterService<TService, TKind>(TService service)
            where TKind : HardwareKind
        {
            _registrations.Add(new ServiceRegistration(typeof(TService), typeof(TKind), service));
        }

        public void RegisterSystemApiResourceChangeService<TKind>(SystemApiResourceChangeService service)
            where TKind : HardwareKind
        {
            RegisterService<SystemApiResourceChangeService, TKind>(service);
        }

        public void RegisterContextHelpService<TKind>(IContextHelpProcessService service)
            where TKind : HardwareKind
        {
            RegisterService<IContextHelpProcessService, TKind>(service);
        }

        public IEnumerable<TService> GetServices<TService>(ISystemModelContent content)
        {
            return _registrations
                .Where(r => r.ServiceType == typeof(TService) && content.Kind.Is(r.KindType))
                .Select(r => (TService)r.Service)
                .Distinct();
        }
    }
}

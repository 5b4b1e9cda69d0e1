using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemManagement.Internal;
using NationalInstruments.SystemModel;

namespace GpibPlugin.Tests
{
    /// <summary>
    /// The plug-in composed with the host stand-in, as the start composes it, with no local
    /// hardware unless a test adds some.
    /// </summary>
    internal sealed class TestHost : IDisposable
    {
        public TestHost()
        {
            Host = CompositionHost.Create(typeof(GpibSymbols).Assembly);
            Catalog = Host.GetSharedExportedValue<Catalog>();
            LocalHardware = Host.GetSharedExportedValue<LocalHardwareManager>();
            foreach (var resource in LocalHardware.Resources.ToList())
            {
                LocalHardware.Remove(resource);
            }

            System = new HostSystem(Catalog);
        }

        public CompositionHost Host { get; }

        public Catalog Catalog { get; }

        public LocalHardwareManager LocalHardware { get; }

        public HostSystem System { get; }

        public ProcessServiceRegistry Services => Host.GetSharedExportedValue<ProcessServiceRegistry>();

        public T Get<T>() => Host.GetSharedExportedValue<T>();

        public SystemModelContent Build(XName item, HostSystem system = null) => Catalog.Build(item, system ?? System);

        public T Service<T>(ISystemModelContent content) => Services.GetServices<T>(content).First();

        /// <summary>
        /// A resource with the given properties, tagged with its driver.
        /// </summary>
        public static DiscoveryResource Resource(params (AttributeTag Tag, SysProperty Value)[] properties)
        {
            var bag = new PropertyBag();
            foreach (var (tag, value) in properties)
            {
                bag[tag] = value;
            }

            return LocalHardwareManager.CreateResource(bag);
        }

        /// <summary>
        /// Puts the resources in the local hardware and runs local discovery over them, with the
        /// system controller given.
        /// </summary>
        public DiscoveryCreationContext Discover(ISystemModelContent controller, params DiscoveryResource[] resources)
        {
            foreach (var resource in resources)
            {
                LocalHardware.Add(resource);
            }

            return Get<LocalDiscovery>().Discover(System, controller);
        }

        /// <summary>
        /// A PXI embedded controller with its own GPIB connector, in a system.
        /// </summary>
        public static SystemModelContent EmbeddedController(HostSystem system)
        {
            var controller = new SystemModelContent(typeof(PxiEmbeddedControllerKind), "PXI controller");
            controller.AddChild(new SystemModelContent(typeof(GpibConnectorKind), "GPIB") { Direction = ConnectorDirection.Target });
            controller.PlaceIn(system);
            return controller;
        }

        /// <summary>
        /// The plug-in's resource text of a key.
        /// </summary>
        public static string Text(string key)
        {
            return new ResourceManager("NationalInstruments.Gpib.SystemDesign.Resources.LocalizedStrings", typeof(GpibSymbols).Assembly).GetString(key);
        }

        public static void WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(25);
            }

            if (!condition())
            {
                throw new TimeoutException("The condition did not come true.");
            }
        }

        public void Dispose() => Host.Dispose();
    }
}

/*
 * Composes the GPIB plug-in assembly into a composition host and prints its exports to the console
 * in numbered sections. The sections are: each catalog item built into a fresh system, the GPIB
 * hardware kinds with the symbols, schema and palette, the process service registrations, local
 * discovery under a desktop controller, and the network adapters the discovery agent reports. The
 * optional first argument loads the local hardware manager from a file before anything queries it.
 * The optional second argument names an address whose adapters are looked up and added to
 * "localhost". Main returns 1 only when that lookup or add fails, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using NationalInstruments.CommonModel;
using NationalInstruments.Composition;
using NationalInstruments.FoundationDeclarative;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemManagement.Internal;
using NationalInstruments.SystemModel;

namespace GpibHost
{
    /// <summary>
    /// The start: does the host's part with the host stand-in. It composes the plug-in, then
    /// prints the catalog, the palette and the service registrations, discovers the local
    /// hardware, lists the Ethernet adapters, and with an address adds the adapter there.
    /// Arguments: [local hardware file] [ENET address].
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Set once at the start of Main, before any call to Print, which dereferences it for every
        /// message descriptor value it meets.
        /// </summary>
        private static IMessageDescriptorTranslator _translator;

        private static int Main(string[] args)
        {
            // Disposing the host at the end of the using block covers both the normal return of 0
            // and the early return of 1.
            using (var host = CompositionHost.Create(Assembly.Load("NationalInstruments.Gpib.SystemDesign.Plugin")))
            {
                _translator = host.GetSharedExportedValue<IMessageDescriptorTranslator>();
                var localHardware = host.GetSharedExportedValue<LocalHardwareManager>();
                if (args.Length > 0)
                {
                    // Loaded before the catalog, discovery and the agent are used, so every later
                    // section works against the hardware in this file.
                    localHardware.Load(args[0]);
                }

                var catalog = host.GetSharedExportedValue<Catalog>();
                Console.WriteLine("== 1. Catalog");
                foreach (var item in catalog.Items)
                {
                    // Each item is built into its own new HostSystem, so content built for one
                    // item never shares a system with another.
                    Print(catalog.Build(item.Name, new HostSystem(catalog)), 1);
                }

                Console.WriteLine("== 2. Kinds, symbols, schema and palette");
                // Keeps only the kinds whose metadata type lies in a namespace starting with
                // "NationalInstruments.Gpib", compared ordinally, so kinds that other exports
                // contribute are not printed.
                foreach (var kind in host.GetExports<HardwareKind>().Where(k => ((Type)k.Metadata["KindType"]).Namespace.StartsWith("NationalInstruments.Gpib", StringComparison.Ordinal)))
                {
                    Console.WriteLine("  kind " + KindName.Of((Type)kind.Metadata["KindType"]) + ((bool)kind.Metadata["IsAbstract"] ? " (abstract)" : string.Empty));
                }

                Console.WriteLine("  symbols: " + string.Join(", ", host.GetSharedExportedValue<SymbolsExport>().Symbols));
                var schema = host.GetSharedExportedValue<NamespaceSchema>();
                Console.WriteLine($"  schema {schema.NamespaceName} {schema.Version}, oldest compatible {schema.OldestCompatibleVersion}, feature set '{schema.FeatureSetName}'");
                foreach (var entry in host.GetSharedExportedValue<Palette>().Entries)
                {
                    // The weight prints with four decimals; for example, 0.5 prints as "0.5000".
                    Console.WriteLine($"  palette {entry.Category.Name} {entry.Weight:0.0000} {entry.DisplayName}");
                }

                Console.WriteLine("== 3. Process service builders");
                var services = host.GetSharedExportedValue<ProcessServiceRegistry>();
                foreach (var registration in services.Registrations)
                {
                    Console.WriteLine("  " + registration);
                }

                Console.WriteLine("== 4. Local discovery");
                // Discovery gets a new system of its own, with the controller placed in it before
                // Discover runs. The discovery tests show that the controller decides placement: a
                // board without a slot number is created only under a desktop controller.
                var system = new HostSystem(catalog);
                var controller = new SystemModelContent(typeof(DeviceKind), "Desktop computer");
                controller.PlaceIn(system);
                var discovery = host.GetSharedExportedValue<LocalDiscovery>().Discover(system, controller);
                foreach (var content in discovery.CreatedContent)
                {
                    Print(content, 1);
                }

                Console.WriteLine("== 5. Ethernet GPIB adapters discovered but not added");
                var agent = host.GetSharedExportedValue<INetworkHardwareDiscovery>();
                agent.SubscribeToDiscoveryEvents();
                // Subscribing finishes in the background. This loop polls every 50 ms, up to 200
                // times (about 10 seconds), until the manager has a listener. If no listener
                // appears, the listing below goes ahead with whatever the agent holds by then.
                for (var wait = 0; wait < 200 && !localHardware.HasListeners; wait++)
                {
                    Thread.Sleep(50);
                }

                foreach (var adapter in agent.DiscoveredHardware)
                {
                    Console.WriteLine("  " + adapter.DisplayName);
                }

                if (args.Length > 1)
                {
                    Console.WriteLine("== 6. The adapter at " + args[1]);
                    try
                    {
                        // Result blocks and wraps any failure in an AggregateException, which the
                        // catch below handles. ToList enumerates the lookup once, so the same list
                        // is both printed and passed to the add.
                        var found = agent.GetHardwareAtAddressAsync(args[1], string.Empty, string.Empty).Result.ToList();
                        found.ForEach(adapter => Console.WriteLine("  found " + adapter.DisplayName));
                        foreach (var added in agent.AddHardwareToSystemAsync("localhost", found, string.Empty, string.Empty).Result)
                        {
                            // Each added item is printed through the same recursive Print as the
                            // catalog and discovery content.
                            Print((SystemModelContent)added, 1);
                        }
                    }
                    catch (AggregateException e)
                    {
                        // Only the first inner exception is reported. Returning here skips the
                        // unsubscribe below, but the using block still disposes the host.
                        Console.WriteLine("  " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                        return 1;
                    }
                }

                // The enet tests show that unsubscribing clears the agent's list and removes its
                // listener from the local hardware manager.
                agent.UnsubscribeFromDiscoveryEvents();
            }

            return 0;
        }

        /// <summary>
        /// Prints one line for the content, then one line per value indented two more spaces, then
        /// each child one level deeper. For example, at depth 1 the content line has two leading
        /// spaces, its values have four, and a child's line has four.
        /// </summary>
        private static void Print(SystemModelContent content, int depth)
        {
            var indent = new string(' ', depth * 2);
            // The bracketed part appears only when Direction is set, that is, on connectors. For
            // example, it reads " [Input, required, id X]", or " [Target, id X]" when the
            // connector is not required.
            var connector = content.Direction == null ? string.Empty : $" [{content.Direction}{(content.IsRequired ? ", required" : string.Empty)}, id {content.UniqueId}]";
            // The family and item parts are left out when null, and only the local name of the
            // catalog item's XName is printed.
            Console.WriteLine($"{indent}{content.Kind} '{content.Name}'{(content.ProductFamilyName == null ? string.Empty : " family '" + content.ProductFamilyName + "'")}{(content.CatalogItemName == null ? string.Empty : " item " + content.CatalogItemName.LocalName)}{connector}");
            // Sorting ordinally by local name gives the same value order on every run and in every
            // culture, whatever order the dictionary holds.
            foreach (var value in content.Values.OrderBy(v => v.Key.Name.LocalName, StringComparer.Ordinal))
            {
                // Message descriptors become their translated text; any other value prints through
                // its ToString in the interpolation below.
                var text = value.Value is MessageDescriptor message ? _translator.TranslateMessage(message) : value.Value;
                Console.WriteLine($"{indent}  {value.Key} = {text}");
            }

            foreach (var child in content.Children)
            {
                Print(child, depth + 1);
            }
        }
    }
}

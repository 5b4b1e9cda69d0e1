/*
 * Checks what the plugin assembly exports to the host. These are its hardware kinds, symbols and
 * namespace schema, its palette entries with their order and icons, and a translator that turns
 * message descriptors into resource text. Each test reads the exports through a disposable
 * TestHost.
 */
using System;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.FoundationDeclarative;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemModel;
using Xunit;
using ManagementProvider = NationalInstruments.Gpib.SystemDesign.SystemManagement.GpibErrorMessageProvider;

namespace GpibPlugin.Tests
{
    public class VocabularyTests
    {
        [Fact]
        public void KindsSymbolsAndSchemaAreExported()
        {
            using (var host = new TestHost())
            {
                // Exports are filtered to kinds whose type lives in the same assembly as
                // GpibSymbols. They are keyed by local kind name with the IsAbstract flag as the
                // value, and ToDictionary throws if two kinds share a local name.
                var kinds = host.Host.GetExports<HardwareKind>()
                    .Where(k => ((Type)k.Metadata["KindType"]).Assembly == typeof(GpibSymbols).Assembly)
                    .ToDictionary(k => KindName.Of((Type)k.Metadata["KindType"]).LocalName, k => (bool)k.Metadata["IsAbstract"]);
                Assert.Equal(10, kinds.Count);
                // Only the ENET device definition kind may be abstract; every other kind must be
                // concrete.
                Assert.Equal(new[] { "GPIBEnetDeviceDefinition" }, kinds.Where(k => k.Value).Select(k => k.Key));

                var symbols = host.Get<SymbolsExport>().Symbols.ToList();
                Assert.IsType<GpibSymbols>(host.Get<SymbolsExport>());
                // Names are counted after Distinct, so repeated symbols do not change the count.
                Assert.Equal(16, symbols.Select(s => s.Name).Distinct().Count());
                // Every symbol must share the schema's namespace, which is checked just below.
                Assert.All(symbols, s => Assert.Equal("http://www.ni.com/Gpib/SystemModel", s.Name.NamespaceName));

                var schema = host.Get<NamespaceSchema>();
                Assert.Equal("http://www.ni.com/Gpib/SystemModel", schema.NamespaceName);
                // The versions are compared as parsed values, not as strings.
                Assert.Equal(VersionExtensions.Parse("19.5.0f0"), schema.Version);
                Assert.Equal(VersionExtensions.Parse("17.5.0d77"), schema.OldestCompatibleVersion);
                Assert.Equal(TestHost.Text("GpibSystemModelFeatureName"), schema.FeatureSetName);
            }
        }

        [Fact]
        public void PaletteListsTheTwelveBoardsByCategoryAndWeight()
        {
            using (var host = new TestHost())
            {
                var entries = host.Get<Palette>().Entries.ToList();
                Assert.Equal(12, entries.Count);
                // Exactly one entry may be in the PXI category, and it must be backed by the PXI
                // catalog item type.
                var pxi = Assert.Single(entries, e => e.Category == typeof(PxiGPIBPaletteCategory));
                Assert.Equal(typeof(GpibPxiCatalogItem), pxi.CatalogItemType);
                var desktop = entries.Where(e => e.Category == typeof(DesktopGPIBPaletteCategory)).ToList();
                Assert.Equal(11, desktop.Count);
                // OrderBy is stable, so this holds only if the desktop entries already come in
                // weight order, with ties kept in their listed order.
                Assert.Equal(desktop.OrderBy(e => e.Weight).Select(e => e.DisplayName), desktop.Select(e => e.DisplayName));
                Assert.Equal("NI PCI-GPIB", desktop.First().DisplayName);
                Assert.Equal("NI GPIB-ENET/1000", desktop.Last().DisplayName);
                Assert.Equal("NI PXI-GPIB", pxi.DisplayName);
                // Every icon path of every entry must load as a resource.
                Assert.All(entries.SelectMany(e => e.IconPaths), path => Assert.NotNull(ResourceHelpers.LoadResource(path)));
            }
        }

        [Fact]
        public void TranslatorTurnsEveryMessageDescriptorIntoItsText()
        {
            using (var host = new TestHost())
            {
                var translator = host.Get<IMessageDescriptorTranslator>();
                var descriptors = new[]
                {
                    GpibErrorMessageProvider.CounterfeitErrorMessage0,
                    GpibErrorMessageProvider.CounterfeitErrorMessage1,
                    GpibErrorMessageProvider.CounterfeitErrorMessage2,
                    GpibErrorMessageProvider.EndOfLifeErrorMessage,
                };
                // Each translation must equal the resource text looked up by the descriptor's
                // MessageKey.
                Assert.Equal(descriptors.Select(d => TestHost.Text(d.MessageKey)), descriptors.Select(translator.TranslateMessage));
                // The four descriptors must give four different texts, so no two share a key.
                Assert.Equal(4, descriptors.Select(translator.TranslateMessage).Distinct().Count());
                // The descriptor reached through the ManagementProvider alias must translate to
                // the same text as the one from the design-side provider.
                Assert.Equal(translator.TranslateMessage(GpibErrorMessageProvider.CounterfeitErrorMessage1), translator.TranslateMessage(ManagementProvider.CounterfeitErrorMessage1));
            }
        }
    }
}

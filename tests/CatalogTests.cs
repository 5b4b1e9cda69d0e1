using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace GpibPlugin.Tests
{
    public class CatalogTests
    {
        [Fact]
        public void EveryCatalogItemBuildsARootWithItsGpibInterface()
        {
            using (var host = new TestHost())
            {
                var items = host.Catalog.Items.ToList();
                Assert.Equal(12, items.Count);
                foreach (var item in items)
                {
                    var root = host.Build(item.Name);
                    Assert.Equal(item.KindType, root.Kind.KindType);
                    Assert.Equal(KindName.Of(item.KindType), root.Kind.Name);
                    var gpib = Assert.Single(root.Children, c => c.IsKind<GpibConnectorKind>());
                    Assert.Equal(ConnectorDirection.Target, gpib.Direction);
                    Assert.True(gpib.IsConnectorDownstream());
                    Assert.Equal((int)ResetModes.All, root.GetValue(DiscoverySymbols.SupportedResetModes));
                    Assert.Equal((int)SelfTestModes.Device, root.GetValue(DiscoverySymbols.SupportedSelfTestModes));
                }
            }
        }
    }
}

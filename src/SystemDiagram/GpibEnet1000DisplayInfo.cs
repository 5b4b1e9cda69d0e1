/*
 * Supplies palette display information for GpibEnet1000CatalogItem under the desktop GPIB palette
 * category. The class body is empty, so everything it contributes comes from the attribute
 * arguments and the generic base type, and any change to its name, icons or weight is made in the
 * attribute.
 */
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Uses the same ethernet icon files as the Enet100 entry. Its weight of 0.0011 is the top of
    /// the 0.0001-spaced sequence these GPIB display infos use, one step above Enet100's 0.001.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibEnet1000DisplayInfo), typeof(GpibEnet1000CatalogItem), DisplayNameResourceKey = "GpibDisplayName_Enet1000", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibetherneticonview_160x160.xml", Weight = 0.0011)]
    public class GpibEnet1000DisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

/*
 * Supplies palette display information for GpibEnet100CatalogItem in the desktop GPIB palette
 * category. The empty class body leaves every setting to the attribute and the generic base, so
 * changing how it is shown means editing the attribute arguments.
 */
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// The icons are 16x16 for small, 40x40 for palette, large and parts view, and 160x160 for icon
    /// view. Its weight of 0.001 sits one 0.0001 step below the Enet1000 entry.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibEnet100DisplayInfo), typeof(GpibEnet100CatalogItem), DisplayNameResourceKey = "GpibDisplayName_Enet100", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibethernet_40x40.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibetherneticonview_160x160.xml", Weight = 0.001)]
    public class GpibEnet100DisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

/*
 * Supplies palette display information for GpibExpressCardCatalogItem under the desktop GPIB
 * palette category. The class itself is empty, so the attribute arguments and the generic base
 * type carry all of its settings.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Uses the module icon set: 16x16 for small, 40x40 for palette, and 24x24 for large,
    /// parts-view and icon-view images. Its weight of 0.0006 falls between the PXI entry's 0.0005
    /// and the UsbB entry's 0.0007.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibExpressCardDisplayInfo), typeof(GpibExpressCardCatalogItem), DisplayNameResourceKey = "GpibDisplayName_ExpressCard", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0006)]
    public class GpibExpressCardDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

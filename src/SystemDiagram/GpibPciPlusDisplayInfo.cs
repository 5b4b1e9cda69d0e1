/*
 * Supplies palette display information for GpibPciPlusCatalogItem under the desktop GPIB palette
 * category. All of its behavior is set by the attribute arguments and the generic base, since the
 * class body declares nothing.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Its weight of 0.0001 is one step above the Pci entry's 0d. It uses the module icons: 16x16
    /// small, 40x40 palette, and 24x24 for the rest.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPciPlusDisplayInfo), typeof(GpibPciPlusCatalogItem), DisplayNameResourceKey = "GpibDisplayName_PciPlus", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0001)]
    public class GpibPciPlusDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

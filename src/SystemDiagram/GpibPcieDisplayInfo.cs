/*
 * Supplies palette display information for GpibPcieCatalogItem under the desktop GPIB palette
 * category. The class is empty, so the attribute arguments and the generic base type define
 * everything it provides.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Its weight of 0.0002 places it between PciPlus's 0.0001 and PciePlus's 0.0003. Its icons
    /// match the other module entries exactly.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPcieDisplayInfo), typeof(GpibPcieCatalogItem), DisplayNameResourceKey = "GpibDisplayName_Pcie", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0002)]
    public class GpibPcieDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

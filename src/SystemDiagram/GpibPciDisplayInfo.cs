/*
 * Supplies palette display information for GpibPciCatalogItem under the desktop GPIB palette
 * category. With no members of its own, the class relies on the attribute arguments and the
 * generic base for everything it contributes.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Its weight of 0d is the lowest among these GPIB display infos, which climb in 0.0001 steps
    /// up to 0.0011. Its icons follow the module set, with 24x24 large, parts-view and icon-view
    /// images.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPciDisplayInfo), typeof(GpibPciCatalogItem), DisplayNameResourceKey = "GpibDisplayName_Pci", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0d)]
    public class GpibPciDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

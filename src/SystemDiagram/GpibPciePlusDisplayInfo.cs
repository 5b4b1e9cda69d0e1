/*
 * Supplies palette display information for GpibPciePlusCatalogItem under the desktop GPIB palette
 * category. Since the class declares no members, its settings live only in the attribute arguments
 * and the generic base type.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Its weight of 0.0003 is one step above Pcie and one below Mezzanine. It uses the module icon
    /// set with 24x24 large, parts-view and icon-view images.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPciePlusDisplayInfo), typeof(GpibPciePlusCatalogItem), DisplayNameResourceKey = "GpibDisplayName_PciePlus", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0003)]
    public class GpibPciePlusDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

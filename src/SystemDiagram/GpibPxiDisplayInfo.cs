/*
 * Supplies palette display information for GpibPxiCatalogItem. Unlike the other GPIB entries here,
 * its generic base names PxiGPIBPaletteCategory rather than the desktop category, so it is grouped
 * with PXI items.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Uses the same module icon files as the PCI-family entries. Its weight of 0.0005 sits between
    /// Mezzanine's 0.0004 and ExpressCard's 0.0006.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPxiDisplayInfo), typeof(GpibPxiCatalogItem), DisplayNameResourceKey = "GpibDisplayName_Pxi", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0005)]
    public class GpibPxiDisplayInfo : DisplayInfoExport<PxiGPIBPaletteCategory>
    {
    }
}

/*
 * Supplies palette display information for GpibPciMezzanineCatalogItem under the desktop GPIB
 * palette category. The empty class leaves its display name key, icon paths and weight to the
 * attribute, and its category to the generic base type.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Shares the module icon set with the other PCI-family entries. Its weight of 0.0004 lies one
    /// step above PciePlus's 0.0003 and one below Pxi's 0.0005.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibPciMezzanineDisplayInfo), typeof(GpibPciMezzanineCatalogItem), DisplayNameResourceKey = "GpibDisplayName_PciMezzanine", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibmodule_24x24.xml", Weight = 0.0004)]
    public class GpibPciMezzanineDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

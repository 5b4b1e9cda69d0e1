/*
 * Supplies palette display information for GpibUsbHsCatalogItem under the desktop GPIB palette
 * category. With nothing declared in the class, its display name key, icons and weight come from
 * the attribute, and its category comes from the generic base.
 */
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Shares every icon path with the UsbB and UsbHsPlus entries. Its weight of 0.0008 sits one
    /// 0.0001 step between those two entries' weights.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibUsbHsDisplayInfo), typeof(GpibUsbHsCatalogItem), DisplayNameResourceKey = "GpibDisplayName_UsbHs", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterfaceiconview_160x160.xml", Weight = 0.0008)]
    public class GpibUsbHsDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

/*
 * Supplies palette display information for GpibUsbHsPlusCatalogItem under the desktop GPIB palette
 * category. The empty class body means the attribute arguments and the generic base type alone
 * determine what it contributes.
 */
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Uses the USB interface icons with a 160x160 icon-view image. Its weight of 0.0009 is one
    /// step below the Enet100 entry's 0.001, which continues the same 0.0001 spacing.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibUsbHsPlusDisplayInfo), typeof(GpibUsbHsPlusCatalogItem), DisplayNameResourceKey = "GpibDisplayName_UsbHsPlus", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterfaceiconview_160x160.xml", Weight = 0.0009)]
    public class GpibUsbHsPlusDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

/*
 * Supplies palette display information for GpibUsbBCatalogItem under the desktop GPIB palette
 * category. The class is empty, so the attribute arguments and the generic base type hold every
 * setting it contributes.
 */
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Uses the USB interface icon set: 40x40 for palette, large and parts view, and a 160x160
    /// icon-view image, unlike the module set's 24x24 images. Its weight is 0.0007.
    /// </summary>
    [ExportDisplayInfo(typeof(GpibUsbBDisplayInfo), typeof(GpibUsbBCatalogItem), DisplayNameResourceKey = "GpibDisplayName_UsbB", SmallIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_16x16.xml", PaletteIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", LargeIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", PartsViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterface_40x40.xml", IconViewIconPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/gpibusbinterfaceiconview_160x160.xml", Weight = 0.0007)]
    public class GpibUsbBDisplayInfo : DisplayInfoExport<DesktopGPIBPaletteCategory>
    {
    }
}

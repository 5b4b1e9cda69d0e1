/*
 * Registers the module kind for the ExpressCard catalog item; it derives directly from
 * DesktopModuleKind, not from GpibDesktopModuleKind.
 */
using NationalInstruments.Desktop.SystemModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibExpressCardModuleKind))]
    public class GpibExpressCardModuleKind : DesktopModuleKind
    {
        public static readonly KindName Name = KindName.Get("GPIBExpressCardModuleDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

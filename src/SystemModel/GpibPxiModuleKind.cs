/*
 * Registers the PXI module kind that the PXI GPIB catalog item builds its root against; it derives
 * from PxiModuleKind.
 */
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportKind(typeof(GpibPxiModuleKind))]
    public class GpibPxiModuleKind : PxiModuleKind
    {
        public static readonly KindName Name = KindName.Get("GPIBPxiModuleDefinition", "http://www.ni.com/Gpib/SystemModel");
    }
}

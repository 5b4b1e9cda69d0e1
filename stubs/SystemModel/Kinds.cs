// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemModel
{
    /// <summary>
    /// Stand-in: root of the kinds of hardware content.
    /// </summary>
    public abstract class HardwareKind
    {
    }

    /// <summary>
    /// Stand-in: kind of standalone devices.
    /// </summary>
    public class DeviceKind : HardwareKind
    {
    }

    /// <summary>
    /// Stand-in: kind of modules that plug into a slot.
    /// </summary>
    public class ModuleKind : HardwareKind
    {
    }

    /// <summary>
    /// Stand-in: kind of connectors.
    /// </summary>
    [ExportKind(typeof(ConnectorKind), IsAbstract = true)]
    public class ConnectorKind : HardwareKind
    {
        public static readonly KindName Name = KindName.Get("Connector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }

    /// <summary>
    /// Stand-in: kind of GPIB connectors.
    /// </summary>
    [ExportKind(typeof(GpibConnectorKind))]
    public class GpibConnectorKind : ConnectorKind
    {
        public static new readonly KindName Name = KindName.Get("GpibConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }

    /// <summary>
    /// Stand-in: kind of Ethernet ports.
    /// </summary>
    [ExportKind(typeof(EthernetConnectorKind))]
    public class EthernetConnectorKind : ConnectorKind
    {
        public static new readonly KindName Name = KindName.Get("EthernetConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }

    /// <summary>
    /// Stand-in: kind of slot connectors, such as a module's PXI connector.
    /// </summary>
    [ExportKind(typeof(SlotConnectorKind))]
    public class SlotConnectorKind : ConnectorKind
    {
        public static new readonly KindName Name = KindName.Get("SlotConnector", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }
}

namespace NationalInstruments.Desktop.SystemModel
{
    /// <summary>
    /// Stand-in: kind of modules that plug into a desktop computer.
    /// </summary>
    public class DesktopModuleKind : NationalInstruments.SystemModel.ModuleKind
    {
    }
}

namespace NationalInstruments.Pxi.SystemModel
{
    /// <summary>
    /// Stand-in: kind of modules that plug into a PXI chassis.
    /// </summary>
    public class PxiModuleKind : NationalInstruments.SystemModel.ModuleKind
    {
    }

    /// <summary>
    /// Stand-in: kind of a PXI chassis' embedded controller.
    /// </summary>
    [ExportKind(typeof(PxiEmbeddedControllerKind))]
    public class PxiEmbeddedControllerKind : NationalInstruments.SystemModel.HardwareKind
    {
        public static readonly KindName Name = KindName.Get("PxiEmbeddedController", "http://www.ni.com/SystemDesigner/Common/SystemModel");
    }
}

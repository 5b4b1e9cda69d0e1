/*
 * Registers GPIB hardware with the process's system management services. One
 * GpibSystemApiResourceChangeService is built and registered as the System API resource change
 * service for each of six GPIB content kinds. The class is exported as a MEF part with a shared
 * creation policy.
 */
using NationalInstruments.Gpib.SystemDesign.SystemManagement;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemModel;
using NationalInstruments.Gpib.SystemDesign.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// Service builder used to build system management services.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ProcessServiceBuilder("http://www.ni.com/Gpib/SystemModel",
        "http://www.ni.com/SystemDesigner/Common/SystemModel")]
    internal class GpibSystemManagementServiceBuilder : IProcessServiceBuilder
    {
        #region Methods

        /// <inheritdoc />
        public void Build(IProcessServiceBuilderHelper helper)
        {
            // SystemApi
            var resourceChangeService = new GpibSystemApiResourceChangeService();
            // Every kind gets this same instance; the service keeps no instance fields, only
            // static mapping tables.
            helper.RegisterSystemApiResourceChangeService<GpibDesktopModuleKind>(resourceChangeService);
            helper.RegisterSystemApiResourceChangeService<GpibPxiModuleKind>(resourceChangeService);
            helper.RegisterSystemApiResourceChangeService<GpibUsbDeviceKind>(resourceChangeService);
            helper.RegisterSystemApiResourceChangeService<GpibEnet1000DeviceKind>(resourceChangeService);
            helper.RegisterSystemApiResourceChangeService<GpibExpressCardModuleKind>(resourceChangeService);
            // Connectors are registered too because the service treats them specially, for example
            // reading the alias and serial number and, under a PXI embedded controller, the
            // driver-installed flag.
            helper.RegisterSystemApiResourceChangeService<GpibConnectorKind>(resourceChangeService);
        }

        #endregion
    }
}

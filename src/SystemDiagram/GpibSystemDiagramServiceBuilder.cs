/*
 * Registers the GPIB system diagram services with the process service builder helper. Connector
 * kinds get their own configuration command service plus the shared required software service.
 * Desktop, PXI, USB, ExpressCard and Enet interface kinds each get the same four instances: the
 * interface command service, the alias display service, the required software service, and a
 * context help service. That help service names its domain from the content's model name. The Enet
 * kind then receives a second, Enet-specific command content service.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Gpib.SystemDesign.SystemManagement;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    /// <summary>
    /// A Shared creation policy makes the composition container hand out a single instance of this
    /// builder.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ProcessServiceBuilder("http://www.ni.com/Gpib/SystemModel", "http://www.ni.com/SystemDesigner/Common/SystemModel")]
    internal class GpibSystemDiagramServiceBuilder : IProcessServiceBuilder
    {
        public void Build(IProcessServiceBuilderHelper helper)
        {
            // One required software service instance is reused for the connector kind and all five
            // interface kinds.
            var driverService = new GpibRequiredSoftwareService();

            helper.RegisterService<CommandContentService, GpibConnectorKind>(new GpibConnectorConfigurationCommandContentService());
            helper.RegisterService<RequiredSoftwareService, GpibConnectorKind>(driverService);

            var commandService = new GpibInterfaceCommandContentService();
            var displayService = new GpibInterfaceHardwareAliasDisplayService();

            // The lambda ignores the incoming domain and derives it from the content's model name
            // instead.
            var gpibHardwareContextHelpService = new ContextHelpProcessService((domain, content) => GetGpibHardwareContextHelpDomainName(content), "Model");

            RegisterGpibInterfaceServices<GpibDesktopModuleKind>(helper, commandService, displayService, driverService, gpibHardwareContextHelpService);
            RegisterGpibInterfaceServices<GpibPxiModuleKind>(helper, commandService, displayService, driverService, gpibHardwareContextHelpService);
            RegisterGpibInterfaceServices<GpibUsbDeviceKind>(helper, commandService, displayService, driverService, gpibHardwareContextHelpService);
            RegisterGpibInterfaceServices<GpibExpressCardModuleKind>(helper, commandService, displayService, driverService, gpibHardwareContextHelpService);
            RegisterGpibInterfaceServices<GpibEnetDeviceKind>(helper, commandService, displayService, driverService, gpibHardwareContextHelpService);
            // This is a second CommandContentService registration for GpibEnetDeviceKind, made
            // after the shared interface registration for the same kind.
            helper.RegisterService<CommandContentService, GpibEnetDeviceKind>(new GpibEnetCommandContentService());
        }

        private static string GetGpibHardwareContextHelpDomainName(ISystemModelContent content)
        {
            // For example, a model name "A/B" yields the domain "A-B". A null model name gives an
            // empty string instead of throwing.
            return content.GetModelName()?.Replace('/', '-') ?? string.Empty;
        }

        /// <summary>
        /// Registers the four passed services against TKind. Callers pass shared instances, so
        /// every kind registered this way uses the same objects.
        /// </summary>
        private static void RegisterGpibInterfaceServices<TKind>(IProcessServiceBuilderHelper helper, CommandContentService commandService, HardwareAliasDisplayService displayService, RequiredSoftwareService driverService, IContextHelpProcessService contextHelpService)
            where TKind : HardwareKind
        {
            helper.RegisterService<CommandContentService, TKind>(commandService);
            helper.RegisterService<HardwareAliasDisplayService, TKind>(displayService);
            helper.RegisterService<RequiredSoftwareService, TKind>(driverService);
            helper.RegisterContextHelpService<TKind>(contextHelpService);
        }
    }
}

/*
 * Turns discovered resources into system model content for GPIB hardware, as a shared exported
 * discovery service. For each resource it reads the back end's property bag and looks up the
 * hardware identifier, first in the numeric table and then in the name table. PCI entries may be
 * embedded in a PXI controller, so they go through slot and controller checks; every other entry
 * creates a catalog item named by its ShortName in the GPIB namespace. Each path ends by
 * associating the resource with a GPIB connector, either on new content or on the PXI embedded
 * controller, and setting that connector's reset and self-test modes.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using NationalInstruments.Utility;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// Discovery Service for GPIB devices.
    /// </summary>
    [Export(typeof(IDiscoveryCreationService<ISystemApiBackEnd>))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExportMetadata("SupportedTags", new string[] { "ni-488.2", "nisyscfg", "ni-pxi" })]
    internal sealed class GpibDiscoveryCreationService : IDiscoveryCreationService<ISystemApiBackEnd>
    {
        /// <inheritdoc />
        public IEnumerable<string> SupportedTags
        {
            // Matches the SupportedTags export metadata on the class; a new array is built on
            // every get, so callers never share one instance.
            get { return new string[] { "ni-488.2", "nisyscfg", "ni-pxi" }; }
        }

        /// <summary>
        /// Creates the content in the importing SystemModel for resources supported by this service.
        /// </summary>
        /// <param name="backEnd">The backend that can be queried for properties from the resources during content creation.</param>
        /// <param name="resource">The import resource from which we are creating new content.</param>
        /// <param name="helper">The helper that can create content in the model.</param>
        public void CreateContentForResource(ISystemApiBackEnd backEnd, IDiscoveryResource resource, IDiscoveryCreationContext helper)
        {
            var bag = backEnd.GetBagForResource(resource);
            // A resource with no bag, or with a hardware identifier found in neither table, is
            // skipped and creates nothing.
            if (bag == null)
            {
                return;
            }

            IGpibHardwareInfo gpibHardwareInfo;
            if (!TryGetGpibHardwareInfo(bag, out gpibHardwareInfo))
            {
                return;
            }

            CreateContentForResource(resource, helper, bag, gpibHardwareInfo);
        }

        private static bool TryGetGpibHardwareInfo(IReadOnlyPropertyBag bag, out IGpibHardwareInfo gpibHardwareInfo)
        {
            gpibHardwareInfo = null;
            var hardwareIdentifier = bag.GetHardwareIdentifier();

            if (hardwareIdentifier == null)
            {
                return false;
            }

            // If the numeric lookup fails, the name lookup overwrites the out value, so it is null
            // when both lookups fail.
            return GpibConstants.GpibHardwareByNumericInfo.TryGetValue(hardwareIdentifier, out gpibHardwareInfo) ||
                   GpibConstants.GpibHardwareByNameInfo.TryGetValue(hardwareIdentifier, out gpibHardwareInfo);
        }

        private static void CreateContentForResource(IDiscoveryResource resource, IDiscoveryCreationContext context, IReadOnlyPropertyBag bag, IGpibHardwareInfo gpibHardwareInfo)
        {
            // Only the PCI kind can be the GPIB built into a PXI embedded controller, so only it
            // needs the slot and controller checks.
            if (gpibHardwareInfo is GpibPciInfo)
            {
                HandlePciGpib(resource, context, bag, gpibHardwareInfo);
            }
            else
            {
                var gpibHardwareName = XName.Get(gpibHardwareInfo.ShortName, GpibSystemModelNamespaceSchema.ParsableNamespaceName);
                CreateGpibHardware(resource, context, bag, gpibHardwareName);
            }
        }

        private static void HandlePciGpib(IDiscoveryResource resource, IDiscoveryCreationContext context, IReadOnlyPropertyBag bag, IGpibHardwareInfo hardwareInfo)
        {
            // A missing slot reads as -1 and, like slots 0 and 1, falls through to the controller
            // check; slot 3, for example, creates the PXI catalog item.
            int slotNumber = bag.GetPropertyOrDefault(AttributeTag.SlotNumber, -1);
            if (slotNumber > 1)
            {
                CreateGpibHardware(resource, context, bag, GpibPxiCatalogItem.Name);
                return;
            }

            var controller = context.GetControllerOfSystem();
            // Without a system controller there is nothing to attach to, so no content is created.
            if (controller == null)
            {
                return;
            }

            // In a disconnected pxi system, the embedded gpib may exist if we have a PXIe chassis
            if (controller.IsKind<PxiEmbeddedControllerKind>())
            {
                // For an embedded controller the existing GPIB connector is reused instead of
                // creating new hardware content.
                AssociateResourceWithGpibConnector(controller, resource, context, bag);
            }
            else
            {
                var gpibHardwareName = XName.Get(hardwareInfo.ShortName, GpibSystemModelNamespaceSchema.ParsableNamespaceName);
                CreateGpibHardware(resource, context, bag, gpibHardwareName);
            }
        }

        private static void AssociateResourceWithGpibConnector(ISystemModelContent contentWithGpibConnector, IDiscoveryResource resource, IDiscoveryCreationContext context, IReadOnlyPropertyBag bag)
        {
            // Only the first GPIB connector among the content and its descendants is used.
            var gpibConnectorContent = contentWithGpibConnector.SelfAndDescendantContent.OfKind<GpibConnectorKind>().FirstOrDefault();
            // Skipping an already associated connector keeps a second resource from claiming the
            // same connector.
            if (gpibConnectorContent == null || context.IsContentAssociated(gpibConnectorContent))
            {
                // not suitable for association or already associated
                return;
            }

            // The association name is the discovery address unique name plus a suffix, so "GPIB0"
            // becomes "GPIB0-GPIBConnector".
            context.AssociateResourceWithExistingContent(resource, gpibConnectorContent, bag.GetDiscoveryAddressItemUniqueName() + "-GPIBConnector");
            
            // The casts store the enum values as ints on the connector, so it advertises write
            // reset and execute self test.
            context.SetValue(gpibConnectorContent, DiscoverySymbols.SupportedResetModes, (int) ResetModes.Write);
            context.SetValue(gpibConnectorContent, DiscoverySymbols.SupportedSelfTestModes, (int)SelfTestModes.Execute);

            // Only the embedded controller path copies the hardware identifier from the bag onto
            // the connector; content built by CreateGpibHardware does not get it here.
            if (contentWithGpibConnector.IsKind<PxiEmbeddedControllerKind>())
            {
                context.SetValue(gpibConnectorContent, NationalInstruments.SystemModel.Symbols.HardwareIdentifier, bag.GetHardwareIdentifier());
            }
        }

        private static void CreateGpibHardware(IDiscoveryResource resource, IDiscoveryCreationContext context, IReadOnlyPropertyBag bag, System.Xml.Linq.XName catalogItemName)
        {
            ISystemModelContent content = context.CreateContentForResource(resource, catalogItemName, bag.GetDiscoveryAddressItemUniqueName());
            // Null means the context created no content, so no connector association is attempted.
            if (content != null)
            {
                AssociateResourceWithGpibConnector(content, resource, context, bag);
            }
        }
    }
}

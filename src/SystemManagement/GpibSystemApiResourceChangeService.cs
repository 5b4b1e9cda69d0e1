using NationalInstruments.CommonModel;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using System;
using System.Collections.Generic;
using System.Net;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// System Manager Services for GPIB SystemDefinition
    /// </summary>
    internal class GpibSystemApiResourceChangeService : SystemApiResourceChangeService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GpibSystemApiResourceChangeService"/> class.
        /// </summary>
        public GpibSystemApiResourceChangeService()
            : base()
        {
        }

        #region Mapping Data

        /// <summary>
        /// Bit mask tested against the operational state reported in the property bag; only this
        /// bit is checked, not the whole value.
        /// </summary>
        private const uint HardwareNotGenuineStateFlag = 512u;

        private static readonly Dictionary<AttributeTag, DynamicPropertySymbol<int>> _gpibTagToSymbolMapTypeInt = new() {  { AttributeTag.GpibPrimary       , GpibSymbols.PrimaryAddress   },
                                                                                                                           { AttributeTag.GpibSecondary     , GpibSymbols.SecondaryAddress },
                                                                                                                        };

        private static readonly Dictionary<AttributeTag, DynamicPropertySymbol<bool>> _gpibTagToSymbolMapTypeBoolean = new() {  { GpibCustomTags.SystemController          , GpibSymbols.SystemController           },
                                                                                                                                { GpibCustomTags.AutoPolling                 , GpibSymbols.AutoPolling                },
                                                                                                                                { GpibCustomTags.SendEoiAtEndOfWrite         , GpibSymbols.SendEoiAtEndOfWrite        },
                                                                                                                                { GpibCustomTags.TerminateReadOnEos          , GpibSymbols.TerminateReadOnEos         },
                                                                                                                                { GpibCustomTags.EightBitEosCompare          , GpibSymbols.EightBitEosCompare         },
                                                                                                                                { GpibCustomTags.SetEoiWithEosOnWrite        , GpibSymbols.SetEoiWithEosOnWrite       },
                                                                                                                                { GpibCustomTags.AssertRenWhenSystemController, GpibSymbols.AssertRenWhenSystemController},
                                                                                                                             };

        private static readonly Dictionary<AttributeTag, DynamicPropertySymbol<uint>> _gpibTagToSymbolMapTypeUInt = new() {  { GpibCustomTags.IoTimeout            , GpibSymbols.IoTimeout            },
                                                                                                                            { GpibCustomTags.EosByte               , GpibSymbols.EosByte              },
                                                                                                                            { GpibCustomTags.Hs488CableLength      , GpibSymbols.Hs488CableLength     },
                                                                                                                            { GpibCustomTags.ParallelPollDuration  , GpibSymbols.ParallelPollDuration },
                                                                                                                            { GpibCustomTags.BusTiming             , GpibSymbols.BusTiming            },
                                                                                                                      };

        #endregion

        #region Overrides Methods

        /// <inheritdoc/>
        protected override void UpdateContentFromBag(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            // The counterfeit check runs first so that a not-genuine board never receives the
            // address, timeout and bus option values from the bag.
            if (TryGetCounterfeitErrorMessage(bag, out var counterfeitMessageDescriptor))
            {
                UpdateContentForCounterfeitHardware(content, context, counterfeitMessageDescriptor);
            }
            else
            {
                UpdateContentForGenuineHardware(content, context, bag);
            }
        }

        /// <inheritdoc/>
        protected override void ApplyChangeToBag(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context)
        {
            if (changeDescriptor.Mode == ResourceChangeMode.Create)
            {
                // Clear and initialize the bag with values necessary for creation.  It contains properties for all hardware
                // we're modifying. When creating new hardware it's possible that we will find existing NI-488.2 data for the
                // hardware, which in this case is just garbage left over that will have an adverse affect on initial hardware
                // detection.  Since we don't want the bag to contain the old data, we clear the bag before modifying.
                bag.Clear();

                // Mark the object as providing GPIB
                bag[AttributeTag.ProvidesBusType] = (uint)BusType.Gpib;

                if (changeDescriptor.Content.IsKind<GpibEnet1000DeviceKind>())
                {
                    // we need to create a GPIB target
                    bag[AttributeTag.ConnectsToBusType] = (uint)BusType.Enet;
                    // Creation clears the bag first, so the network device is marked as a device
                    // again here.
                    bag[AttributeTag.ItemIsDevice] = true;
                    // Only the ENET device carries a hostname at creation; other kinds start with
                    // just the bus flags.
                    bag.UpdateBagFromChangeDescriptor(AttributeTag.TcpPrimaryHostname, GpibSymbols.EnetHostname, changeDescriptor, x => x);
                }
            }
            else
            {
                // In the case of a downgrade or reset we need to update all of the contents from the existing data in the bag.  Because we
                // update the bag with values from the old content we do not need to clear it beforehand.
                var markDataAsChanged = changeDescriptor.Mode == ResourceChangeMode.Downgrade;

                // The alias is copied only for connectors whose parent is a PXI embedded
                // controller; the cast assumes that the parent is system model content.
                if (changeDescriptor.Content.IsKind<GpibConnectorKind>()
                    && ((ISystemModelContent)changeDescriptor.Content.Parent).IsKind<PxiEmbeddedControllerKind>())
                {
                    bag.UpdateBagFromChangeDescriptor(AttributeTag.DriverUserAlias0, DiscoverySymbols.HardwareAlias, changeDescriptor, x => x, markDataAsChanged);
                }

                // The int, bool and uint tables are written in turn; a tag listed in more than one
                // table would be written twice, with the last table winning.
                ModifyResourceForContentHelper(bag, _gpibTagToSymbolMapTypeInt, changeDescriptor, x => x, markDataAsChanged);
                ModifyResourceForContentHelper(bag, _gpibTagToSymbolMapTypeBoolean, changeDescriptor, x => x, markDataAsChanged);
                ModifyResourceForContentHelper(bag, _gpibTagToSymbolMapTypeUInt, changeDescriptor, x => x, markDataAsChanged);

                // Only a downgrade with no matching discovery content resets the programmatic name
                // and bus type; a reset, or a downgrade that still has discovery content, keeps
                // the values already in the bag.
                if (markDataAsChanged
                    && DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(changeDescriptor.Content) == null)
                {
                    // Downgrade does not happen for discoverable content. It does happen to configurations that has saved discovery content.
                    // If there is no match for discovery content, it is likely that we just downgraded from a discoverable system config
                    // into a user-editable system config. The programmatic name makes more sence in this case for SystemAPIFindResources.
                    bag.SetProperty(AttributeTag.DriverProgName0, "ni-488.2", false);
                    // Restored here because the downgrade path never clears the bag, so the bus
                    // type set at creation may be missing from older data.
                    bag.SetProperty(AttributeTag.ProvidesBusType, (uint)BusType.Gpib, false);
                }
            }
        }

        /// <inheritdoc/>
        protected override bool SupportsChangeModeForDeployment(ResourceChangeMode mode)
        {
            // Any other change mode is not supported for deployment, so this service does not
            // handle it.
            return mode == ResourceChangeMode.Create || mode == ResourceChangeMode.Reset || mode == ResourceChangeMode.Downgrade;
        }

        #endregion

        #region static Methods

        #region Update Content

        private static void ModifyContentForResourceHelper<T>(IDiscoveryModificationContext context, IReadOnlyPropertyBag bag, Dictionary<AttributeTag, DynamicPropertySymbol<T>> mappingData, ISystemModelContent content, Func<SysProperty, T> converter)
        {
            foreach (var attrPair in mappingData)
            {
                context.UpdateSymbolFromBag(bag, attrPair.Key, attrPair.Value, content, converter);
            }
        }

        private static void ModifyResourceForContentHelper<T>(PropertyBag bag, Dictionary<AttributeTag, DynamicPropertySymbol<T>> mappingData, ResourceChangeDescriptor changeDescriptor, Func<T, SysProperty> converter, bool markAsChanged = false)
        {
            foreach (var attrPair in mappingData)
            {
                bag.UpdateBagFromChangeDescriptor(attrPair.Key, attrPair.Value, changeDescriptor, converter, markAsChanged);
            }
        }

        private static IPAddress ParseIpAddress(string source)
        {
            if (!IPAddress.TryParse(source, out IPAddress result))
            {
                return IPAddress.Any;
            }

            return result;
        }

        /// <summary>
        /// Set the VendorName and ModelName from the hardware identifier in the bag.
        /// </summary>
        /// <remarks>
        /// If the hardware is known, we wil get
        /// 1. A vendor name of "National Instruments"
        /// 2. A model name that is the display name of the hardware.
        /// </remarks>
        /// <param name="content">The content whose symbols to update.</param>
        /// <param name="bag">The property bag containing the hardware identifier.</param>
        /// <param name="context">The modification context.</param>
        private static void UpdateVendorNameAndModelNameSymbols(ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            // Vendor and model names are taken only for hardware handled by nisyscfg; for any
            // other driver, or for a bag without a driver name, the existing symbols stay as they
            // are.
            if (bag.GetPropertyOrDefault(AttributeTag.DriverProgName0, string.Empty) != "nisyscfg")
            {
                return;
            }

            var hardwareId = bag.GetHardwareIdentifier();
            if (hardwareId is null)
            {
                return;
            }

            // Hardware identifiers missing from the known GPIB table leave both names untouched,
            // so only recognised hardware gets the fixed vendor name.
            if (!GpibConstants.GpibHardwareByNumericInfo.TryGetValue(hardwareId, out IGpibHardwareInfo gpibhardwareInfo))
            {
                return;
            }

            // The converters ignore the bag value, so the names come from the hardware table and
            // the fixed vendor string, not from the bag.
            context.UpdateSymbolFromBag(bag, AttributeTag.ModelName, Symbols.ModelName, content, x => gpibhardwareInfo.DisplayName);
            context.UpdateSymbolFromBag(bag, AttributeTag.VendorName, DiscoverySymbols.VendorName, content, x => "National Instruments");
        }

        #endregion

        #region Update Content For Special Case Hardware

        /// <summary>
        /// On counterfeit hardware, assert not genuine and disable all GPIB settings.
        /// </summary>
        /// <param name="content">The GPIB model content representing the hardware we are updating.</param>
        /// <param name="context">The resource modification context for the operation.</param>
        /// <param name="counterfeitMessageDescriptor">A human readable reason for why the hardware has been marked as not genuine.</param>
        private static void UpdateContentForCounterfeitHardware(ISystemModelContent content, IDiscoveryModificationContext context, MessageDescriptor counterfeitMessageDescriptor)
        {
            // Set to a reasonable VendorName and ModelName to make it clear that we know exactly what we are updating,
            // but at the same time change the state and error message indicating that there is a problem with the device,
            // so it should be replaced.
            if (content.TryGetValue(Symbols.ModelName, out string currentModelName)
                && currentModelName.StartsWith("NI "))
            {
                // strip the "NI " prefix off
                context.SetValue(content, Symbols.ModelName, currentModelName.Substring("NI ".Length));
            }

            // The vendor name becomes the localized counterfeit label, which shows the problem in
            // any view that lists vendor names.
            context.SetValue(content, DiscoverySymbols.VendorName, LocalizedStrings.GpibDisplayName_Counterfeit);
            context.SetValue(content, GpibSymbols.GpibHardwareNotGenuine, true);
            context.SetValue(content, DiscoverySymbols.OperationalState, OperationalState.HardwareNotGenuine);
            context.SetValue(content, DiscoverySymbols.OperationalStateMessageDescriptor, counterfeitMessageDescriptor);
            // Reset is disabled so that counterfeit boards cannot be reset from the model.
            context.SetValue(content, DiscoverySymbols.SupportedResetModes, (int)BusResetMode.None);
        }

        private void UpdateContentForGenuineHardware(ISystemModelContent content, IDiscoveryModificationContext context, IReadOnlyPropertyBag bag)
        {
            if (content.IsKind<GpibEnet1000DeviceKind>())
            {
                // Update Hostname and IPv4Address on ENET 1K device.
                UpdateHostnameAndIpForEnet(content, bag, context);
            }
            // GpibPxiInfo is used for various different variations of GPIB modules in an enclosure.
            if (content.IsKind<GpibPxiModuleKind>()
                && bag.GetPropertyOrDefault(AttributeTag.ModelName, string.Empty) != GpibPxiInfo.DisplayName)
            {
                // All PXI module variations share one display name, so any model name from the bag
                // is replaced with it.
                context.SetValue(content, Symbols.ModelName, GpibPxiInfo.DisplayName);
            }

            // Embedded controllers present the children PXI modules as "hardware".  These modules are still handled by
            // nisyscfg, however since they are not directly connected to the computer in any way the general updates
            // to vendor name and model name are inappropriate and should be skipped.
            if (!content.IsKind<GpibConnectorKind>())
            {
                UpdateVendorNameAndModelNameSymbols(content, bag, context);
            }
            else
            {
                context.UpdateSymbolFromBag(bag, AttributeTag.DriverUserAlias0, DiscoverySymbols.HardwareAlias, content);
                context.UpdateSymbolFromBag(bag, AttributeTag.SerialNumber, DiscoverySymbols.SerialNumber, content);
                if (content.Parent != null && ((ISystemModelContent)content.Parent).IsKind<PxiEmbeddedControllerKind>())
                {
                    // A missing HasDriver property defaults to -1, which is not Yes, so the driver
                    // is reported as not installed.
                    var driverInstalled = (HasDriver)bag.GetPropertyOrDefault(AttributeTag.HasDriver, -1);
                    context.SetValue(content, DiscoverySymbols.DriverNotInstalled, driverInstalled != HasDriver.Yes);
                }
            }

            // Cleared on every genuine update so that a board flagged earlier loses the flag once
            // it passes the self-test.
            context.SetValue(content, GpibSymbols.GpibHardwareNotGenuine, false);
            ModifyContentForResourceHelper(context, bag, _gpibTagToSymbolMapTypeInt, content, x => (int)x);
            ModifyContentForResourceHelper(context, bag, _gpibTagToSymbolMapTypeBoolean, content, x => (bool)x);
            ModifyContentForResourceHelper(context, bag, _gpibTagToSymbolMapTypeUInt, content, x => (uint)x);
        }

        private static void UpdateHostnameAndIpForEnet(ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            context.UpdateSymbolFromBag(bag, AttributeTag.TcpPrimaryHostname, GpibSymbols.EnetHostname, content);
            context.UpdateSymbolFromBag(bag, AttributeTag.TcpAddrIP0, NetworkConfigurationSymbols.IPv4Address, content, x => ParseIpAddress((string)x));
        }

        private static bool TryGetCounterfeitErrorMessage(IReadOnlyPropertyBag bag, out MessageDescriptor messageDescriptor)
        {
            messageDescriptor = default;
            // The flag is tested as a single bit, so other state bits may be set alongside it. A
            // bag with no operational state defaults to 1u, which lacks this bit and so is treated
            // as genuine.
            if ((bag.GetPropertyOrDefault(AttributeTag.OperationalState, 1u) & HardwareNotGenuineStateFlag) != HardwareNotGenuineStateFlag)
            {
                return false;
            }

            // Only results 5, 6 and 7 mark hardware as counterfeit; any other result, including a
            // missing one (default 0), returns false even when the not-genuine state bit is set.
            switch ((uint)bag.GetPropertyOrDefault(GpibCustomTags.GpibInterfaceSelfTestResult, 0))
            {
                // Each of the below cases is a self-test result that identifies counterfeit hardware.
                case 5:
                    messageDescriptor = SystemModel.GpibErrorMessageProvider.CounterfeitErrorMessage0;
                    return true;
                case 6:
                    messageDescriptor = SystemModel.GpibErrorMessageProvider.CounterfeitErrorMessage1;
                    return true;
                case 7:
                    messageDescriptor = SystemModel.GpibErrorMessageProvider.CounterfeitErrorMessage2;
                    return true;
            }

            return false;
        }

        #endregion
        #endregion
    }
}

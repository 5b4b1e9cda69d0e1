/*
 * Holds the GPIB plugin's fixed strings and two lookup tables. The string constants name module
 * definitions, icon resources under one pack URI, system API experts and the GPIB property keys.
 * The two dictionaries map a discovered hardware identifier to the IGpibHardwareInfo that
 * describes it: one is matched by bus kind, vendor number and product ID, the other by vendor and
 * discovery name. Both tables are built once, when the class is first used.
 */
using System.Collections.Generic;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>Constants used by Gpib.</summary>
    public static class GpibConstants
    {
        /// <summary>
        /// Definition names, one per kind of GPIB item; the Enet entry is also the prefix of
        /// GpibEthernetConnectorName below.
        /// </summary>
        internal const string GpibDesktopModule = "GPIBDesktopModuleDefinition";
        internal const string GpibPlusDesktopModule = "GPIBPlusDesktopModuleDefinition";
        internal const string GpibPxiModule = "GPIBPxiModuleDefinition";
        internal const string GpibUsbDevice = "GPIBUsbDeviceDefinition";
        internal const string GpibUsbPlusDevice = "GPIBUsbPlusDeviceDefinition";
        internal const string GpibEnetDevice = "GPIBEnetDeviceDefinition";
        internal const string GpibEnet100Device = "GPIBEnet100DeviceDefinition";
        internal const string GpibEnet1000Device = "GPIBEnet1000DeviceDefinition";
        internal const string GpibExpressCardModule = "GPIBExpressCardModuleDefinition";
        internal const string GpibAccessory = "GPIBAccessoryDefinition";

        /// <summary>
        /// Every icon constant below is this prefix plus a file name, joined at compile time, so
        /// moving the resource folder needs a change here only.
        /// </summary>
        internal const string GpibIconsPath = "pack://application:,,,/NationalInstruments.Gpib.SystemDesign.Plugin;component/resources/NineGridImages/";
        internal const string GpibModuleSmallIcon = GpibIconsPath + "gpibmodule_16x16.xml";
        internal const string GpibModulePalettePartView24X24 = GpibIconsPath + "gpibmodule_24x24.xml";
        internal const string GpibModulePalettePartView40X40 = GpibIconsPath + "gpibmodule_40x40.xml";
        internal const string GpibUsbInterfaceSmallIcon = GpibIconsPath + "gpibusbinterface_16x16.xml";
        internal const string GpibUsbInterfaceIconView = GpibIconsPath + "gpibusbinterfaceiconview_160x160.xml";
        internal const string GpibUsbInterfacePalettePartView40X40 = GpibIconsPath + "gpibusbinterface_40x40.xml";
        internal const string GpibEthernetInterfaceSmallIcon = GpibIconsPath + "gpibethernet_16x16.xml";
        internal const string GpibEthernetInterfaceIconView = GpibIconsPath + "gpibetherneticonview_160x160.xml";
        internal const string GpibEthernetInterfacePalettePartView40X40 = GpibIconsPath + "gpibethernet_40x40.xml";
        internal const string Gpib120BDeviceIconView = GpibIconsPath + "gpibisolatoriconview_160x160.xml";
        internal const string Gpib120BDevicePalettePartView40X40 = GpibIconsPath + "gpibisolator_40x40.xml";
        internal const string Gpib140ADeviceIconView = GpibIconsPath + "gpibfiberopticiconview_160x160.xml";
        internal const string Gpib140ADevicePalettePartView40X40 = GpibIconsPath + "gpibfiberoptic_40x40.xml";
        internal const string GpibPxiConnectorName = "PXI";
        internal const string GpibNetworkDeviceClass = "GPIB-ENET";

        /// <summary>
        /// Names of the system API experts; GpibDriverPackageName below reuses the ni-488.2 one, so
        /// those two always hold the same text.
        /// </summary>
        internal const string Ni4882SystemApiExpertName = "ni-488.2";
        internal const string NetworkSystemApiExpertName = "network";
        internal const string NiPxiSystemApiExpertName = "ni-pxi";
        internal const string NiSystemConfigurationExpertName = "nisyscfg";
        /// <summary>
        /// Property key strings; the stored text keeps its own casing, such as GpibEOSbyte and
        /// GpibAssertRENwhenSC, which differs from the constant names.
        /// </summary>
        internal const string GpibPrimaryAddress = "GpibPrimaryAddress";
        internal const string GpibSecondaryAddress = "GpibSecondaryAddress";
        internal const string GpibSystemController = "GpibSystemController";
        internal const string GpibIoTimeout = "GpibIOTimeout";
        internal const string GpibAutoPolling = "GpibAutopolling";
        internal const string GpibSendEoiAtEndOfWrite = "GpibSendEOIatEndOfWrite";
        internal const string GpibTerminateReadOnEos = "GpibTerminateReadOnEOS";
        internal const string GpibEosByte = "GpibEOSbyte";
        internal const string GpibEightBitEosCompare = "GpibEightBitEOScompare";
        internal const string GpibSetEoiWithEosOnWrite = "GpibSetEOIwithEOSonWrite";
        internal const string GpibHs488CableLength = "GpibHS488CableLength";
        internal const string GpibParallelPollDuration = "GpibParallelPollDuration";
        internal const string GpibAssertRenWhenSystemController = "GpibAssertRENwhenSC";
        internal const string GpibBusTiming = "GpibBusTiming";
        internal const string GpibEnetHostname = "GpibEnetHostname";
        internal const string GpibDriverPackageName = Ni4882SystemApiExpertName;

        /// <summary>
        /// This is static readonly rather than const because
        /// EthernetConnectorCatalogItem.Name.LocalName is only known at run time; the result is
        /// GPIBEnetDeviceDefinition, a dot, then that local name.
        /// </summary>
        internal static readonly string GpibEthernetConnectorName = GpibEnetDevice + "." + EthernetConnectorCatalogItem.Name.LocalName;

        /// <summary>
        /// Keys are compared with HardwareIdentifierComparer.ByNumeric and are built from the
        /// hardware kind, a vendor number and a product ID constant from the info classes; the Pci
        /// entries share one vendor number and the Usb entries another. Several IDs can map to the
        /// same info type, as with GpibPciInfo's ProductId0 and ProductId1 or GpibUsbHsPlusInfo's
        /// normal and firmware loader IDs, and each entry holds its own instance. Two keys equal
        /// under the comparer would make this initializer throw the first time the class is used.
        /// </summary>
        internal static readonly Dictionary<HardwareIdentifier, IGpibHardwareInfo> GpibHardwareByNumericInfo = new Dictionary<HardwareIdentifier, IGpibHardwareInfo>(HardwareIdentifierComparer.ByNumeric)
        {
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciInfo.ProductId0), new GpibPciInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciInfo.ProductId1), new GpibPciInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciPlusInfo.ProductId0), new GpibPciPlusInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciPlusInfo.ProductId1), new GpibPciPlusInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPxiInfo.ProductId0), new GpibPxiInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciMezzanineInfo.ProductId0), new GpibPciMezzanineInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPcieInfo.ProductId0), new GpibPcieInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPcieInfo.ProductId1), new GpibPcieInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Pci, 0x1093, GpibPciePlusInfo.ProductId0), new GpibPciePlusInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Usb, 0x3923, GpibUsbHsInfo.ProductId0), new GpibUsbHsInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Usb, 0x3923, GpibExpressCardInfo.ProductId0), new GpibExpressCardInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Usb, 0x3923, GpibUsbHsPlusInfo.ProductId0), new GpibUsbHsPlusInfo() },
            { new HardwareIdentifier((int)TaggedHardwareKind.Usb, 0x3923, GpibUsbHsPlusInfo.FirmwareLoaderProductId), new GpibUsbHsPlusInfo() },
        };

        /// <summary>
        /// Matched by HardwareIdentifierComparer.ByName using a vendor string and each info class's
        /// DiscoveryName. BuiltInGpibInfo gets its own entry because its DiscoveryName differs, yet
        /// it inherits GpibPciInfo's ShortName, family and display name, so both entries report the
        /// same values for those three.
        /// </summary>
        internal static readonly Dictionary<HardwareIdentifier, IGpibHardwareInfo> GpibHardwareByNameInfo = new Dictionary<HardwareIdentifier, IGpibHardwareInfo>(HardwareIdentifierComparer.ByName)
        {
            { new HardwareIdentifier("National Instruments", GpibUsbBInfo.DiscoveryName), new GpibUsbBInfo() },
            { new HardwareIdentifier("National Instruments", GpibEnet1000Info.DiscoveryName), new GpibEnet1000Info() },
            { new HardwareIdentifier("National Instruments", BuiltInGpibInfo.DiscoveryName), new BuiltInGpibInfo() },
            { new HardwareIdentifier("National Instruments", GpibPciInfo.DiscoveryName), new GpibPciInfo() },
        };
    }
}

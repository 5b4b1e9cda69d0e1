/*
 * Describes each supported GPIB hardware model through IGpibHardwareInfo. The classes pair
 * compile-time constants (short name, discovery name and, for most, product IDs) with localized
 * product family and display names. They expose these through explicit interface members that just
 * return the statics. GpibConstants uses the constants as dictionary keys and instances of these
 * classes as values, and GpibCatalogItemBuilderHelper copies three of the interface values when a
 * builder is constructed.
 */
using NationalInstruments.Gpib.SystemDesign.Resources;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Listed twice in the numeric table (ProductId0 and ProductId1) and once in the name table, so
    /// the three keys resolve to separate GpibPciInfo instances with identical values.
    /// </summary>
    internal class GpibPciInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPci";
        public const string DiscoveryName = "NI PCI-GPIB";
        public const int ProductId0 = 0x0000C801;
        public const int ProductId1 = 0x0000C840;
        /// <summary>
        /// This is static readonly, not const, because the localized text comes from a resource
        /// property. It is read once, when the class is first initialized, so a later change in
        /// what LocalizedStrings returns is not seen here; the same holds in every class below.
        /// </summary>
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_Pci;
        /// <summary>
        /// Explicit implementation lets these instance members share names with the static
        /// constants, which an ordinary property of the same name would clash with; callers reach
        /// them only through IGpibHardwareInfo.
        /// </summary>
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    // The WinVisa discovery API naming convention uses white-space and prevents us
    // from providing a 1-to-1 identify for all GPIB interfaces.  We identify Built-in
    // so ni4882 devices can be tracked dynamically as built-in or not.
    internal class BuiltInGpibInfo : GpibPciInfo, IGpibHardwareInfo
    {
        /// <summary>
        /// The new modifier hides GpibPciInfo.DiscoveryName for code using this class directly, but
        /// on its own it would not change what the interface returns. Re-listing IGpibHardwareInfo
        /// on the class and implementing DiscoveryName below is what does that.
        /// </summary>
        public new const string DiscoveryName = "Built-in GPIB";
        /// <summary>
        /// Only this member is re-implemented; ShortName, ProductFamilyName and DisplayName still
        /// map to GpibPciInfo's explicit implementations, so a built-in interface reports GpibPci
        /// with GpibPciInfo's display name.
        /// </summary>
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
    }

    /// <summary>
    /// Both product IDs are numeric keys in GpibConstants, each with its own GpibPciPlusInfo
    /// instance; there is no name-table entry for it.
    /// </summary>
    internal class GpibPciPlusInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPciPlus";
        public const string DiscoveryName = "NI PCI-GPIB+";
        public const int ProductId0 = 0x0000C811;
        public const int ProductId1 = 0x000071AD;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_PciPlus;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Has a single product ID and so a single numeric key.
    /// </summary>
    internal class GpibPciMezzanineInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPmc";
        public const string DiscoveryName = "NI PMC-GPIB";
        public const int ProductId0 = 0x0000C831;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_PciMezzanine;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Two product IDs and two numeric keys, as with GpibPciInfo.
    /// </summary>
    internal class GpibPcieInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPcie";
        public const string DiscoveryName = "NI PCIe-GPIB";
        public const int ProductId0 = 0x000070CF;
        public const int ProductId1 = 0x0000710E;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_Pcie;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// One product ID, registered under the Pci kind like the other PCI-bus entries.
    /// </summary>
    internal class GpibPciePlusInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPciePlus";
        public const string DiscoveryName = "NI PCIe-GPIB+";
        public const int ProductId0 = 0x00007414;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_PciePlus;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Also keyed under the Pci kind, but its family name is the PXI-module resource rather than
    /// the device one used by the other Pci-kind entries.
    /// </summary>
    internal class GpibPxiInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibPxi";
        public const string DiscoveryName = "NI PXI-GPIB";
        public const int ProductId0 = 0x0000C821;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_PxiModule;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_Pxi;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// GpibConstants looks this model up by DiscoveryName in the name table rather than by product
    /// ID.
    /// </summary>
    internal class GpibUsbBInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibUsbB";
        public const string DiscoveryName = "NI GPIB-USB-B";
        public const int ProductId = 0x0000702A; // ni4882 DLL "loaded" mode.
        public const int FirmwareLoaderProductId = 0x0000702B; // ni4882 DLL "firmware loader" mode.
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_UsbB;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Registered under the Usb kind with the vendor number shared by the other Usb entries.
    /// </summary>
    internal class GpibUsbHsInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibUsbHs";
        public const string DiscoveryName = "NI GPIB-USB-HS";
        public const int ProductId0 = 0x0000709B;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_UsbHs;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Although named for a card, it is registered under the Usb kind in the numeric table.
    /// </summary>
    internal class GpibExpressCardInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibExpressCard";
        public const string DiscoveryName = "NI ExpressCard-GPIB";
        public const int ProductId0 = 0x00007169;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_ExpressCard;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Both ProductId0 and FirmwareLoaderProductId are Usb-kind numeric keys, so the device
    /// resolves to this info in either mode, through two separate instances.
    /// </summary>
    internal class GpibUsbHsPlusInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GpibUsbHsPlus";
        public const string DiscoveryName = "NI GPIB-USB-HS+";
        public const int ProductId0 = 0x00007618;
        public const int FirmwareLoaderProductId = 0x0000761E; // ni4882 DLL "firmware loader" mode.
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_UsbHsPlus;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    internal class GpibEnet100Info : IGpibHardwareInfo
    {
        public const string ShortName = "GpibEnet100";
        public const string DiscoveryName = "NI GPIB-ENET/100";
        public const int ProductId0 = 0x0000c930;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_Enet100;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Looked up by DiscoveryName in the name table, as GpibUsbBInfo is.
    /// </summary>
    internal class GpibEnet1000Info : IGpibHardwareInfo
    {
        public const string ShortName = "GpibEnet1000";
        public const string DiscoveryName = "NI GPIB-ENET/1000";
        public const int ProductId0 = 0x0000753B;
        public static readonly string ProductFamilyName = LocalizedStrings.GpibProductFamilyName_Device;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_Enet1000;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Has no product ID, so it can't appear in the numeric table; ProductFamilyName and
    /// DisplayName read the same resource and give identical text.
    /// </summary>
    internal class Gpib120BInfo : IGpibHardwareInfo
    {
        /// <summary>
        /// The upper-case GPIB prefix differs from the Gpib prefix of the other models; this is the
        /// value GpibCatalogItemBuilderHelper copies into GpibCatalogItemName.
        /// </summary>
        public const string ShortName = "GPIB120B";
        public const string DiscoveryName = "NI GPIB-120B";
        public static readonly string ProductFamilyName = LocalizedStrings.GpibDisplayName_120B;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_120B;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Same shape as Gpib120BInfo: no product ID, and the family and display name both come from
    /// the 140A resource.
    /// </summary>
    internal class Gpib140AInfo : IGpibHardwareInfo
    {
        public const string ShortName = "GPIB140A";
        public const string DiscoveryName = "NI GPIB-140A";
        public static readonly string ProductFamilyName = LocalizedStrings.GpibDisplayName_140A;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_140A;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }

    /// <summary>
    /// Differs from Gpib140AInfo only in its names; its family and display name also share a single
    /// resource.
    /// </summary>
    internal class Gpib140A2Info : IGpibHardwareInfo
    {
        public const string ShortName = "GPIB140A2";
        public const string DiscoveryName = "NI GPIB-140A/2";
        public static readonly string ProductFamilyName = LocalizedStrings.GpibDisplayName_140A2;
        public static readonly string DisplayName = LocalizedStrings.GpibDisplayName_140A2;
        string IGpibHardwareInfo.ShortName => ShortName;
        string IGpibHardwareInfo.DiscoveryName => DiscoveryName;
        string IGpibHardwareInfo.ProductFamilyName => ProductFamilyName;
        string IGpibHardwareInfo.DisplayName => DisplayName;
    }
}

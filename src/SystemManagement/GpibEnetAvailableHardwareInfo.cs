using System;
using System.Globalization;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using NationalInstruments.Utility;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// Provides class for holding Available Ethernet GPIB Hardware information
    /// and implements methods needed to construct a new instance from netfind response.
    /// </summary>
    internal sealed class GpibEnetAvailableHardwareInfo : AvailableHardwareInfo, IEquatable<GpibEnetAvailableHardwareInfo>
    {
        #region Private Constructors

        /// <summary>
        /// The empty strings and the null are fixed for Ethernet GPIB adapters; only the arguments
        /// listed here vary.
        /// </summary>
        private GpibEnetAvailableHardwareInfo(HardwareIdentifier hardwareIdentifier, string serialNumber, string displayName, string comment, string networkConnectionAddress, XName catalogItemName, RegistrationState registrationState)
            : base(hardwareIdentifier, serialNumber, displayName, comment, string.Empty, networkConnectionAddress, null, registrationState, string.Empty)
        {
            CatalogItemName = catalogItemName;
        }

        #endregion

        /// <summary>
        /// Gets GpibEnet Catalog Item Name.
        /// </summary>
        public XName CatalogItemName { get; }

        #region Public Methods
        /// <summary>
        /// Builds a representation of the specified instrument with the provided parameters.
        /// </summary>
        /// <param name="productID">Product Id.</param>
        /// <param name="serialNumber">Serial Number.</param>
        /// <param name="comment">Comment.</param>
        /// <param name="hostname">HostName.</param>
        /// <param name="ipAddress">IP Address.</param>
        /// <param name="useHostname">Indicates if hostName is used or not.</param>
        /// <returns>The hardware information, or null if the product is not supported.</returns>
        public static GpibEnetAvailableHardwareInfo Build(uint productID, string serialNumber, string comment, string hostname, string ipAddress, bool useHostname)
        {
            string modelName;
            XName catalogItemName;
            RegistrationState registrationState;
            // Only these two product IDs are recognized; any other ID returns null, so callers
            // must check for null.
            switch (productID)
            {
                case GpibEnet1000Info.ProductId0:
                    modelName = GpibEnet1000Info.DisplayName;
                    catalogItemName = GpibEnet1000CatalogItem.Name;
                    // The two models are given different registration states; only the 100 model
                    // is enabled with system creation.
                    registrationState = RegistrationState.NotRegistered;
                    break;
                case GpibEnet100Info.ProductId0:
                    modelName = GpibEnet100Info.DisplayName;
                    catalogItemName = GpibEnet100CatalogItem.Name;
                    registrationState = RegistrationState.EnabledWithSystemCreationEnabled;
                    break;
                default:
                    return null;
            }

            var hardwareIdentifier = new HardwareIdentifier("National Instruments", modelName);
            string seperator = LocalizationHelpers.GetListSeparatorWithSpace(CultureInfo.CurrentCulture);
            string displayName = hostname + seperator + modelName + seperator + serialNumber + seperator + ipAddress;
            // The connection address is the hostname when useHostname is true, otherwise the IP
            // address, even if it is empty.
            return new GpibEnetAvailableHardwareInfo(hardwareIdentifier, serialNumber, displayName, comment, useHostname ? hostname : ipAddress, catalogItemName, registrationState);
        }

        /// <summary>
        /// Builds a GpibEnet using the Property Bag .
        /// </summary>
        /// <param name="bag">The Property Bag.</param>
        /// <returns>A GpibEnet Instance</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="bag"/> is null.</exception>
        public static GpibEnetAvailableHardwareInfo Build(IReadOnlyPropertyBag bag)
        {
            Verifier.VerifyArgumentIsNotNull(bag, nameof(bag));
            var comment = bag.GetPropertyOrDefault(AttributeTag.SystemUserComment, string.Empty);
            var hostname = bag.GetPropertyOrDefault(AttributeTag.TcpPrimaryHostname, string.Empty);
            // A missing model number becomes 0, which matches neither known product ID, so Build
            // returns null.
            uint sku = (uint)bag.GetPropertyOrDefault(AttributeTag.ModelNumber, 0);
            var serialNumber = bag.GetPropertyOrDefault(AttributeTag.SerialNumber, string.Empty);
            var ipAddress = bag.GetPropertyOrDefault(AttributeTag.TcpAddrIP0, string.Empty);

            // The bag overload always connects by hostname, even when the hostname is an empty
            // string.
            return Build(sku, serialNumber, comment, hostname, ipAddress, true);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GpibEnetAvailableHardwareInfo other)
        {
            // Equality is based on base fields only; CatalogItemName is not compared, although it
            // is part of the hash.
            return base.Equals(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as GpibEnetAvailableHardwareInfo);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // CatalogItemName is never null for instances created through Build, because every
            // accepted product ID sets it.
            return HashCodeHelper.CombineHashCodes(base.GetHashCode(), CatalogItemName.GetHashCode());
        }
        #endregion
    }
}

using System.Threading.Tasks;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// Queries an Ethernet GPIB adapter's web page for its hardware details.
    /// </summary>
    public interface IGpibHardwareWebQueryManager
    {
        /// <summary>
        /// Reads the adapter's DeviceInfo.xml at the given address.
        /// </summary>
        /// <param name="systemAddress">Hostname or IP address, optionally with a port.</param>
        /// <returns>The adapter's entry, or null when its product is not supported.</returns>
        Task<AvailableHardwareInfo> GetAvailableHardwareInfoAtAddressAsync(string systemAddress);
    }
}

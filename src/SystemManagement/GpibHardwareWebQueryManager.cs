using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Xml;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Net;
using System.IO;
using System.Net.Http;
using NationalInstruments.Core;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    [Export(typeof(IGpibHardwareWebQueryManager))]
    internal class GpibHardwareWebQueryManager : IGpibHardwareWebQueryManager
    {
        private readonly IScheduledActivityManager _activityManager;

        [ImportingConstructor]
        internal GpibHardwareWebQueryManager(IScheduledActivityManager activityManager)
        {
            _activityManager = activityManager;
        }

        internal bool IsHostReachableWithHostname(string hostname)
        {
            using (var pingSender = new Ping())
            {
                try
                {
                    // Ping.Send blocks, so this is only called after the query has moved to a
                    // background thread.
                    return pingSender.Send(hostname).Status == IPStatus.Success;
                }
                catch (Exception e) when (e is PingException || e is ArgumentException)
                {
                    return false;
                }
            }
        }

        public async Task<AvailableHardwareInfo> GetAvailableHardwareInfoAtAddressAsync(string systemAddress)
        {
            // Everything after this runs on a background worker, which keeps the blocking HTTP and
            // ping calls off the caller's thread.
            await _activityManager.ContinueOnBackground(AsyncTaskPriorityToken.WorkerNormal, nameof(GetAvailableHardwareInfoAtAddressAsync));

            var name = string.Empty;
            var hostname = string.Empty;
            uint productId = 0;
            var serialNumber = string.Empty;
            var ipAddr = string.Empty;
            var hostnameReachable = true;
            using (var client = new HttpClient())
            {
                var uri = new Uri("http://" + systemAddress + "/DeviceInfo.xml");
                using (var xmlStream = await client.GetStreamAsync(uri))
                using (var reader = XmlReader.Create(xmlStream))
                {
                    // Reading an element's content already moves the reader on, so it reads again
                    // only when it does not stand on a start element.
                    while (reader.IsStartElement() || reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            // The device's XML puts newlines and spaces around values, so they are
                            // trimmed before use.
                            var trimChars = new[] { '\n', ' ' };
                            switch (reader.Name)
                            {
                                case "Hostname":
                                    hostname = reader.ReadElementContentAsString().Trim(trimChars);
                                    break;

                                case "SerialNo":
                                    serialNumber = reader.ReadElementContentAsString().Trim(trimChars);
                                    break;

                                case "ProdId":
                                    // The value carries a two-character prefix before the hex
                                    // digits, for example "0x1234" gives 0x1234 = 4660. Text
                                    // shorter than 2 characters throws here.
                                    var numberFromHex = reader.ReadElementContentAsString().Trim(trimChars).Substring(2);
                                    productId = uint.Parse(numberFromHex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                                    break;

                                case "Comment":
                                    name = reader.ReadElementContentAsString().Trim(trimChars);
                                    break;

                                case "IPAddr":
                                    ipAddr = reader.ReadElementContentAsString().Trim(trimChars);
                                    break;

                                default:
                                    reader.Read();
                                    break;
                            }
                        }
                    }
                }
            }

            // If the ENET is discovered on the ZeroConf subnet but not through the DNS service, the hostname in the ENET's
            // DeviceInfo.xml will not be discoverable by DNS.  This causes resolving the hostname to fail (timeout).  As a
            // workaround, if this hostname is unreachable, try the '.local' suffixed hostname, which can be resolved through
            // mDNS, and should lead to the same device.  If the `.local' hostname is unreachable, we can conclude that the
            // device reported its IP as a link-local address, and that is its only network connection address.
            // The ping fallback runs only when the caller gave a literal IP. When a name was
            // given, it is assumed to resolve already.
            if (IPAddress.TryParse(systemAddress, out _) && !IsHostReachableWithHostname(hostname))
            {
                if (IsHostReachableWithHostname(hostname + ".local"))
                {
                    hostname += ".local";
                }
                else
                {
                    hostnameReachable = false;
                }
            }

            // Any field missing from the page stays empty, or 0 for productId.
            return GpibEnetAvailableHardwareInfo.Build(productId, serialNumber, name, hostname, ipAddr, hostnameReachable);
        }
    }
}

/*
 * Defines the two text commands that show a discovered GPIB Ethernet device's hostname and IPv4
 * address in the configuration pane. Both require discovery content, read their value from a
 * symbol as read-only, and default to an empty string.
 */
using System.Net;
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram
{
    public static class GpibEnetDisplayCommands
    {
        /// <summary>
        /// Every unique id below is built from this domain, and nameof ties the domain to the class
        /// name, so renaming the class changes the ids.
        /// </summary>
        private const string EnetDisplayDomain = nameof(GpibEnetDisplayCommands);

        private const double EnetHostnameWeight = 0.11;
        private const double EnetIpAddressWeight = 0.12;

        /// <summary>
        /// The id uses the literal EnetHostName rather than nameof, so renaming this field leaves
        /// the id unchanged.
        /// </summary>
        public static readonly ICommandEx EnetHostname =
            new TextCommandBuilder()
            .WithLabelTitle(LocalizedStrings.GpibSymbol_Hostname)
            .WithUniqueId(EnetDisplayDomain, "EnetHostName")
            .WithWeight(EnetHostnameWeight)
            .WithDiscoveryContentRequired()
            .WithReadOnlySymbol(GpibSymbols.EnetHostname)
            .WithDefaultValue(string.Empty)
            .ToCommand();

        /// <summary>
        /// The stored value is an IPAddress and is shown through ToString, which gives
        /// dotted-decimal text for an IPv4 address.
        /// </summary>
        public static readonly ICommandEx EnetIPv4 =
            new TextCommandBuilder()
            .WithLabelTitle(LocalizedStrings.GpibSymbol_IpAddress)
            .WithUniqueId(EnetDisplayDomain, nameof(EnetIPv4))
            .WithWeight(EnetIpAddressWeight)
            .WithDiscoveryContentRequired()
            .WithReadOnlySymbol(NetworkConfigurationSymbols.IPv4Address, (IPAddress v) => v.ToString())
            .WithDefaultValue(string.Empty)
            .ToCommand();
    }
}

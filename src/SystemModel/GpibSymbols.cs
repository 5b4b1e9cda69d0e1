/*
 * Defines typed dynamic property symbols for GPIB settings and exports them as a symbol set keyed
 * by a shared XML namespace. Each symbol's type argument fixes the type of value stored under it:
 * int for the addresses, uint for the timeout, EOS byte, cable length, poll duration and bus
 * timing, bool for the flags, and string for the ENET hostname.
 */
using NationalInstruments.SourceModel;
using System.Xml.Linq;

namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    [ExportSymbols(GpibSymbols._namespace)]
    public sealed class GpibSymbols : SymbolsExport
    {
        /// <summary>
        /// This has to be a const rather than a static field because it is used as an attribute
        /// argument on the class. It repeats the namespace string used by the kind and catalog item
        /// names.
        /// </summary>
        private const string _namespace = "http://www.ni.com/Gpib/SystemModel";

        /// <summary>
        /// Static initializers run in declaration order, so this field must stay above the symbols;
        /// if it were moved below them, they would be built with a null namespace.
        /// </summary>
        private static readonly XNamespace _xmlNamespace = XNamespace.Get(_namespace);

        /// <summary>
        /// The symbol is named by the string argument, not by the field name, and the two do not
        /// always match in case, for example GpibAutopolling for AutoPolling.
        /// </summary>
        public static readonly DynamicPropertySymbol<int> PrimaryAddress = DynamicPropertySymbol.CreateBuilder<int>("GpibPrimaryAddress", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<int> SecondaryAddress = DynamicPropertySymbol.CreateBuilder<int>("GpibSecondaryAddress", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> SystemController = DynamicPropertySymbol.CreateBuilder<bool>("GpibSystemController", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<uint> IoTimeout = DynamicPropertySymbol.CreateBuilder<uint>("GpibIOTimeout", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> AutoPolling = DynamicPropertySymbol.CreateBuilder<bool>("GpibAutopolling", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> SendEoiAtEndOfWrite = DynamicPropertySymbol.CreateBuilder<bool>("GpibSendEOIatEndOfWrite", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> TerminateReadOnEos = DynamicPropertySymbol.CreateBuilder<bool>("GpibTerminateReadOnEOS", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<uint> EosByte = DynamicPropertySymbol.CreateBuilder<uint>("GpibEOSbyte", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> EightBitEosCompare = DynamicPropertySymbol.CreateBuilder<bool>("GpibEightBitEOScompare", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> SetEoiWithEosOnWrite = DynamicPropertySymbol.CreateBuilder<bool>("GpibSetEOIwithEOSonWrite", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<uint> Hs488CableLength = DynamicPropertySymbol.CreateBuilder<uint>("GpibHS488CableLength", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<uint> ParallelPollDuration = DynamicPropertySymbol.CreateBuilder<uint>("GpibParallelPollDuration", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> AssertRenWhenSystemController = DynamicPropertySymbol.CreateBuilder<bool>("GpibAssertRENwhenSC", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<uint> BusTiming = DynamicPropertySymbol.CreateBuilder<uint>("GpibBusTiming", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<string> EnetHostname = DynamicPropertySymbol.CreateBuilder<string>("GpibEnetHostname", _xmlNamespace).ToSymbol();

        public static readonly DynamicPropertySymbol<bool> GpibHardwareNotGenuine = DynamicPropertySymbol.CreateBuilder<bool>("GpibHardwareNotGenuine", _xmlNamespace).ToSymbol();
    }
}

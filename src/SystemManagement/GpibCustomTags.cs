using NationalInstruments.SystemApi;
namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    /// <summary>
    /// CustomTags for GPIB.
    /// </summary>
    internal class GpibCustomTags
    {
        /// <summary>
        /// This property stores if the device is connected to a RSE50/100 and is acting as a system controller.
        /// </summary>
        public static readonly AttributeTag SystemController = new AttributeTag(50331648, PropertyType.Boolean);

        /// <summary>
        /// Contains the value of the IO timeout that is currently configured on the NI 488.2 server.
        /// </summary>
        public static readonly AttributeTag IoTimeout = new AttributeTag(50335744, PropertyType.U32);

        /// <summary>
        /// Reports whether the NI 488.2 driver is configured to poll for status.
        /// </summary>
        public static readonly AttributeTag AutoPolling = new AttributeTag(50339840, PropertyType.Boolean);

        /// <summary>
        /// Specifies whether End-Or-Identify is automatically sent at the end of a write.
        /// </summary>
        public static readonly AttributeTag SendEoiAtEndOfWrite = new AttributeTag(50343936, PropertyType.Boolean);

        /// <summary>
        /// Specifies whether to terminate a read operation when an EOS is read.
        /// </summary>
        public static readonly AttributeTag TerminateReadOnEos = new AttributeTag(50348032, PropertyType.Boolean);

        /// <summary>
        /// Specifies the EOS character.
        /// </summary>
        public static readonly AttributeTag EosByte = new AttributeTag(50352128, PropertyType.U32);

        /// <summary>
        /// Specifies whether to compare all 8 bits or the lowest 7 bits of the EOS character during an EOS comparison.
        /// </summary>
        public static readonly AttributeTag EightBitEosCompare = new AttributeTag(50356224, PropertyType.Boolean);

        /// <summary>
        /// Specifies whether EOI is set high whenever an EOS is written from ibWrt or ibWrta.
        /// </summary>
        public static readonly AttributeTag SetEoiWithEosOnWrite = new AttributeTag(50360320, PropertyType.Boolean);

        /// <summary>
        /// This property stores the HS488 cable length setting for the GPIB-ENET/100.
        /// </summary>
        public static readonly AttributeTag Hs488CableLength = new AttributeTag(50364416, PropertyType.U32);

        /// <summary>
        /// Specifies the parallel poll duration in microseconds.
        /// </summary>
        public static readonly AttributeTag ParallelPollDuration = new AttributeTag(50368512, PropertyType.U32);

        /// <summary>
        /// Specifies if REN should be asserted or de-asserted if the NI 488.2 interface is a system controller.
        /// </summary>
        public static readonly AttributeTag AssertRenWhenSystemController = new AttributeTag(50372608, PropertyType.Boolean);

        /// <summary>
        /// Specifies the bus timing of the NI 488.2 interface.
        /// </summary>
        public static readonly AttributeTag BusTiming = new AttributeTag(50376704, PropertyType.U32);

        /// <summary>
        /// Specifies the most recent result of the NI 488.2 interface self test.
        /// </summary>
        public static readonly AttributeTag GpibInterfaceSelfTestResult = new AttributeTag(50388992, PropertyType.U32);
    }
}

/*
 * Enumerates seven GPIB symbol label patterns, from board number to bus timing.
 */
namespace NationalInstruments.Gpib.SystemDesign.SystemDiagram;

internal enum GpibSymbolLabelPattern
{
    GpibBoardNumber,
    PrimaryAddress,
    SecondaryAddress,
    IoTimeout,
    Hs488CableLength,
    ParallelPollDuration,
    BusTiming

}

/*
 * Lists five modes: processing, measuring, joining, and splitting head or tail.
 */
namespace Infragistics.Reports.Engine
{
    internal enum DisplacementMode
    {
        Processing,
        Measuring,
        Joining,
        SplittingHead,
        SplittingTail
    }
}

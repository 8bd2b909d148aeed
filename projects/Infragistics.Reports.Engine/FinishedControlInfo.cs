/*
 * Value pair that records an accumulated progress figure for an instance and the instance's
 * rectangle.
 */
namespace Infragistics.Reports.Engine
{
    using System.Windows;

    internal struct FinishedControlInfo
    {
        public double AccumulatedInstanceProgress;
        public Rect InstanceRect;
    }
}

namespace Infragistics.Prototypes.Controls.Bootstrap
{
    /// <summary>
    /// A panel of the bootstrap grid (container or row) that a child invalidates when its span, offset or visibility changes.
    /// </summary>
    public interface IBootstrapContainer
    {
        void InvalidateMeasure();
    }
}

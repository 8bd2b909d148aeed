namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// A design peer that adds sample data to ItemsControls.
    /// </summary>
    public interface ISampleDataBuilderPeer
    {
        /// <summary>
        /// Called when sample data needs to be added.
        /// </summary>
        /// <param name="samples">Number of samples.</param>
        void AddSampleData(int samples);
    }
}

/*
 * Adds a given count of sample data items to a control.
 */
namespace Infragistics.Prototypes.Controls.Design
{
    public interface ISampleDataBuilderPeer
    {
        void AddSampleData(int samples);
    }
}

/*
 * The manager polls this each frame to advance, force the end, and check completion.
 */
namespace Infragistics.Prototypes.Rendering
{
    public interface IAnimation
    {
        bool IsDone { get; }

        void Complete();
        void Update();
    }
}

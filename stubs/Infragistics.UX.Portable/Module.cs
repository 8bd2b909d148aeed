// Stands in for Infragistics.UX.Portable.Module: Configure sets up the portable services of that library, which this build doesn't have; nothing is set up.
namespace Infragistics.UX.Portable
{
    public static class Module
    {
        public static void Configure()
        {
        }
    }
}

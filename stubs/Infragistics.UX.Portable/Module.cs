// Stands in for Infragistics.UX.Portable.Module: Configure sets up the portable services of that library; here it configures the UX library's path gateway (Infragistics.UX.IO.Path) with PortablePath.
namespace Infragistics.UX.Portable
{
    public static class Module
    {
        private static readonly PortablePath _Path = new PortablePath();

        public static void Configure()
        {
            Infragistics.UX.IO.Path.Configure(_Path);
        }
    }
}

// Stands in for Silverlight's System.Windows.AssemblyPart (an assembly of the application package, loaded from a stream).
using System.IO;
using System.Reflection;

namespace System.Windows
{
    public sealed class AssemblyPart : DependencyObject
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(AssemblyPart), new PropertyMetadata(null));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>Loads the assembly whose image the stream holds.</summary>
        public Assembly Load(Stream assemblyStream)
        {
            using (var buffer = new MemoryStream())
            {
                assemblyStream.CopyTo(buffer);
                return Assembly.Load(buffer.ToArray());
            }
        }
    }
}

using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;


namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// font factory produces fonts for Silverlight, all other has overrided method
    /// </summary>
    internal class FontFactory
    {
        /// <summary>
        /// Without embedded data, every font is served from the bundled Verdana resource whatever
        /// its name. Any other name only prints a warning.
        /// </summary>
        public static Font CreateFont(int index, int relationId, Reports.Graphics.Font font)
        {
            if (font.Data == null)
            {
                
                // Silnerlight supports fonts shipping with it, no need to manipulate with composite font, take the export, which usually is mapped as composite font, as a normal font
                if (font.Name != "Verdana")
                    Console.WriteLine("WARNING!: The only supported font for XPS format in Silverlight is Verdana");

                Stream fstream = VerdanaStream();

                if (fstream != null)
                {
                    MemoryStream ms = new MemoryStream();
                    int b;
                    // Copies the resource byte by byte into a MemoryStream the Font can own.
                    while ((b = fstream.ReadByte()) >= 0)
                    {
                        ms.WriteByte((byte)b);
                    }
                    return new Font(index, relationId, ms);
                }
            }
            else
            {
                return new Font(index, relationId, font.ToStream());
            }


            // Reached only when the Verdana resource has no stream.
            return null;
        }

        // Kept apart so that the resource lookup (a XAML-runtime type) is loaded only for fonts without data.
        private static Stream VerdanaStream()
        {
            return Utilities.FromNameInternal("Verdana.bin").Stream;
        }
    }
}

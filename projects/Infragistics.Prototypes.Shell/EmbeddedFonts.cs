using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Media;

namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// The font files the application carries among its resources (*.ttf, *.otf), and a reference
    /// to each that a TextBlock can load, so the fonts are ready before the designers use them.
    /// </summary>
    public static class EmbeddedFonts
    {
        private static string[] _Fonts;

        /// <summary>Resource names of the embedded font files; empty when there are none.</summary>
        public static IEnumerable<string> Fonts
        {
            get { return _Fonts ?? (_Fonts = ReadFonts()); }
        }

        /// <summary>The family in the given font file, named after the file.</summary>
        public static FontFamily GetReferenceToEmbeddedFont(string fontName)
        {
            return new FontFamily(new Uri("pack://application:,,,/Infragistics.Prototypes.Shell;component/"),
                "./" + fontName + "#" + Path.GetFileNameWithoutExtension(fontName));
        }

        private static string[] ReadFonts()
        {
            var assembly = typeof(EmbeddedFonts).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            {
                if (stream == null)
                    return new string[0];

                using (var reader = new ResourceReader(stream))
                {
                    return reader.Cast<DictionaryEntry>().Select(x => (string)x.Key)
                        .Where(x => x.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) || x.EndsWith(".otf", StringComparison.OrdinalIgnoreCase))
                        .ToArray();
                }
            }
        }
    }
}

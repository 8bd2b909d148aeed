/*
 * Estimates the rendered size of text from a fixed table of per-character widths taken at a
 * 13-point reference size. The summed width is scaled by the requested size. The static
 * constructor builds the table once. GetSize scans the groups in order and returns the first width
 * that matches. Measure ignores the font family and style and always reports a height of 20.
 */
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;
using System.Collections.Generic;
using System;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Maps specific characters to their font size.
    /// </summary>
    public class CharacterWidthMapper
    {
        public Dimensions Measure(string str, string family, FontStyle style, double size)
        {
            // Example: "Hi" at size 13 sums H=7 and i=2 to 9, and 9*13/13 + 1 gives width 10. At
            // size 26, 9*26/13 + 1 gives 19. An empty string gives width 1.
            return new Dimensions((int)(CalculateSize(str) * size / 13d) + 1, 20);
        }

        private int CalculateSize(string text)
        {
            return text.ToCharArray().Select(this.GetSize).Aggregate(0, (c, v) => c + v);
        }

        private int CalculateSize(string text, int fontSize)
        {
            return (int)((this.CalculateSize(text) * fontSize) / 13d) + 1;
        }

        /// <summary>
        /// Each character costs a linear scan through the groups, and the first group containing it
        /// wins.
        /// </summary>
        private int GetSize(char c)
        {
            foreach (var pair in _FontSizeMap)
            {
                if (pair.Item2.Contains(c)) { return pair.Item1; }
            }
            // Characters found in no group, including the space character, count as 11, which is
            // the widest value in the table.
            return 11;
        }

        /// <summary>
        /// Each entry pairs a width with the characters that share it, listed from narrowest to
        /// widest.
        /// </summary>
        static CharacterWidthMapper()
        {
            var result = new List<Tuple<int, List<char>>>();

            result.Add(new Tuple<int, List<char>>(2, new List<char> { 'i', 'j', 'l', '.', ',', ';' }));
            result.Add(new Tuple<int, List<char>>(3, new List<char> { 'f', 'r', 't', 'I', '-', '!', '"', '/', ')', '(', '[', ']', ':' }));
            result.Add(new Tuple<int, List<char>>(4, new List<char> { 'n', 'u', '*', '{', '}' }));
            result.Add(new Tuple<int, List<char>>(5, new List<char> { 'b', 'c', 'h', 'k', 'ñ', 'p', 's', 'v', 'x', 'y', 'z', '1' }));
            result.Add(new Tuple<int, List<char>>(6, new List<char> { 'a', 'd', 'e', 'g', 'o', 'q', 'B', 'E', 'F', 'J', 'L', 'P', '3', '5', '6', '7', '8', '9', '0', '?' }));
            result.Add(new Tuple<int, List<char>>(7, new List<char> { 'A', 'D', 'H', 'K', 'N', 'R', 'S', 'T', 'U', 'V', 'X', 'Y', 'Z', '2', '4', '_', '<', '>', '#', '&', '=', '+' }));
            result.Add(new Tuple<int, List<char>>(8, new List<char> { 'w', 'C', 'G', 'M', 'O' }));
            result.Add(new Tuple<int, List<char>>(9, new List<char> { 'm', 'Q' }));
            result.Add(new Tuple<int, List<char>>(11, new List<char> { 'W', '@', '%' }));

            _FontSizeMap = result;
        }

        private static List<Tuple<int, List<char>>> _FontSizeMap;
    }
}

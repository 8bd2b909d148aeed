using System;
using System.Linq;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Makes placeholder text for sample data: words of the classic filler text, picked by a random sequence that the
	/// seed fixes, so one seed always gives the same text.
	/// </summary>
	public class SampleTextGenerator
	{
		private static readonly string[] _Words =
			("lorem ipsum dolor sit amet consectetur adipiscing elit sed do eiusmod tempor incididunt ut labore et dolore " +
			"magna aliqua enim ad minim veniam quis nostrud exercitation ullamco laboris nisi aliquip ex ea commodo consequat")
			.Split(' ');

		private readonly Random _random;

		public SampleTextGenerator(int seed)
		{
			_random = new Random(seed);
		}

		/// <summary>
		/// Gets <paramref name="count"/> words separated by spaces, the first one capitalized.
		/// </summary>
		public string GetWords(int count)
		{
			var text = string.Join(" ", Enumerable.Range(0, count).Select(i => _Words[_random.Next(_Words.Length)]));
			return text.Length == 0 ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
		}
	}
}

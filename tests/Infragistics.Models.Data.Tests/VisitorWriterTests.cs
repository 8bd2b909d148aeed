/*
 * Checks that returning Skip for the Kind property's value in VisitAll passes over that value
 * only, so both children are still reached, in order, after the root.
 */
using System.Collections.Generic;
using Infragistics.Models.Data.Visitors;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	public class VisitorWriterTests
	{
		[Fact]
		public void VisitAllStillVisitsEveryChildAfterAValueIsSkipped()
		{
			var root = new Shape { Name = "root" };
			root.Children.Add(new Shape { Name = "a" });
			root.Children.Add(new Shape { Name = "b" });

			// Skip on a value passes over that value only.
			var names = new List<string>();
			DataVisitor.VisitAll(root, (owner, property, value) =>
			{
				var shape = value as Shape;
				// Only Shape values are recorded; all other property values pass through
				// unrecorded.
				if (shape != null) names.Add(shape.Name);
				return property == Shape.KindProperty ? VisitorAction.Skip : VisitorAction.Continue;
			});

			Assert.Equal(new[] { "root", "a", "b" }, names);
		}
	}
}

/*
 * Tests an internal sorted binding definition through reflection: a filter-only instance is built,
 * its sorted helper collection created, and items copied or added into a plain target list,
 * checking that filtered-out items are skipped while the rest keep source order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	public class SourceItemsSortedBindingDefinitionTests
	{
		// The sorted definition is internal; it is made and called through reflection, with a
		// filter and no sort comparison.
		private static object CreateFilteredDefinition(Func<int, DataEvaluation, bool> matchFilter)
		{
			// The generic type takes three arguments and is closed over object, object and int.
			var type = typeof(DataBindingDefinition).Assembly
				.GetType("Infragistics.Models.Data.Bindings.Cases.SourceItemsSortedBindingDefinition`3", true)
				.MakeGenericType(typeof(object), typeof(object), typeof(int));
			var constructor = type.GetConstructor(new[]
			{
				typeof(Func<object, DataEvaluation, IEnumerable>), typeof(Func<object, DataEvaluation, IList>),
				typeof(Func<int, int, int>), typeof(Func<int, DataEvaluation, bool>),
				typeof(IDataConverter), typeof(DataBindingDefinition[])
			});
			// Everything but the filter is null: no source accessors, comparison, converter or
			// child definitions.
			return constructor.Invoke(new object[] { null, null, null, matchFilter, null, null });
		}

		private static object Call(object definition, string method, params object[] args)
		{
			// GetMethod by name alone throws AmbiguousMatchException if the name is overloaded.
			return definition.GetType().GetMethod(method).Invoke(definition, args);
		}

		[Fact]
		public void CopyWithAFilterKeepsTheSourceOrder()
		{
			// Only odd numbers pass, so 1 to 5 gives 1, 3, 5.
			var definition = CreateFilteredDefinition((item, evaluation) => item % 2 == 1);
			var sortedSource = Call(definition, "CreateSortedCollection");
			var target = new List<int>();

			Call(definition, "CopyCollectionItemsSorted", new List<int> { 1, 2, 3, 4, 5 }, sortedSource, new DataEvaluation(), target, null);

			Assert.Equal(new[] { 1, 3, 5 }, target);
		}

		[Fact]
		public void AddingSeveralItemsWithAFilterKeepsTheSourceOrder()
		{
			var definition = CreateFilteredDefinition((item, evaluation) => item != 4);
			var sortedSource = Call(definition, "CreateSortedCollection");
			var source = new List<int> { 1, 2 };
			var target = new List<int>();
			Call(definition, "CopyCollectionItemsSorted", source, sortedSource, new DataEvaluation(), target, null);

			source.AddRange(new[] { 3, 4, 5, 6 });
			// New items start at source index 2; 4 is rejected, so target becomes 1, 2, 3, 5, 6.
			Call(definition, "AddItemsSortedInTargetCollection", source, target, new DataEvaluation(), 2, new List<int> { 3, 4, 5, 6 }, sortedSource, null);

			Assert.Equal(new[] { 1, 2, 3, 5, 6 }, target);
		}
	}
}

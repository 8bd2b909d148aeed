/*
 * Covers three data-model behaviours. A DateTime keeps its milliseconds through its type's
 * serializer. Replacing a list's items with a different number of items raises one Reset.
 * Rejecting a parent transaction undoes a change that a committed nested transaction made.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Models.Data.Transactions;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	public class ValueAndChangeTests
	{
		[Fact]
		public void DateTimeWithMillisecondsReadsBackTheSame()
		{
			var type = DataTypeCatalog.GetDataType(typeof(DateTime));
			var value = new DateTime(2012, 5, 3, 14, 7, 9, 250);
			Assert.Equal(value, type.Serializer.ObjectFromString(type, type.Serializer.ObjectToString(type, value)));
		}

		[Fact]
		public void ReplaceWithOtherCountReachesAStandardListener()
		{
			var root = new Shape();
			root.Children.Add(new Shape { Name = "a" });
			var actions = new List<NotifyCollectionChangedAction>();
			((INotifyCollectionChanged)root.Children).CollectionChanged += (s, e) => actions.Add(e.Action);

			// One item becomes two, and a standard listener sees a single Reset rather than
			// separate adds and removes.
			root.Children.ReplaceWith(new[] { new Shape { Name = "b" }, new Shape { Name = "c" } });

			Assert.Equal(new[] { "b", "c" }, root.Children.Select(c => c.Name));
			Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
		}

		[Fact]
		public void ParentChangesAPropertyAgainAfterACommittedChildChangedIt()
		{
			var root = new Shape { Name = "root" };
			DataTransactions.AttachTransactionManager(root);
			var manager = (TransactionManager)DataTransactions.GetTransactionManager(root);
			manager.SupportsNestedTransactions = true;

			var parent = manager.BeginTransaction();
			root.Name = "one";
			var child = manager.BeginTransaction();
			root.Name = "two";
			child.CommitChanges();
			root.Name = "three";

			Assert.Equal("three", root.Name);
			// The child's commit leaves its change inside the parent, so rejecting the parent goes
			// back past "one", "two" and "three" to "root".
			parent.RejectChanges();
			Assert.Equal("root", root.Name);
		}
	}
}

using System;
using System.Collections.Generic;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	[Flags]
	public enum Sides { Horizontal = 3, Left = 1, Right = 2, Top = 4 }

	public static class SidesDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType("Infragistics.Models.Data.Tests", "Sides", typeof(Sides), t => Sides.Left, true)
		{
			Values = { new DataEnumValue("Horizontal", 3), new DataEnumValue("Left", 1), new DataEnumValue("Right", 2), new DataEnumValue("Top", 4) }
		};
	}

	public class TextFormTests
	{
		[Fact]
		public void ValuesWrittenAsTextReadBackTheSame()
		{
			// A property reference, named by its owner's assembly-qualified type name.
			var properties = new DataPropertySerializer();
			Assert.Same(Shape.NameProperty, properties.ObjectFromString(null, properties.ObjectToString(null, Shape.NameProperty)));

			// A flags value holding only part of a combined member declared first.
			var sides = DataEnumFlagsSerializer.ValueToString(SidesDataType.Instance, (int)(Sides.Left | Sides.Top));
			Assert.Equal(Sides.Left | Sides.Top, DataEnumFlagsSerializer.ValueFromString(SidesDataType.Instance, sides));

			// An array whose last item is empty.
			var arrayType = DataTypeCatalog.GetDataType(typeof(string[]));
			var items = arrayType.Serializer.ObjectToString(arrayType, new[] { "a", "" });
			Assert.Equal(new[] { "a", "" }, (string[])arrayType.Serializer.ObjectFromString(arrayType, items));
		}

		[Fact]
		public void DocumentKeepsTrackingWhileAnyListenerRemains()
		{
			var root = new Shape { Name = "root" };
			var child = new Shape { Name = "a" };
			root.Children.Add(child);
			root.Children.Add(new Shape { Name = "b" });
			var id = DataId.GenerateUuid(child);
			var document = new DataDocument(root);
			EventHandler<DataPropertyChangedEventArgs> changed = (s, e) => { };

			// Removing the last listener leaves the document; an id lookup still finds the object.
			Assert.Same(child, document.GetByUuid(id));
			document.PropertyChanged += changed;
			document.PropertyChanged -= changed;
			Assert.Same(child, document.GetByUuid(id));

			// A detach listener keeps the document tracking when another listener goes.
			var detached = new List<DataObject>();
			document.DataObjectDetached += (s, e) => detached.Add(e.Object);
			document.PropertyChanged += changed;
			document.PropertyChanged -= changed;
			Assert.Empty(detached);
			root.Children.Remove(child);
			Assert.Equal(new DataObject[] { child }, detached);
		}
	}
}

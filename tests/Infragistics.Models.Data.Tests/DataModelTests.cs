/*
 * Exercises the data model: typed properties and change events, undo and redo through
 * transactions, and XML round trips with a version migration. It also covers cloning, visiting,
 * proxies over plain objects, and bindings that take their converter from the catalog. Each test
 * builds its own tree from CreateDrawing, a root shape with children a and b. The static
 * constructor runs once before any test here, so its factory binding and emptied converter catalog
 * hold for all of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	public class DataModelTests
	{
		static DataModelTests()
		{
			// As 034's AppInitializer: a DependenciesFactory bound to itself, the converter catalog cleared.
			var factory = new DependenciesFactory();
			factory.Bind<DependenciesFactory>().To(factory);
			DataConverterCatalog.Clear();
		}

		private static Shape CreateDrawing()
		{
			var root = new Shape { Name = "root", Size = 1 };
			root.Children.Add(new Shape { Name = "a", Size = 2, Kind = ShapeKind.Circle });
			root.Children.Add(new Shape { Name = "b", Size = 3 });
			return root;
		}

		[Fact]
		public void DefineTypeCreateObjectsAndSetProperties()
		{
			var type = DataTypeCatalog.GetDataType(typeof(Shape));
			Assert.Same(Shape.DataTypeInstance, type);
			Assert.Same(Shape.NameProperty, type.GetProperty("Name"));

			var shape = (Shape)type.CreateInstance();
			var changed = new List<string>();
			shape.PropertyChanged += (s, e) => changed.Add(e.Property.Name);

			shape.Name = "box";
			Shape.SizeProperty.SetValue(shape, 5);

			Assert.Equal(5, shape.Size);
			Assert.Equal("box", Shape.NameProperty.GetValue(shape));
			// The CLR setter and the property descriptor both raise PropertyChanged, in the order
			// the writes were made.
			Assert.Equal(new[] { "Name", "Size" }, changed);
		}

		[Fact]
		public void UndoAndRedoThroughTransactions()
		{
			var root = CreateDrawing();
			var undoManager = DataTransactions.CreateUndoManager();
			DataTransactions.AttachTransactionManager(root);
			var transactionManager = DataTransactions.GetTransactionManager(root);

			using (var transaction = undoManager.BeginTransaction("edit", transactionManager))
			{
				root.Name = "edited";
				root.Children.RemoveAt(0);
				// Committing inside the using block records both changes as one undo step, as a
				// single Undo reverting both shows.
				transaction.CommitChanges();
			}

			Assert.True(undoManager.CanUndo);
			undoManager.Undo();
			Assert.Equal("root", root.Name);
			Assert.Equal(new[] { "a", "b" }, root.Children.Select(c => c.Name));

			undoManager.Redo();
			Assert.Equal("edited", root.Name);
			Assert.Equal(new[] { "b" }, root.Children.Select(c => c.Name));
		}

		[Fact]
		public void WriteAndReadBackWithMigration()
		{
			var xml = DataXmlWriter.SaveToString(CreateDrawing(), new DataXmlWriterSettings());
			var copy = DataXmlReader.LoadFromString<Shape>(xml);
			Assert.Equal("root", copy.Name);
			Assert.Equal(new[] { "a", "b" }, copy.Children.Select(c => c.Name));
			Assert.Equal(ShapeKind.Circle, copy.Children[0].Kind);

			// An older document (version 1) that names the size "Width": the registered migration renames it.
			var migrations = new DataMigrationManager();
			migrations.Register("Shape", "1", "2", (doc, services) =>
			{
				// ToList takes the attributes first, since removing them while the lazy query runs
				// would change what it iterates.
				foreach (var attribute in doc.Descendants().Attributes("Width").ToList())
				{
					attribute.Parent.SetAttributeValue("Size", attribute.Value);
					attribute.Remove();
				}
			});
			var old = XDocument.Parse(xml);
			// Turns the new document into the version-1 form by renaming every Size attribute to
			// Width.
			foreach (var element in old.Descendants())
			{
				var size = element.Attribute("Size");
				if (size != null) { element.SetAttributeValue("Width", size.Value); size.Remove(); }
			}
			// The processing instruction marks the text as version 1 of Shape, which selects the
			// step registered from 1 to 2.
			var versioned = "<?Infragistics.Models version=\"1\" name=\"Shape\"?>" + old.Root;
			var migrated = DataXmlReader.LoadFromString<Shape>(versioned, new DataXmlReaderSettings { MigrationManager = migrations, ForceMigrationCheck = true });
			// b's size of 3 arrived as Width and is back as Size, so the migration ran before the
			// read.
			Assert.Equal(3, migrated.Children[1].Size);
		}

		[Fact]
		public void CloneCopiesTheTree()
		{
			var root = CreateDrawing();
			var clone = root.Clone();
			Assert.NotSame(root, clone);
			Assert.NotSame(root.Children[0], clone.Children[0]);
			Assert.Equal(root.Children.Select(c => c.Name), clone.Children.Select(c => c.Name));
			clone.Children[0].Name = "changed";
			// The children were copied too, so renaming the clone's child leaves the original's
			// untouched.
			Assert.Equal("a", root.Children[0].Name);
		}

		[Fact]
		public void VisitWalksTheTree()
		{
			var root = CreateDrawing();
			var names = DataVisitor.GetObjects(root).OfType<Shape>().Select(s => s.Name).ToList();
			// GetObjects' order is not relied on, so the names are sorted first.
			Assert.Equal(new[] { "a", "b", "root" }, names.OrderBy(n => n));

			var visited = new List<string>();
			new DataObjectVisitor((v, o) => { var s = o as Shape; if (s != null) visited.Add(s.Name); return true; }).Visit(root);
			// DataObjectVisitor goes parent first, then children in list order; returning true
			// keeps it going.
			Assert.Equal(new[] { "root", "a", "b" }, visited);
		}

		[Fact]
		public void ProxyReadsAndWritesThroughToItsTarget()
		{
			var label = new Label { Text = "old" };
			var proxy = (DataObjectProxy<Label>)DataProxyMapper.GetProxy(label);
			// A second call with the same target returns the same proxy.
			Assert.Same(proxy, DataProxyMapper.GetProxy(label));
			Assert.Equal("old", LabelDataType.TextProperty.GetValue(proxy));

			var changed = new List<string>();
			proxy.PropertyChanged += (s, e) => changed.Add(e.Property.Name);
			LabelDataType.TextProperty.SetValue(proxy, "new");

			Assert.Equal("new", label.Text);
			Assert.True(proxy.IsModified);
			Assert.Equal(new[] { "Text" }, changed);
		}

		[Fact]
		public void BindingBetweenTwoTypesWithoutConverterTakesTheCatalogs()
		{
			// As 019's generated bindings: a pair of different types, no converter given, the one registered in the catalog.
			DataConverterCatalog.Register<int, string>(size => "size " + size);
			var label = new Label();
			var definition = DataBindingDefinition.SourceToTarget<Shape, Label, int, string>(null, null,
				(o, e) => e.RegisterDependency(o, "Size").Size, o => o.Text, (o, e, v) => o.Text = v, (IDataConverter)null, null);

			// Bind copies the source value at once, converted by the catalog's int-to-string
			// function: Size 4 becomes "size 4".
			new DataBindingContext(null).Bind(new Shape { Size = 4 }, label, definition);

			Assert.Equal("size 4", label.Text);
		}
	}
}

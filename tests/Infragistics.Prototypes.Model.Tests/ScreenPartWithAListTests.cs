using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void PlaceAndPlayAScreenPartHoldingAListWithAnItem()
		{
			// A List with an item as ListCellManager.CreateItem makes one (a shared part whose customization adds a label to
			// the empty template), made into a part from the selection and placed on a screen in one transaction.
			var list = new List();
			var item = new SharedPart();
			item.Customizations.Add(OperationFactory.Add(item, ((IContainer)list.Template.Content).Children, new Label { Text = "Item" }, null));
			list.Items.Add(new ListItem { Content = item });
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { list } });
			var partRef = repository.Create(new Files.File { Name = "Cart.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Cart.screenpart") }, RepositoryOptions.Detached, part);
			var page = NewPage();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			InTransaction(editor)(() => editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef }));
			Func<View, string> shown = view => view.Content.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<SharedPart>().Single().Instance.GetObjects().OfType<Label>().Single().Text;
			Assert.Equal("Item", shown(editor.SceneView));

			// Saved, loaded back and played as the Preview plays a screen.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			ViewHost.Attach(copy, viewContext);
			SceneManager.GoTo(copy.DefaultScene.Id, copy, false, true);
			Assert.Equal("Item", shown(copy));
		}
	}
}

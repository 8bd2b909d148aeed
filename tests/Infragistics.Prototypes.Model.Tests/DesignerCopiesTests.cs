using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		// A service that needs WPF or the whole Shell here (the designer's as the design peers call them, the Flow view's
		// shell services, the Player's environment): each call is answered by the given function.
		class ServiceCalls<T> : RealProxy
		{
			readonly Func<IMethodCallMessage, object> _answer;

			public ServiceCalls(Func<IMethodCallMessage, object> answer) : base(typeof(T)) { _answer = answer; }

			public T Services => (T)GetTransparentProxy();

			public override IMessage Invoke(IMessage message)
			{
				var call = (IMethodCallMessage)message;
				return new ReturnMessage(_answer(call), null, 0, call.LogicalCallContext, call);
			}
		}

		[Fact]
		public void GiveAGridSampleDataDuplicateAResponsiveRowAndCellAndAddListItemsWithTheHandleThenSaveReopenAndPreview()
		{
			// A responsive screen holding a Grid as the toolbox makes it, a BootstrapBox with a row and its cell, and a List
			// whose item template holds a label and whose item has a label of its own (each gesture one transaction).
			var page = NewPage();
			page.Device = new DeviceInfo { Id = "Browser" };
			var surface = new ServiceCalls<IVisualContext>(call => new System.Windows.Point()).Services;
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(surface, ViewHost.DefaultErrorHandler));
			Action<Action> inTransaction = InTransaction(editor);
			var grid = (Grid)Grid.DataTypeInstance.CreateInstance();
			Grid.DataTypeInstance.GetMetadata<DesignMetadata>(true).LoadDefault(grid);
			var box = new BootstrapBox();
			var list = new List();
			((ListItemContent)list.Template.Content).Content.Children.Add(new Label { Text = "Template" });
			list.Items.Add((ListItem)list.CreateTemplatedItem());
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(grid); editor.SceneView.Content.Layers[0].Add(box); editor.SceneView.Content.Layers[0].Add(list); });
			Column column = null;
			inTransaction(() => column = new BootstrapBoxEditor().AddColumn(new BootstrapBoxEditor().AddRow(box)));
			inTransaction(() => ((ListItemContent)((SharedPart)list.Items[0].Content).Instance).Content.Children.Add(new Label { Text = "Own" }));

			// The designer's copy commands: 022 AddSampleDataEditor on the Grid's peer in a transaction; 017's "Duplicate row" and
			// "Duplicate cell" actions, whose helper runs their transactions in the scene editor; and 022 CreateItemTask's handle
			// dragged two items down in one transaction (ListCellManager.CopyItem, each copy inserted, then its template applied).
			var cells = new ServiceCalls<ICellEditorServices>(call => null).Services;
			var helper = new ServiceCalls<IDesignManagerHelper>(call =>
			{
				if (call.MethodName == "ExecuteTransaction")
					inTransaction((Action)call.Args[1]);
				return call.MethodName == "GetService" ? cells : null;
			}).Services;
			inTransaction(() => ((ISampleDataBuilderPeer)new GridDesignPeer(grid, helper)).AddSampleData(3));
			Action<Type, string, DataObject> duplicate = (peer, name, model) =>
			{
				var action = (EditorAction)Activator.CreateInstance(peer.GetNestedType(name, BindingFlags.NonPublic), (Row)column.ParentControl, helper, new BootstrapBoxEditor(), new CopyPasteEditor(editor));
				action.Load(model, null);
				action.Execute(false);
			};
			duplicate(typeof(BootstrapRowDesignPeer), "DuplicateRowEditorAction", column.ParentControl);
			duplicate(typeof(BootstrapColumnDesignPeer), "DuplicateColumnEditorAction", column);
			inTransaction(() =>
			{
				for (int i = 1; i <= 2; i++)
				{
					var item = list.CopyItem(0);
					((IContainer)list).Insert(i, item.Control);
					Templates.ApplyTemplates(item.Control, false);
				}
			});
			editor.Dispose();

			// Saved and read back by the local repository, every element id is its own; opened as the designer opens a screen
			// (SceneEditorServices.OpenAndValidateDocument: its scene graph, then a scene editor), where each of the three list
			// items shows both labels; and played as the Preview plays it.
			Infragistics.UX.Portable.Module.Configure();
			var documentTypes = new DocumentTypeServices();
			var repository = new LocalRepositoryServices(Path.GetTempPath(), documentTypes, new AutoRecoverServices(new EventAggregator(), documentTypes, Path.GetTempPath()), null, false);
			var text = new StringWriter();
			repository.SaveToStream(page, text);
			var copy = (Page)repository.LoadFromStream(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text.ToString()))));
			var ids = copy.GetObjects(p => p.IsCalculated || p == SharedControl.InstanceProperty).OfType<ViewElement>().Select(e => e.Id).ToArray();
			Assert.Equal(ids.Length, ids.Distinct().Count());
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var viewContext = new RepositoryViewContext(repository);
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			var items = reopened.SceneView.Content.Layers[0].Children.OfType<List>().Single().Items;
			Assert.Equal(3, items.Count);
			Assert.All(items, item => Assert.Equal(new[] { "Template", "Own" }, ((ListItemContent)((SharedPart)item.Content).Instance).Content.Children.OfType<Label>().Select(l => l.Text)));
			var played = copy.Clone(true);
			ViewHost.Attach(played, viewContext);
			SceneManager.GoTo(played.DefaultScene.Id, played, false, true);
		}
	}
}

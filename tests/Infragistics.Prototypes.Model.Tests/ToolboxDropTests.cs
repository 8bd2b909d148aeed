/*
 * Creates each of five toolbox control types with its design defaults, drops it onto a new page in
 * one undoable transaction, saves the page to XML and loads it back. A ModalMenu's non-null parts
 * are first gathered into a Group flagged as a modal menu, and that Group is what gets dropped and
 * checked. Each round trip must save to identical XML and give one first-layer child of the
 * dropped type.
 */
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DropALineTheIOS7SettingsAndTheModalMenusFromTheToolboxAndLoadThePageBack()
		{
			var types = new[] { Infragistics.Prototypes.Model.Views.Controls.Shapes.Line.DataTypeInstance, Infragistics.Prototypes.IOS.Model.IOS7.Settings.DataTypeInstance,
				Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings.DataTypeInstance, ModalMenu.DataTypeInstance, Infragistics.Prototypes.IOS.Model.IOS7.ModalMenu.DataTypeInstance };
			foreach (var type in types)
			{
				// As the toolbox makes a control (DataType.CreateInstance, then its design metadata's LoadDefault); a ModalMenu's
				// init action (055 ModalMenuInit) then puts its parts into a Group, which is what gets dropped.
				var control = (Control)type.CreateInstance();
				type.GetMetadata<DesignMetadata>(true).LoadDefault(control);
				var menu = control as ModalMenu;
				if (menu != null)
				{
					var group = new Group();
					ModalMenu.SetIsModalMenu(group, true);
					// Null parts are skipped, so the Group and its loaded copy list only the parts
					// the menu has, in this order.
					foreach (var part in new Control[] { menu.Overlay, menu.ButtonsOverlay, menu.Title, menu.Delete, menu.Button1, menu.Button2, menu.Cancel }.Where(p => p != null))
						group.Children.Add(part);
					menu.Models = new Control[] { group };
					control = group;
				}

				// Dropped in one transaction of the scene editor (ViewDesignSurface.InsertInitializedControl), saved and loaded back.
				var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
				var undo = DataTransactions.CreateUndoManager();
				var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
				using (var transaction = undo.BeginTransaction("Add", editor.TransactionManager))
				{
					// Layers[0] is the plain Layer, so the loaded copy's Layers[0] must hold this
					// one control and nothing else.
					editor.SceneView.Content.Layers[0].Add(control);
					transaction.CommitChanges();
				}
				editor.Dispose();
				var xml = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());
				var copy = DataXmlReader.LoadFromString<Page>(xml);
				// Saving the loaded copy must give the very same XML, so nothing is lost or added
				// in the round trip.
				Assert.Equal(xml, DataXmlWriter.SaveToString(copy, new DataXmlWriterSettings()));
				var dropped = SceneEditor.WithUndoSupport(new DataDocument(copy), DataTransactions.CreateUndoManager(), null).SceneView.Content.Layers[0].Children.Single();
				Assert.Equal(control.GetDataType(), dropped.GetDataType());
				// For a menu the Group's children are compared by data type in order, so a part
				// lost or reordered in saving fails here.
				if (menu != null)
					Assert.Equal(((Group)control).Children.Select(c => c.GetDataType()), ((Group)dropped).Children.Select(c => c.GetDataType()));
			}
		}
	}
}

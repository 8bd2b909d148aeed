/*
 * Builds a page whose only control is a BootstrapBox. A row with its first column is added in one
 * undo transaction, and that column's margin is set in a second. The page is then saved and
 * reloaded as XML, and the reloaded column must carry the same margin value.
 */
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void AddARowWithItsCellOnAResponsiveScreenAndLoadThePageBack()
		{
			var box = new BootstrapBox();
			// The smallest page the scene editor opens: a device id, a layer holding the box plus
			// an annotations layer, and one scene with a single key frame.
			var page = new Page { Device = new DeviceInfo { Id = "Browser" }, Content = new Content { Layers = { new Layer { Children = { box } }, new AnnotationsLayer() } },
				Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);

			// 017 BootstrapBoxDesignPeer's Add Row action: a row and its first cell in one transaction.
			Column column;
			// The undo transaction is opened over the editor's TransactionManager, so changes made
			// inside it are recorded as the named undo step.
			using (var transaction = undo.BeginTransaction("Add Row", editor.TransactionManager))
			{
				// AddRow returns the new row, and AddColumn fills it with its first column. The
				// column is kept so its margin can be compared later.
				column = new BootstrapBoxEditor().AddColumn(new BootstrapBoxEditor().AddRow(box));
				transaction.CommitChanges();
			}
			// Then its margin, as BootstrapColumnDesignPeer's Margin editor sets it.
			using (var transaction = undo.BeginTransaction("Margin", editor.TransactionManager))
			{
				// The margin is an extension property stored on the column, parsed from its text
				// form by the thickness data type.
				BootstrapContainer.MarginExtensionProperty.SetValue(column, ThicknessDataType.Instance.Parse("0,10,0,10"));
				transaction.CommitChanges();
			}

			// The path runs from the first layer to the single BootstrapBox, then to its single
			// Row, then to that row's single child. Each Single throws if the reload produced more
			// or fewer than one.
			var loaded = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings())).Content.Layers[0].Children.OfType<BootstrapBox>().Single().Content.Children.OfType<Row>().Single().Children.Single();
			Assert.Equal(BootstrapContainer.MarginExtensionProperty.GetValue(column), BootstrapContainer.MarginExtensionProperty.GetValue(loaded));
		}
	}
}

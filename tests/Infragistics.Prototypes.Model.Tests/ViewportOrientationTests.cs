/*
 * Checks that switching a device screen from portrait to landscape through ViewportEditor changes
 * both the orientation and the viewport size, and that one Undo restores both.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void RotateAnIPhone5ScreenAndUndoIt()
		{
			// An iPhone 5 screen in portrait, rotated as the viewport panel's radios do (022 ViewportPropertiesViewModel.SelectedOrientation
			// -> PageViewportServices.ChangeOrientation: 061 ViewportEditor.ChangeOrientation in one transaction), then undone.
			var page = NewPage();
			page.Device = new DeviceInfo { Id = "iPhone5", Orientation = DeviceOrientation.Portrait };
			// The portrait orientation and 320 by 548 size are the values Undo must bring back.
			page.Content.Viewbox.Size = new Dimensions(320, 548);
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			var viewports = new ViewportEditor(new ViewEditor(editor), editor, new PlatformInfo());
			// ChangeOrientation runs inside one transaction, so one Undo reverts orientation and
			// size together.
			InTransaction(editor)(() => viewports.ChangeOrientation(DeviceOrientation.Landscape, viewports.CurrentDevice));
			Assert.Equal(DeviceOrientation.Landscape, viewports.CurrentOrientation);
			// Landscape is 568 by 300 rather than 548 by 320, so the new size is not a plain swap
			// of the portrait width and height.
			Assert.Equal(new Dimensions(568, 300), viewports.ViewPortSize);
			editor.DataUndoManager.Undo();
			Assert.Equal(DeviceOrientation.Portrait, viewports.CurrentOrientation);
			Assert.Equal(new Dimensions(320, 548), viewports.ViewPortSize);
		}
	}
}

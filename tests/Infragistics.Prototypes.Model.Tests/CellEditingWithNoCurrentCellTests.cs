using System.Collections.ObjectModel;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DeleteACellOfAListBoxTabsOrTreeWithNoCurrentItem()
		{
			// 017's cell managers as they start, or after ClearSelection: the control has items, none is current.
			var listBox = new ListBox();
			listBox.Items.Add(new Item());
			listBox.Items.Add(new Item());
			var tabs = new Tabs();
			tabs.Items.Add(new TabItem());
			tabs.Items.Add(new TabItem());
			var tree = new Tree();
			tree.Items.Add(new TreeItem());
			var listBoxCells = new ListBoxCellManager(listBox, null, null);
			var tabCells = new TabCellManager(tabs, null, null);
			var treeCells = new TreeCellManager(tree, null, null);
			treeCells.ClearSelection();

			// Delete (ControlDesignServices.Delete) finds nothing to delete and every item stays.
			Assert.False(listBoxCells.CanDeleteCurrent() && listBoxCells.DeleteCurrent());
			Assert.False(tabCells.CanDeleteCurrent() && tabCells.DeleteCurrent());
			Assert.False(treeCells.CanDeleteCurrent() && treeCells.DeleteCurrent());
			Assert.Equal(new[] { 2, 2, 1 }, new[] { listBox.Items.Count, tabs.Items.Count, tree.Items.Count });
		}

		[Fact]
		public void InsertACellToTheRightOfASelectedBootstrapRow()
		{
			// A BootstrapBox row with two cells, the whole row selected; Insert Right adds a cell after them.
			var box = new BootstrapBox();
			var editor = new BootstrapBoxEditor();
			var row = editor.AddRow(box);
			var first = editor.AddColumn(row);
			var second = editor.AddColumn(row);
			var cells = new BootstrapBoxCellManager(box, null, null, editor);
			Assert.True(cells.MoveTo(row));

			Assert.True(cells.InsertCell(CellDirections.Right));
			Assert.Equal(3, row.Children.Count);
			Assert.Same(first, row.Children[0]);
			Assert.Same(second, row.Children[1]);
		}

		[Fact]
		public void OpenTheIconPickerOnAnItemWithoutAnIcon()
		{
			// IconPickerViewModel.SelectIcon hands the item's icon, null when it has none, to the category.
			var category = new IconCategoryViewModel { Icons = new ObservableCollection<IconViewModel> { new IconViewModel { Name = "home" } } };
			category.SelectIcon(null);
			Assert.Null(category.SelectedIcon);
		}
	}
}

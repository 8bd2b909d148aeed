/*
 * Backs the design-time editing of a Bootstrap row model. It offers editor actions (add cell, add
 * or duplicate row, remove row) and the editable properties for background, padding, the "Cells
 * span" split and hidden-cell highlighting. It hands child-cell properties to a
 * BootstrapContainerPropertyEditorPeer and height changes to the shared BootstrapBoxEditor. Each
 * action captures the same row and editor and does its work inside one named helper transaction,
 * then moves the cell editor to the row or cell it produced. The split combo reads the row's
 * column spans by matching them against a fixed preset list, or builds a custom preset when none
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Extensions;
using Control = Infragistics.Prototypes.Model.Views.Control;
using BootstrapContainer = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapContainer;
using ColorEditor = Infragistics.Prototypes.Controls.Design.Editors.ColorEditor;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Provides convenience methods for implementing <see cref="IResizePeer"/> and interaction logic on a design view.
	/// </summary>
	public class BootstrapRowDesignPeer : IResizePeer, IPropertyEditorPeer, IContainerPropertyEditorPeer
	{
		// Some of the split presets we know (12, 6-6, 4-4-4, 3-3-3-3, 2-2-2-2-2-2, 1-1-1-1-1-1-1-1-1-1-1-1)
		private readonly SplitPreset[] _splitPresets = new SplitPreset[]
		{
			new SplitPreset(12),
			new SplitPreset(6, 6),
			new SplitPreset(4, 4, 4),
			new SplitPreset(3, 3, 3, 3),
			new SplitPreset(2, 2, 2, 2, 2, 2),
			new SplitPreset(1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1),
			new SplitPreset(3, 9),
			new SplitPreset(9, 3),
			new SplitPreset(3, 6, 3),
			new SplitPreset(2, 8, 2),
		};

		/// <summary>
		/// The row model that every property, resize and action of this peer targets; the split
		/// getter and setter use this field rather than the row passed to them.
		/// </summary>
		private readonly Row _row;
		private readonly IDesignManagerHelper _helper;
		private readonly BootstrapBoxEditor _editor;
		private readonly CopyPasteEditor _copyPasteEditor;
		/// <summary>
		/// Built once in the constructor from the same row, helper and editor, and used only to
		/// answer child-cell property requests.
		/// </summary>
		private readonly IContainerPropertyEditorPeer _containerPropertyEditorPeer;

		/// <summary>
		/// Initializes a new instance of the <see cref="BootstrapRowDesignPeer"/> class.
		/// </summary>
		/// <param name="row">The row this peer wraps.</param>
		/// <param name="helper">The <see cref="IDesignManagerHelper"/> to use.</param>
		/// <param name="editor">Default <see cref="BootstrapBoxEditor" /> to use.</param>
		/// <param name="copyPasteEditor">Default <see cref="CopyPasteEditor" /> to use.</param>
		public BootstrapRowDesignPeer(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor, CopyPasteEditor copyPasteEditor)
		{
			_row = row;
			_helper = helper;
			_editor = editor;
			_copyPasteEditor = copyPasteEditor;

			_containerPropertyEditorPeer = new BootstrapContainerPropertyEditorPeer(row, helper, editor);
		}

		/// <summary>
		/// Resolves the row's visual through the helper on every read; the cast yields null when
		/// the visual is not a BootstrapRow, and FormFactor dereferences it directly.
		/// </summary>
		private BootstrapRow ContainerVisual
		{
			get { return _helper.ToVisual(_row) as BootstrapRow; }
		}

		/// <summary>
		/// Re-evaluated on each access from the current visual, so Matches reads it once per child
		/// it compares.
		/// </summary>
		private BootstrapFormFactor FormFactor
		{
			get { return ContainerVisual.GetFormFactor(); }
		}

		/// <summary>
		/// Add Cell stands alone, Add Row and Duplicate Row are grouped into one EditorActionList,
		/// and Remove Row comes last.
		/// </summary>
		IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
		{
			return new IEditorAction[]
			{
				new AddColumnEditorAction(_row, _helper, _editor),
				new EditorActionList
				{
					Actions =
					{
						new AddRowEditorAction(_row, _helper, _editor),
						new DuplicateRowEditorAction(_row, _helper, _editor, _copyPasteEditor)
					}
				},
				new RemoveRowEditorAction(_row, _helper, _editor)
			};
		}

		/// <summary>
		/// The form factor here comes from the editor for the row model; it only chooses the
		/// responsive category of the last property.
		/// </summary>
		IEnumerable<IEditableProperty> IPropertyEditorPeer.GetEditableProperties()
		{
			var formFactor = _editor.GetFormFactor(_row);

			// The Splits entry is not backed by a model property: GetCurrentRowSplit supplies its
			// value and SetRowSplit applies it. The combo lists _splitPresets formatted by
			// SplitToStringConverter, but the current value can be a custom preset that is not in
			// that list.
			return new EditableProperty[]
			{
				EditableProperty.Create(Row.BackgroundProperty,
						PropertyEditorCategories.Shape,
						0, 0, 0, null, HorizontalAlignment.Left.ToNative(),
						editorType: typeof(ColorEditor),
						controlCachingKey: "BackgroundPropertyColorControl"),
					EditableProperty.Create(Row.PaddingProperty,
						PropertyEditorCategories.Layout,
						0, 0, 0, VerticalAlignment.Top.ToNative(),
						caption: "Padding",
						controlFactory: () => new ThicknessEditor(200)
						                      {
						                      	ShowCaption = true,
						                      	ControlTooltip = "Adjust space between the selected cell boundary and its contents",
						                      },
						controlCachingKey: "ThicknessEditor"),
				EditableProperty.Create<Row, SplitPreset>(
					GetCurrentRowSplit,
					SetRowSplit,
					"Splits",
					PropertyEditorCategories.Layout,
					0, 0, 0, VerticalAlignment.Top.ToNative(),
					caption: "Cells span",
					controlFactory: () => new EditableComboBoxEditor("Splits")
					                      {
					                      	Values = _splitPresets,
					                      	ToStringConverter = SplitToStringConverter,
					                      	ControlTooltip = "Adjust the number of cells inside a row"
					                      },
					controlCachingKey: "ReadonlyComboBoxEditorWithHorizontalCaption"),
				EditableProperty.Create(
					BootstrapContainer.IgnoreFormFactorVisibilityExtensionProperty,
					BootstrapContainerPropertyEditorPeer.GetResponsiveCategoryWithFormFactor(formFactor),
					0, 1, 5,
					caption: "Highlight Hidden Cells",
					controlFactory: () => new CheckBoxEditor()
					                      {
					                      	Margin = new System.Windows.Thickness(1, 7, 0, 0),
					                      	HelpText = "Peek at hidden UI elements/cells while designing. To always show, set it to VISIBLE"
					                      },
					controlCachingKey: "GenericCheckBoxEditor")
			};
		}

		/// <summary>
		/// Child cells use the container peer's properties unchanged.
		/// </summary>
		IEnumerable<IEditableProperty> IContainerPropertyEditorPeer.GetChildEditableProperties(Control child)
		{
			return _containerPropertyEditorPeer.GetChildEditableProperties(child);
		}

		/// <summary>
		/// Bounds come from the row model itself, not from its visual.
		/// </summary>
		Bounds IResizePeer.GetBounds()
		{
			return BoundsHelper.GetBounds(_row);
		}

		void IResizePeer.Reset()
		{
			// No interaction state to cleanup yet...
		}

		/// <summary>
		/// Only the new height and its AutoHeight flag reach the editor; width, position and the
		/// old bounds take no part.
		/// </summary>
		void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
		{
			_editor.ResizeRow(_row, newBounds.Height, newBounds.AutoHeight);
		}

		/// <summary>
		/// Returns the first preset, in array order, that Matches accepts. For example, spans 3,9
		/// fail 12, 6-6, 4-4-4 and 3-3-3-3 (the second child 9 differs from 3), then match 3-9. A
		/// row with no children matches the first preset (12), because Matches accepts it without
		/// comparing anything.
		/// </summary>
		private SplitPreset GetCurrentRowSplit(Row row)
		{
			foreach (var preset in _splitPresets)
			{
				if (Matches(preset))
				{
					return preset;
				}
			}

			// If we don't recognize it, we create a new custom preset.
			var formFactor = FormFactor;

			// The custom preset holds each child's actual column span for the visual's form
			// factor; .Value requires every child to have one.
			return new SplitPreset(isCustom: true,
			                       split: row.Children.Select(c => _editor.GetActualColumnSpan(c, formFactor).Value).ToArray());
		}

		/// <summary>
		/// A null selection or a row that is not inside a box leaves the row unchanged.
		/// </summary>
		private void SetRowSplit(Row model, SplitPreset split)
		{
			if (split == null)
				return;

			var box = _editor.GetBox(_row);

			if (box == null)
				return;

			// Applies the preset's span array to this peer's row for the current form factor.
			_editor.SplitRow(box, _row, split.Split, FormFactor, true, -1);
		}

		/// <summary>
		/// Joins the spans with '-' and shows -1 as '_', so {3, 6, 3} becomes "3-6-3". Anything
		/// that is not a SplitPreset renders as an empty string. Invariant culture keeps the digits
		/// the same in every locale.
		/// </summary>
		private string SplitToStringConverter(object arg)
		{
			var split = arg as SplitPreset;

			if (split != null)
			{
				var arrayString = new StringBuilder();

				for (int i = 0; i < split.Split.Length; i++)
				{
					int s = split.Split[i];

					if (s == -1)
					{
						// placeholder for auto split
						arrayString.Append('_');
					}
					else
					{
						arrayString.Append(s.ToString(System.Globalization.CultureInfo.InvariantCulture));
					}

					if (i != split.Split.Length - 1)
					{
						arrayString.Append('-');
					}
				}

				var asString = arrayString.ToString();

				// Only custom presets are shortened: a custom {1, 2, 3, 4, 5, 6} gives
				// "1-2-3-4-5-6" (11 characters), which becomes its first 7 characters plus "...",
				// i.e. "1-2-3-4...". Named presets are never cut.
				if (split.IsCustom && asString.Length > 10)
				{
					asString = asString.Substring(0, 7) + "...";
				}

				return asString;
			}

			return String.Empty;
		}

		/// <summary>
		/// Walks the children while cycling through the preset, restarting at its first entry each
		/// time it is used up. A row with spans 6,6,6,6 therefore matches 6-6, and 12,12 matches
		/// 12. A child count that is not a multiple of the preset length also passes when the
		/// leftover prefix agrees.
		/// </summary>
		private bool Matches(SplitPreset preset)
		{
			for (int i = 0; i < _row.Children.Count;)
			{
				for (int j = 0; j < preset.Split.Length && i < _row.Children.Count; ++i, ++j)
				{
					if (_editor.GetSpan(_row.Children[i], FormFactor) != preset.Split[j])
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Holds a span array and whether it was built from an unrecognized row; the array is kept
		/// as passed in, not copied.
		/// </summary>
		private class SplitPreset
		{
			private readonly int[] _split;
			private readonly bool _isCustom;

			/// <summary>
			/// Preset list entries use this constructor, so they are never custom.
			/// </summary>
			public SplitPreset(params int[] split) : this(false, split)
			{
			}

			public SplitPreset(bool isCustom, params int[] split)
			{
				_split = split;
				_isCustom = isCustom;
			}

			public bool IsCustom
			{
				get { return _isCustom; }
			}

			public int[] Split
			{
				get { return _split; }
			}
		}

		/// <summary>
		/// Appends a cell to the action's loaded Model rather than to the captured row.
		/// </summary>
		private class AddColumnEditorAction : EditorAction<Row>
		{
			private readonly Row _row;
			private readonly BootstrapBoxEditor _editor;

			public AddColumnEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor)
				: base(helper)
			{
				_row = row;
				_editor = editor;

				Description = "Add Cell";
				Tooltip = "Add a cell at the end of the row";
			}

			public override void Execute(bool insideTransaction)
			{
				// Adding the cell and moving the cell editor onto it happen in the same
				// transaction.
				Helper.ExecuteTransaction("Add Cell", () =>
				                                      {
				                                      	var cell = _editor.AddColumn(Model);
				                                      	Helper.GetService<ICellEditorServices>()
				                                      	      .MoveTo(cell);
				                                      });
			}

			protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				return base.Load(model, reloadActionCallback);
			}
		}

		/// <summary>
		/// Inserts a new row directly after the captured row in its box.
		/// </summary>
		private class AddRowEditorAction : EditorAction<Row>
		{
			private readonly Row _row;
			private readonly BootstrapBoxEditor _editor;

			public AddRowEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor)
				: base(helper)
			{
				_row = row;
				_editor = editor;

				Description = "Add Row";
				Tooltip = "Add a new row after this one";
			}

			public override void Execute(bool insideTransaction)
			{
				// Nothing happens when the row has no box. The cell editor only moves when
				// InsertRowAfter returns a row.
				Helper.ExecuteTransaction("Add row", () =>
				                                     {
				                                     	var box = _editor.GetBox(_row);
				                                     	if (box != null)
				                                     	{
				                                     		var newRow = _editor.InsertRowAfter(box, _row, true);
				                                     		if (newRow != null)
				                                     		{
				                                     			Helper.GetService<ICellEditorServices>().MoveTo(newRow);
				                                     		}
				                                     	}
				                                     });
			}

			protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				return base.Load(model, reloadActionCallback);
			}
		}

		/// <summary>
		/// Removes the captured row and then moves the cell editor to a neighbouring row if one
		/// remains.
		/// </summary>
		private class RemoveRowEditorAction : EditorAction<Row>
		{
			private readonly Row _row;
			private readonly BootstrapBoxEditor _editor;

			public RemoveRowEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor)
				: base(helper)
			{
				_row = row;
				_editor = editor;

				Description = "Remove Row";
				Tooltip = "Remove this row";
				SecondaryText = EnvironmentHelper.IsMac ? SR.RemoveBootstrapRowActionSecondaryTextMac : SR.RemoveBootstrapRowActionSecondaryText;
			}

			public override void Execute(bool insideTransaction)
			{
				Helper.ExecuteTransaction("Remove row", () =>
				                                        {
				                                        	var box = _editor.GetBox(_row);
				                                        	if (box != null)
				                                        	{
				                                        		// make sure the currently focused cell is deactivated before any changes
				                                        		// to the containing box, to avoid odd null refs in the EditorActions, etc.
				                                        		var services = Helper.GetService<ICellEditorServices>();
				                                        		services.DeactivateCell();
				                                        		Helper.GetService<ICellEditorServices>()
				                                        		      .DeactivateCell();

				                                        		// The returned index is where the removed row was; a
				                                        		// negative value skips the reselection below.
				                                        		int rowIndex = _editor.RemoveRow(box, _row);

				                                        		// select some available row
				                                        		if (rowIndex >= 0)
				                                        		{
				                                        			// When the removed row was the last one, its index
				                                        			// now equals the row count, so the selection steps
				                                        			// back one. For example, removing index 2 of 3 rows
				                                        			// leaves a count of 2, so index 1 is selected.
				                                        			// Removing the only row gives -1, and nothing is
				                                        			// selected.
				                                        			if (_editor.RowCount(box) == rowIndex)
				                                        			{
				                                        				--rowIndex;
				                                        			}

				                                        			if (rowIndex >= 0)
				                                        			{
				                                        				services.MoveTo(_editor.GetRow(box, rowIndex));
				                                        			}
				                                        		}
				                                        	}
				                                        });
			}

			protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				return base.Load(model, reloadActionCallback);
			}
		}

		/// <summary>
		/// Clones the loaded Model and inserts the clone directly after the captured row.
		/// </summary>
		private class DuplicateRowEditorAction : EditorAction<Row>
		{
			private readonly Row _row;
			private readonly BootstrapBoxEditor _editor;
			private readonly CopyPasteEditor _copyPasteEditor;

			public DuplicateRowEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor, CopyPasteEditor copyPasteEditor)
				: base(helper)
			{
				_row = row;
				_editor = editor;
				_copyPasteEditor = copyPasteEditor;
				Description = "Duplicate Row";
				Tooltip = "Add a duplicate of this row";
			}

			public override void Execute(bool insideTransaction)
			{
				Helper.ExecuteTransaction("Duplicate row", () =>
				                                           {
				                                           	var box = _editor.GetBox(_row);
				                                           	if (box != null)
				                                           	{
				                                           		// The copy does not extend the selection, and its
				                                           		// IdGenerator ignores the source id and asks
				                                           		// ViewElement for a new one for each element.
				                                           		var copy = new CopyOptions
				                                           		           {
				                                           		           	ExtendSelection = false,
				                                           		           	CloneContext = new Models.Data.Clone.CloneContext(false),
				                                           		           	IdGenerator = id => ViewElement.NewId()
				                                           		           };
				                                           		var newRow = _copyPasteEditor.CopyOne<Row>(Model, copy);
				                                           		// The cell editor moves to the row that
				                                           		// InsertRowAfter returns, not necessarily to the
				                                           		// clone object itself.
				                                           		var toSelect = _editor.InsertRowAfter(box, _row, newRow);
				                                           		Helper.GetService<ICellEditorServices>().MoveTo(toSelect);
				                                           	}
				                                           });
			}

			protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				return base.Load(model, reloadActionCallback);
			}
		}
	}
}

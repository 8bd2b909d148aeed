/*
 * Builds two binding groups that push values from view-model controls onto WPF controls, each
 * created once and then cached. One group goes from a SearchBox model to a WatermarkedTextBox, the
 * other from a Label model to a Label control. Each getter builds its DataBindingGroup on first
 * access: it creates an empty definitions array, hands it to the group, and then fills every slot
 * with a source-to-target definition. Each definition has a source reader, a target reader and a
 * target writer, and the readers and writers call name-based registration methods on the
 * DataEvaluation they are given. Warning 1591, about public members with no XML documentation, is
 * turned off here and restored at the end.
 */
#pragma warning disable 1591


namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	
	/// <summary>
	/// A set of prebuilt bindings that make it easy to synchronize data between objects.
	/// </summary>
	public static partial class ControlBindings
	{
		/// <summary>
		/// A set of prebuilt bindings that make it easy to synchronize data between objects.
		/// </summary>
		public static global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox, global::Infragistics.Prototypes.Controls.WatermarkedTextBox> SearchBoxContent
		{
			// Returns the same group on every call after the first, because the whole build below
			// runs only while the backing field is still null.
			get
			{
				// A null field means the group has not been built yet. Once it is assigned, later
				// calls skip straight to the return.
				if (_searchBoxContent == null)
				{
					// Ten slots, because the definitions below use indexes 0 through 9. Adding an
					// entry at index 10 without enlarging the array would throw
					// IndexOutOfRangeException on first access.
					var definitions = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[10];

					// The group gets the array while every slot is still null, and the slots are
					// filled afterwards through the local variable. Code that read the definitions
					// inside the group's constructor would therefore see ten null entries.
					_searchBoxContent = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox, global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(
						definitions
					);

					// Every definition has the same shape. Two default values carry the source and
					// target types. The source reader passes the model object and a property name
					// to RegisterDependency and reads that property from the result. The target
					// reader reads the control directly without the evaluation. The writer passes
					// the control, null and the control's property name to RegisterBoundProperty
					// and assigns the value to what comes back. This one moves the model's Style
					// to the text box as a System.Windows.Style.
					definitions[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "Style").Style; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.Style; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Style v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Style").Style = v; }
					);
					// Moves the search text as a string. The name string on each side, "Text",
					// matches the member that lambda reads or writes, and new entries need to keep
					// that pairing.
					definitions[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "Text").Text; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.Text; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Text").Text = v; }
					);
					// Moves the watermark. The writer's value parameter is typed object, not
					// string, so this definition carries the watermark as an untyped value.
					definitions[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "WatermarkText").WatermarkText; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.WatermarkText; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "WatermarkText").WatermarkText = v; }
					);
					// Moves the foreground brush from the model to the text box, with the value
					// typed as System.Windows.Media.Brush.
					definitions[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "Foreground").Foreground; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.Foreground; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.Brush v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Foreground").Foreground = v; }
					);
					// Moves the background brush in the same way as the foreground entry above,
					// also typed as Brush.
					definitions[4] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "Background").Background; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.Background; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.Brush v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Background").Background = v; }
					);
					// Moves the font size as a double, read from the model's FontSize and written
					// to the control's FontSize.
					definitions[5] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "FontSize").FontSize; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.FontSize; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontSize").FontSize = v; }
					);
					// Moves the font family as a System.Windows.Media.FontFamily, using the name
					// "FontFamily" on both sides.
					definitions[6] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "FontFamily").FontFamily; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.FontFamily; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.FontFamily v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontFamily").FontFamily = v; }
					);
					definitions[7] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "FontStyle").FontStyle; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.FontWeight; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.FontWeight v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontWeight").FontWeight = v; }
					);
					// The model and the control use different names here. The source reader
					// registers and reads "Border", while the writer registers and assigns
					// "BorderBrush", so each string matches the member its own lambda touches.
					definitions[8] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "Border").Border; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.BorderBrush; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.Brush v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "BorderBrush").BorderBrush = v; }
					);
					// Moves the font style as System.Windows.FontStyle. This is index 9, the last
					// slot, which is why the array above holds ten definitions.
					definitions[9] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox),
						default(global::Infragistics.Prototypes.Controls.WatermarkedTextBox),
						(global::Infragistics.Prototypes.Model.Views.Controls.SearchBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox>(o, "FontStyle").FontStyle; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o) => { return o.FontStyle; },
						(global::Infragistics.Prototypes.Controls.WatermarkedTextBox o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.FontStyle v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontStyle").FontStyle = v; }
					);

				}

				// Every caller gets this one shared instance together with its ten definitions.
				return _searchBoxContent;
			}
		}

		/// <summary>
		/// A set of prebuilt bindings that make it easy to synchronize data between objects.
		/// </summary>
		public static global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Label, global::Infragistics.Prototypes.Controls.Label> LabelContent
		{
			// Built on the same first-access pattern as SearchBoxContent, but it has its own
			// backing field. Reading one property never builds the other group.
			get
			{
				// Null means this group has not been built yet. After the first call the field is
				// set and the block is skipped.
				if (_labelContent == null)
				{
					// Nine slots, matching indexes 0 through 8 below. The size and the highest
					// index must stay in step.
					var definitions = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[9];

					// As in the search box group, the group is created with the empty array before
					// any slot is assigned.
					_labelContent = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Label, global::Infragistics.Prototypes.Controls.Label>(
						definitions
					);

					// Moves the model's Style to the label control as a System.Windows.Style.
					definitions[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "Style").Style; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.Style; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Style v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "Style").Style = v; }
					);
					// The fully qualified names tell the model Label in
					// Infragistics.Prototypes.Model.Views.Controls apart from the control Label in
					// Infragistics.Prototypes.Controls, which share a simple name. This entry
					// moves Text as a string.
					definitions[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "Text").Text; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.Text; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "Text").Text = v; }
					);
					// Moves the foreground brush. This group has no background or watermark
					// entries, unlike the search box group.
					definitions[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "Foreground").Foreground; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.Foreground; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.Brush v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "Foreground").Foreground = v; }
					);
					// Moves the font size as a double, using the name "FontSize" on both sides.
					definitions[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "FontSize").FontSize; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.FontSize; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "FontSize").FontSize = v; }
					);
					// Moves the font family as a System.Windows.Media.FontFamily.
					definitions[4] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "FontFamily").FontFamily; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.FontFamily; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.Media.FontFamily v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "FontFamily").FontFamily = v; }
					);
					definitions[5] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "FontStyle").FontStyle; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.FontWeight; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.FontWeight v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "FontWeight").FontWeight = v; }
					);
					// Moves the font style as System.Windows.FontStyle from the model's FontStyle
					// to the control's FontStyle.
					definitions[6] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "FontStyle").FontStyle; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.FontStyle; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.FontStyle v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "FontStyle").FontStyle = v; }
					);
					definitions[7] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "FontStyle").FontStyle; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.TextDecorations; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.TextDecorationCollection v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "TextDecorations").TextDecorations = v; }
					);
					// Maps the model's Align to the control's TextAlignment, typed as
					// System.Windows.TextAlignment. The two name strings differ to match each
					// side's member. This is index 8, the last slot, which is why the array holds
					// nine definitions.
					definitions[8] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
						default(global::Infragistics.Prototypes.Model.Views.Controls.Label),
						default(global::Infragistics.Prototypes.Controls.Label),
						(global::Infragistics.Prototypes.Model.Views.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => { return e.RegisterDependency<global::Infragistics.Prototypes.Model.Views.Controls.Label>(o, "Align").Align; },
						(global::Infragistics.Prototypes.Controls.Label o) => { return o.TextAlignment; },
						(global::Infragistics.Prototypes.Controls.Label o, global::Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, global::System.Windows.TextAlignment v) => { e.RegisterBoundProperty<global::Infragistics.Prototypes.Controls.Label>(o, null, "TextAlignment").TextAlignment = v; }
					);

				}

				// Returns the cached label group, so every caller shares one instance and its nine
				// definitions.
				return _labelContent;
			}
		}
	}
}
#pragma warning restore 1591

/*
 * Lazily builds and caches one binding group that maps ten Note model properties onto a
 * CustomAnnotation control. Each definition has three parts: a source reader that records a
 * dependency on the named Note property with the DataEvaluation before reading it, a target
 * reader, and a target writer that registers the named CustomAnnotation property as bound before
 * assigning it. The group is kept in _noteContent, and every later read returns it.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	public static partial class ControlBindings
	{
		public static DataBindingGroup<Note, CustomAnnotation> NoteContent
		{
			get
			{
				// The group is built only on the first read, so all callers share the same set of
				// definitions.
				if (_noteContent == null)
				{
					// There is one slot per mapped property, and each index from 0 to 9 is
					// assigned below.
					var defs = new DataBindingDefinition[10];
					_noteContent = new DataBindingGroup<Note, CustomAnnotation>(defs);
					// The type arguments give the source value type and then the target value
					// type; here a string on the Note feeds a Style on the control.
					defs[0] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, string, Style>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Style").Style,
						(CustomAnnotation o) => o.Style,
						(CustomAnnotation o, DataEvaluation e, Style v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "Style").Style = v	
						);
					// Here source and target are both string, so the text read from the Note
					// matches the type the setter accepts.
					defs[1] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, string, string>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Text").Text,
						(CustomAnnotation o) => o.Text,
						(CustomAnnotation o, DataEvaluation e, string v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "Text").Text = v	
						);
					// The Note holds a Color but the control takes a Brush, and the setter accepts
					// only a Brush.
					defs[2] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, Color, Brush>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Foreground").Foreground,
						(CustomAnnotation o) => o.Foreground,
						(CustomAnnotation o, DataEvaluation e, Brush v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "Foreground").Foreground = v	
						);
					defs[3] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, Color, Brush>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Background").Background,
						(CustomAnnotation o) => o.Background,
						(CustomAnnotation o, DataEvaluation e, Brush v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "Background").Background = v	
						);
					// FontSize is double on both sides, like Text with string and Align with
					// TextAlignment.
					defs[4] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, double, double>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "FontSize").FontSize,
						(CustomAnnotation o) => o.FontSize,
						(CustomAnnotation o, DataEvaluation e, double v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontSize").FontSize = v	
						);
					defs[5] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, string, FontFamily>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "FontFamily").FontFamily,
						(CustomAnnotation o) => o.FontFamily,
						(CustomAnnotation o, DataEvaluation e, FontFamily v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontFamily").FontFamily = v	
						);
					// This entry and the next both read Note.FontStyle, so that one source
					// property drives the control's FontWeight here and its FontStyle in the next
					// entry.
					defs[6] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "FontStyle").FontStyle,
						(CustomAnnotation o) => o.FontWeight,
						(CustomAnnotation o, DataEvaluation e, FontWeight v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontWeight").FontWeight = v	
						);
					defs[7] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "FontStyle").FontStyle,
						(CustomAnnotation o) => o.FontStyle,
						(CustomAnnotation o, DataEvaluation e, System.Windows.FontStyle v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontStyle").FontStyle = v	
						);
					// The names passed to RegisterDependency and RegisterBoundProperty follow each
					// side's own member name, Align on the Note and TextAlignment on the control.
					defs[8] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, TextAlignment, TextAlignment>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Align").Align,
						(CustomAnnotation o) => o.TextAlignment,
						(CustomAnnotation o, DataEvaluation e, TextAlignment v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "TextAlignment").TextAlignment = v	
						);
					// Border on the Note becomes BorderBrush on the control, again from a Color to
					// a Brush.
					defs[9] = DataBindingDefinition.SourceToTarget<Note, CustomAnnotation, Color, Brush>(null, null,
						(Note o, DataEvaluation e) => e.RegisterDependency<Note>(o, "Border").Border,
						(CustomAnnotation o) => o.BorderBrush,
						(CustomAnnotation o, DataEvaluation e, Brush v) =>
						e.RegisterBoundProperty<CustomAnnotation>(o, null, "BorderBrush").BorderBrush = v	
						);
				}
				// After the first call this returns the cached group, and the definitions are not
				// rebuilt.
				return _noteContent;
			}
		}
	}
}
